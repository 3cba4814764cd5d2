/*
 * Paints a rounded badge filled with a two-colour gradient and centres either an icon glyph or the
 * control's Text on it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>Gradyan dolgulu, ortasında simge ya da metin bulunan yuvarlak rozet.</summary>
    public class SimgeRozeti : Control
    {
        public char Simge { get; set; }
        public Color Renk1 { get; set; } = Color.FromArgb(99, 102, 241);
        public Color Renk2 { get; set; } = Color.FromArgb(124, 58, 237);
        /// <summary>
        /// Point size passed to Simgeler.Font for the glyph.
        /// </summary>
        public float SimgeBoyutu { get; set; } = 16f;
        public float Yaricap { get; set; } = 12f;

        public SimgeRozeti()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Both glyph and text are drawn in ForeColor, which is white unless changed.
            ForeColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The corner radius comes from Yaricap, and the gradient runs from Renk1 to Renk2 at
            // 135 degrees across the client area.
            using (var yol = Cizim.YuvarlakDikdortgen(new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f), Yaricap))
            using (var b = new LinearGradientBrush(ClientRectangle, Renk1, Renk2, 135f))
                g.FillPath(b, yol);
            // The glyph is used only when Simge is not '\0' and Simgeler.Kullanilabilir is true.
            // Otherwise Text is drawn in the control's Font, also centred.
            if (Simge != '\0' && Simgeler.Kullanilabilir)
            {
                using (Font f = Simgeler.Font(SimgeBoyutu))
                {
                    TextRenderer.DrawText(g, Simge.ToString(), f, ClientRectangle, ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }
            else
            {
                TextRenderer.DrawText(g, Text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }
}
