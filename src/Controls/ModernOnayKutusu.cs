/*
 * Paints a check box as an 18-pixel rounded box with a drawn tick and wrapped text to its right,
 * replacing the native look. Hatali marks an error state in red, and checking the box clears it.
 * Hover, focus and check changes all invalidate, because the border colour depends on them.
 */
using System.Drawing;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>Koyu temaya uygun onay kutusu.</summary>
    public class ModernOnayKutusu : CheckBox
    {
        private const int KutuBoyu = 18;

        private bool _hover;
        /// <summary>
        /// Error flag, cleared automatically when the box becomes checked.
        /// </summary>
        private bool _hatali;

        public Color VurguRenk { get; set; } = Color.FromArgb(99, 102, 241);

        /// <summary>Zorunlu alan uyarısı: kırmızı çerçeve ve kırmızımsı metin.</summary>
        public bool Hatali
        {
            get { return _hatali; }
            set
            {
                // Repaints only when the value actually changes.
                if (_hatali == value) return;
                _hatali = value;
                Invalidate();
            }
        }

        public ModernOnayKutusu()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            ForeColor = Color.FromArgb(203, 213, 225);
        }

        protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { _hover = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnCheckedChanged(EventArgs e)
        {
            // Unchecking does not set the error flag again; checking is the only change that
            // clears it.
            if (Checked) _hatali = false;
            Invalidate();
            base.OnCheckedChanged(e);
        }
        protected override void OnGotFocus(EventArgs e) { Invalidate(); base.OnGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { Invalidate(); base.OnLostFocus(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The box is vertically centred: a height of 24 gives y = 3.
            var kutu = new RectangleF(1f, (Height - KutuBoyu) / 2f, KutuBoyu, KutuBoyu);
            using (var yol = Cizim.YuvarlakDikdortgen(kutu, 5f))
            {
                Color dolgu = Checked ? VurguRenk : Color.FromArgb(30, 41, 59);
                // Border priority is error red, then the checked accent, then a lighter shade on
                // hover or focus, and otherwise the default grey.
                Color kenar = _hatali ? Color.FromArgb(239, 68, 68)
                             : Checked ? VurguRenk
                             : (_hover || Focused ? Color.FromArgb(129, 140, 248) : Color.FromArgb(71, 85, 105));

                using (var b = new SolidBrush(dolgu)) g.FillPath(b, yol);
                // The error state also thickens the border from 1.4 to 1.8.
                using (var p = new Pen(kenar, _hatali ? 1.8f : 1.4f)) g.DrawPath(p, yol);
            }

            if (Checked)
            {
                using (var kalem = new Pen(Color.White, 2f))
                {
                    kalem.StartCap = LineCap.Round;
                    kalem.EndCap = LineCap.Round;
                    kalem.LineJoin = LineJoin.Round;
                    float x = kutu.X, y = kutu.Y;
                    // Tick offsets are relative to the box corner and sized for the 18-pixel box.
                    g.DrawLines(kalem, new[]
                    {
                        new PointF(x + 4.5f, y + 9.5f),
                        new PointF(x + 7.5f, y + 12.5f),
                        new PointF(x + 13.5f, y + 5.5f)
                    });
                }
            }

            // Text starts 10 pixels right of the box, at x 28, and wraps within the remaining
            // width.
            var metinAlani = new Rectangle(KutuBoyu + 10, 0, Width - KutuBoyu - 10, Height);
            TextRenderer.DrawText(g, Text, Font, metinAlani,
                _hatali ? Color.FromArgb(252, 165, 165) : ForeColor,
                TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
