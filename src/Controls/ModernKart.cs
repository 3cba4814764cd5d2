/*
 * Paints a clickable rounded card with an icon badge, title, description and a right chevron, all
 * at fixed pixel positions. The mouse overrides keep a hover flag and a pressed flag and
 * invalidate, so OnPaint redraws with the matching look. Hover lifts the fill and outlines the
 * card in the accent colour, pressing shrinks it by a pixel, and a disabled card gets grey text
 * and a dark translucent layer. Click comes from the base Control and is the designer's default
 * event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>Ana menü kartı. Her kartın kendine ait bir vurgu rengi vardır.</summary>
    [DefaultEvent(nameof(Click))]
    public class ModernKart : Control
    {
        /// <summary>
        /// These fonts are static and shared by every card.
        /// </summary>
        private static readonly Font BaslikFontu = new Font("Segoe UI", 12f, FontStyle.Bold);
        private static readonly Font AciklamaFontu = new Font("Segoe UI", 8.75f);

        /// <summary>
        /// Hover and pressed state, set only by the mouse overrides below.
        /// </summary>
        private bool _hover, _basili;

        public char Simge { get; set; }
        public Color VurguRenk { get; set; } = Color.FromArgb(99, 102, 241);
        public string Aciklama { get; set; } = "";
        public Color KartRenk { get; set; } = Color.FromArgb(30, 41, 59);
        public Color KartHoverRenk { get; set; } = Color.FromArgb(36, 49, 71);
        public Color KenarRenk { get; set; } = Color.FromArgb(51, 65, 85);

        public ModernKart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
        }

        protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
        /// <summary>
        /// Leaving also clears the pressed flag, so a press dragged off the card does not stay
        /// drawn pressed.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) { _hover = false; _basili = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { _basili = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _basili = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnEnabledChanged(EventArgs e)
        {
            // A disabled card shows the default cursor instead of the hand.
            Cursor = Enabled ? Cursors.Hand : Cursors.Default;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Hover styling applies only while the card is enabled.
            bool etkin = Enabled && _hover;
            // The half-pixel offset and 1.5 trim keep the antialiased border inside the client
            // area on pixel centres.
            var kart = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
            // The pressed look is a 1-pixel inset on every side.
            if (_basili && Enabled) kart.Inflate(-1f, -1f);

            using (var yol = Cizim.YuvarlakDikdortgen(kart, 14f))
            {
                using (var c = new SolidBrush(etkin ? KartHoverRenk : KartRenk))
                    g.FillPath(c, yol);
                using (var b = new Pen(etkin ? Color.FromArgb(170, VurguRenk) : KenarRenk, etkin ? 1.6f : 1f))
                    g.DrawPath(b, yol);
            }

            // The badge box is fixed at 20,20 with size 46. The icon glyph is centred in it, and
            // the fill alpha rises from 40 to 60 on hover.
            var rozet = new RectangleF(20, 20, 46, 46);
            using (var yol = Cizim.YuvarlakDikdortgen(rozet, 12f))
            using (var b = new SolidBrush(Color.FromArgb(etkin ? 60 : 40, VurguRenk)))
                g.FillPath(b, yol);

            // A Simge of '\0' means no icon.
            if (Simge != '\0' && Simgeler.Kullanilabilir)
            {
                using (Font f = Simgeler.Font(17f))
                {
                    TextRenderer.DrawText(g, Simge.ToString(), f, Rectangle.Round(rozet), VurguRenk,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }

            // Sağ ok: etkin kartta vurgu renginde, diğerlerinde sönük
            if (Simgeler.Kullanilabilir)
            {
                using (Font f = Simgeler.Font(10f))
                {
                    TextRenderer.DrawText(g, Simgeler.ChevronSag.ToString(), f,
                        new Rectangle(Width - 44, 26, 24, 34),
                        etkin ? VurguRenk : Color.FromArgb(71, 85, 105),
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }

            Color baslik = Enabled ? Color.White : Color.FromArgb(148, 163, 184);
            // The title band starts at y 80, and the description fills from y 108 to 8 pixels
            // above the bottom; both are 20 pixels in from each side.
            TextRenderer.DrawText(g, Text, BaslikFontu,
                new Rectangle(20, 80, Width - 40, 26), baslik,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            TextRenderer.DrawText(g, Aciklama, AciklamaFontu,
                new Rectangle(20, 108, Width - 40, Height - 116),
                Color.FromArgb(148, 163, 184),
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);

            // Drawn last so the translucent layer dims everything already painted.
            if (!Enabled)
            {
                using (var yol = Cizim.YuvarlakDikdortgen(kart, 14f))
                using (var b = new SolidBrush(Color.FromArgb(90, 15, 23, 42)))
                    g.FillPath(b, yol);
            }
        }
    }
}
