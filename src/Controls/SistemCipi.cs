/*
 * Shows a short system line in the chat as a centred, wrapping pill sized to its text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>Sohbet sırasındaki sistem satırı.</summary>
    public class SistemCipi : Control
    {
        private static readonly Font CipFontu = new Font("Segoe UI", 8.25f);

        public SistemCipi(string metin)
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Text = metin ?? "";
            Font = CipFontu;
            ForeColor = Color.FromArgb(148, 163, 184);
        }

        /// <summary>
        /// Must be called to size the chip. It measures the text wrapped to maksGenislik minus 28
        /// and adds 14 pixels per side plus 5 at top and bottom. Example: a maximum of 400 and text
        /// measuring 200 by 15 give 228 by 25.
        /// </summary>
        public void BoyutuHesapla(int maksGenislik)
        {
            Size olcu = TextRenderer.MeasureText(Text, Font, new Size(maksGenislik - 28, 0),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            Size = new Size(System.Math.Min(maksGenislik, olcu.Width + 28), olcu.Height + 10);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The radius is capped at half the height less one, so short chips become full pills:
            // a height of 25 gives 11.5.
            using (var yol = Cizim.YuvarlakDikdortgen(new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f), System.Math.Min(12f, Height / 2f - 1f)))
            {
                using (var b = new SolidBrush(Color.FromArgb(22, 32, 51)))
                using (var p = new Pen(Color.FromArgb(39, 51, 71)))
                {
                    g.FillPath(b, yol);
                    g.DrawPath(p, yol);
                }
            }
            // Uses the same 14 and 5 insets that BoyutuHesapla added.
            TextRenderer.DrawText(g, Text, Font, new Rectangle(14, 5, Width - 28, Height - 10), ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
        }
    }
}
