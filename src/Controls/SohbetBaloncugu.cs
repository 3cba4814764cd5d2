/*
 * Draws one chat message bubble, with the text on top and the time right-aligned beneath it.
 * BoyutuHesapla measures both and caches the results, which OnPaint later uses for the text height
 * and the time position. It must therefore run before the bubble is shown; until then both sizes
 * are zero. Benim selects a gradient fill with white text, and otherwise the bubble gets a flat
 * fill with a border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>Sohbet balonu. Kendi mesajlarımız gradyanla, karşı tarafınki düz dolguyla çizilir.</summary>
    public class SohbetBaloncugu : Control
    {
        private const int YatayBosluk = 14;
        private const int UstBosluk = 9;
        private const int AltBosluk = 7;
        private const int SaatAraligi = 3;
        private const float Yaricap = 16f;
        private const float SivriKose = 5f;
        private static readonly Font SaatFontu = new Font("Segoe UI", 7.5f);
        private static readonly Font MetinFontu = new Font("Segoe UI", 9.75f);

        /// <summary>
        /// Measured sizes cached by BoyutuHesapla for OnPaint.
        /// </summary>
        private Size _metinOlcusu, _saatOlcusu;

        public bool Benim { get; }
        public string Saat { get; }

        public SohbetBaloncugu(string metin, string saat, bool benim)
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Text = metin ?? "";
            Saat = saat ?? "";
            Benim = benim;
            Font = MetinFontu;
            ForeColor = benim ? Color.White : Color.FromArgb(226, 232, 240);
        }

        public Color DolguRenk => Benim
            ? Color.FromArgb(99, 102, 241)
            : Color.FromArgb(30, 41, 59);

        public void BoyutuHesapla(int maksGenislik)
        {
            var flags = TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding;
            _metinOlcusu = TextRenderer.MeasureText(Text, Font, new Size(maksGenislik - YatayBosluk * 2, 0), flags);
            _saatOlcusu = TextRenderer.MeasureText(Saat, SaatFontu, Size.Empty, TextFormatFlags.NoPadding);
            // Width is the wider of text and time plus 14 per side and 2 extra, with a minimum of
            // 64. Height stacks 9, the text, 3, the time and 7. Example: text 120 by 17 and time
            // 30 by 12 give 150 by 48.
            int genislik = Math.Max(_metinOlcusu.Width, _saatOlcusu.Width) + YatayBosluk * 2 + 2;
            int yukseklik = UstBosluk + _metinOlcusu.Height + SaatAraligi + _saatOlcusu.Height + AltBosluk;
            Size = new Size(Math.Max(64, genislik), yukseklik);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var ic = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
            // Three corners use Yaricap and one uses the smaller SivriKose. Own and other bubbles
            // pass it in different argument positions.
            using (var yol = Benim
                ? Cizim.YuvarlakDikdortgen(ic, Yaricap, Yaricap, SivriKose, Yaricap)
                : Cizim.YuvarlakDikdortgen(ic, Yaricap, Yaricap, Yaricap, SivriKose))
            {
                if (Benim)
                {
                    // For own messages the gradient starts at the same colour as DolguRenk.
                    using (var gr = new LinearGradientBrush(ClientRectangle,
                        Color.FromArgb(99, 102, 241), Color.FromArgb(124, 58, 237), 135f))
                    {
                        g.FillPath(gr, yol);
                    }
                }
                else
                {
                    using (var b = new SolidBrush(DolguRenk))
                        g.FillPath(b, yol);
                    using (var p = new Pen(Color.FromArgb(51, 65, 85)))
                        g.DrawPath(p, yol);
                }
            }

            // The text area height is the cached measured height, not the control height.
            var metinAlani = new Rectangle(YatayBosluk, UstBosluk, Width - YatayBosluk * 2, _metinOlcusu.Height);
            TextRenderer.DrawText(g, Text, Font, metinAlani, ForeColor,
                TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);

            Color saatRengi = Benim ? Color.FromArgb(199, 210, 254) : Color.FromArgb(100, 116, 139);
            // The time ends 14 pixels from the right edge and sits 3 pixels below the text. Its
            // rectangle is 2 pixels wider than the measured width.
            var saatAlani = new Rectangle(
                Width - YatayBosluk - _saatOlcusu.Width,
                metinAlani.Bottom + SaatAraligi,
                _saatOlcusu.Width + 2,
                _saatOlcusu.Height);
            TextRenderer.DrawText(g, Saat, SaatFontu, saatAlani, saatRengi,
                TextFormatFlags.NoPadding);
        }
    }
}
