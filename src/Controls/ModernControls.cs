/*
 * Owner-drawn rounded WinForms controls and their drawing helpers. Simgeler supplies icon glyphs
 * from an icon font, checks once whether that font is installed, and renders glyphs as positioned
 * labels or bitmaps. Cizim builds rounded-rectangle paths with per-corner radii and paints a
 * control's background in its parent's colour so that areas outside the rounded shape blend in.
 * ModernButon, YuvarlakPanel and AvatarDaire clear to that colour, fill their shape, and then draw
 * text or glyphs. YuvarlakPanel also follows focus on its child inputs to pick its border colour
 * and draws arrows for KoyuComboBox children, and every state change in these controls calls
 * Invalidate.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DorteNo.Controls
{
    // Segoe MDL2 Assets simgeleri — yalnız Windows 10+ sistemlerde bulunur;
    // Kullanilabilir false döndüğünde simgeler eklenmez, arayüz simgesiz kalır.
    public static class Simgeler
    {
        public const string FontAdi = "Segoe MDL2 Assets";
        /// <summary>
        /// Code points inside FontAdi; each is drawn as a one-character string.
        /// </summary>
        public const char Anahtar = '\uE90F';
        public const char Ayar = '\uE9E9';
        public const char OdemeKarti = '\uE8C7';
        public const char Kulaklik = '\uE7F6';
        public const char Tanilama = '\uE9D9';
        public const char Kep = '\uE7BE';
        public const char Kitaplik = '\uE8F1';
        public const char Klasor = '\uED25';
        public const char Film = '\uE8B2';
        public const char Sohbet = '\uE8BD';
        public const char Gonder = '\uE724';
        public const char Kapat = '\uE711';
        public const char Bina = '\uE731';
        public const char Kisi = '\uE77B';
        public const char Telefon = '\uE717';
        public const char Harita = '\uE707';
        public const char Konum = '\uE81D';
        public const char AsagiOk = '\uE70D';
        public const char ChevronSag = '\uE76C';
        public const char Ekran = '\uE7F4';
        public const char Uyari = '\uE783';

        /// <summary>
        /// Null until the first check, then holds the cached answer for the rest of the process.
        /// </summary>
        private static bool? _kullanilabilir;

        public static bool Kullanilabilir
        {
            get
            {
                if (_kullanilabilir == null)
                {
                    // GDI+ substitutes another family when the requested one is missing, so
                    // comparing the resulting Name tells whether the font is installed.
                    using (Font f = new Font(FontAdi, 10f))
                        _kullanilabilir = string.Equals(f.Name, FontAdi, StringComparison.OrdinalIgnoreCase);
                }
                return _kullanilabilir.Value;
            }
        }

        /// <summary>
        /// Returns a new Font each call; the caller owns it and must dispose it.
        /// </summary>
        public static Font Font(float boyut) { return new Font(FontAdi, boyut); }

        // Başlık yazısının önüne simgeli etiket yerleştirir (yazı buna göre sağa kayar);
        // sistem desteklemiyorsa hiçbir şey yapmaz.
        public static Label BaslikSimgesiEkle(Label baslik, char simge, Color renk, float boyut)
        {
            // Returns null when the font is missing or the title has no parent yet, because the
            // icon label is added to that same parent.
            if (!Kullanilabilir || baslik.Parent == null) return null;
            Font f = Font(boyut);
            Size kutu = TextRenderer.MeasureText(simge.ToString(), f, Size.Empty, TextFormatFlags.NoPadding);
            Label etiket = new Label
            {
                Text = simge.ToString(),
                Font = f,
                ForeColor = renk,
                BackColor = Color.Transparent,
                AutoSize = false,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Size = new Size(kutu.Width + 4, Math.Max(kutu.Height, baslik.Height) + 4),
                Cursor = baslik.Cursor
            };
            // Centres the label vertically on the title, e.g. title 20 high with label 24 places
            // it 2 px above the title's top.
            etiket.Location = new Point(baslik.Left, baslik.Top + ((baslik.Height - etiket.Height) / 2));
            baslik.Parent.Controls.Add(etiket);
            // Shifts the title right by the label width plus a 4 px gap.
            baslik.Left += etiket.Width + 4;
            return etiket;
        }

        // Simge, verilen renkte ve antialias ile bir bitmap üzerine çizilir.
        public static Bitmap Resim(char simge, float boyut, Color renk)
        {
            // Returns null when the font is missing; otherwise the caller owns the returned
            // bitmap.
            if (!Kullanilabilir) return null;
            using (Font f = Font(boyut))
            {
                Size kutu = TextRenderer.MeasureText(simge.ToString(), f, Size.Empty, TextFormatFlags.NoPadding);
                // The bitmap has a 1 px margin on every side, matching the (1, 1) drawing origin
                // below.
                Bitmap bmp = new Bitmap(kutu.Width + 2, kutu.Height + 2);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                    using (SolidBrush fircha = new SolidBrush(renk))
                        g.DrawString(simge.ToString(), f, fircha, 1f, 1f, StringFormat.GenericTypographic);
                }
                return bmp;
            }
        }
    }

    internal static class Cizim
    {
        /// <summary>
        /// Corners are added clockwise from the top-left; Kose takes the top-left of each corner's
        /// bounding square, so right and bottom corners are offset by twice their radius.
        /// </summary>
        public static GraphicsPath YuvarlakDikdortgen(RectangleF r, float sol_ust, float sag_ust, float sag_alt, float sol_alt)
        {
            GraphicsPath yol = new GraphicsPath();
            Kose(yol, r.X, r.Y, sol_ust, 180);
            Kose(yol, r.Right - sag_ust * 2, r.Y, sag_ust, 270);
            Kose(yol, r.Right - sag_alt * 2, r.Bottom - sag_alt * 2, sag_alt, 0);
            Kose(yol, r.X, r.Bottom - sol_alt * 2, sol_alt, 90);
            yol.CloseFigure();
            return yol;
        }

        public static GraphicsPath YuvarlakDikdortgen(RectangleF r, float yaricap)
        {
            return YuvarlakDikdortgen(r, yaricap, yaricap, yaricap, yaricap);
        }

        private static void Kose(GraphicsPath yol, float x, float y, float yaricap, float baslangic)
        {
            // A zero or negative radius adds a zero-length line at the corner point, leaving that
            // corner sharp.
            if (yaricap <= 0) { yol.AddLine(x, y, x, y); return; }
            yol.AddArc(x, y, yaricap * 2, yaricap * 2, baslangic, 90);
        }

        public static void ArkaPlaniTemizle(Control c, Graphics g)
        {
            // Falls back to the system control colour when the control has no parent.
            using (SolidBrush fircha = new SolidBrush(c.Parent != null ? c.Parent.BackColor : SystemColors.Control))
                g.FillRectangle(fircha, c.ClientRectangle);
        }
    }

    // Köşeleri yuvarlak modern buton
    public class ModernButon : Button
    {
        /// <summary>
        /// Corner radius, capped at paint time to half the smaller side minus 1.
        /// </summary>
        public int Yaricap { get; set; }
        public Color HoverRenk { get; set; }
        public Color KenarRenk { get; set; }
        public char Simge { get; set; }
        public float SimgeBoyutu { get; set; }

        private bool _hover;
        private bool _basili;

        public ModernButon()
        {
            Yaricap = 10;
            HoverRenk = Color.FromArgb(79, 70, 229);
            // Color.Empty means no border is drawn.
            KenarRenk = Color.Empty;
            SimgeBoyutu = 13f;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Cursor = Cursors.Hand;
        }

        protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
        /// <summary>
        /// Leaving also clears the pressed state, so dragging off a held button removes the pressed
        /// look.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) { _hover = false; _basili = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { _basili = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _basili = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnEnabledChanged(EventArgs e) { Invalidate(); base.OnEnabledChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Disabled buttons fill with BackColor at alpha 120 over the parent colour; hover and
            // press both use HoverRenk.
            Color dolgu = !Enabled ? Color.FromArgb(120, BackColor) : (_hover || _basili) ? HoverRenk : BackColor;
            RectangleF r = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
            // Pressing shrinks the shape by 1 px on each side as visual feedback.
            if (_basili) r.Inflate(-1f, -1f);
            // Radius is capped so the arcs fit, e.g. a 30 px high button allows at most 14.
            using (GraphicsPath yol = Cizim.YuvarlakDikdortgen(r, Math.Min(Yaricap, Math.Min(Width, Height) / 2f - 1f)))
            {
                using (SolidBrush fircha = new SolidBrush(dolgu))
                    g.FillPath(fircha, yol);
                if (KenarRenk != Color.Empty)
                {
                    using (Pen kalem = new Pen(_hover ? HoverRenk : KenarRenk))
                        g.DrawPath(kalem, yol);
                }
            }
            Color ic = Enabled ? ForeColor : Color.FromArgb(150, ForeColor);
            TextFormatFlags bic = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            // The glyph is used only when one is set and the icon font exists; otherwise just the
            // text is drawn.
            if (Simge != '\0' && Simgeler.Kullanilabilir)
            {
                string yazi = string.IsNullOrEmpty(Text) ? null : Text;
                using (Font f = Simgeler.Font(SimgeBoyutu))
                {
                    if (yazi == null)
                        TextRenderer.DrawText(g, Simge.ToString(), f, ClientRectangle, ic, bic);
                    else
                    {
                        Size kutu = TextRenderer.MeasureText(Simge.ToString(), f, Size.Empty, TextFormatFlags.NoPadding);
                        Size yazi_boy = TextRenderer.MeasureText(yazi, Font, Size.Empty, TextFormatFlags.NoPadding);
                        // Glyph, a 6 px gap and the text are centred as one group, e.g. width 120
                        // with glyph 16 and text 60 gives a total of 82 and a start at 19.
                        int toplam = kutu.Width + 6 + yazi_boy.Width;
                        int bas = (Width - toplam) / 2;
                        TextRenderer.DrawText(g, Simge.ToString(), f, new Rectangle(bas, 0, kutu.Width, Height), ic, bic);
                        TextRenderer.DrawText(g, yazi, Font, new Rectangle(bas + kutu.Width + 6, 0, yazi_boy.Width + 2, Height), ic, bic);
                    }
                }
            }
            else
                TextRenderer.DrawText(g, Text, Font, ClientRectangle, ic, bic);
        }
    }

    // Yuvarlak çerçeveli, odak durumunda vurgulu (vurgu rengi) panel
    public class YuvarlakPanel : Panel
    {
        private bool _odakta;
        private bool _hatali;
        public int Yaricap { get; set; }
        public Color KenarRenk { get; set; }
        public Color OdakKenarRenk { get; set; }
        public Color HataKenarRenk { get; set; }

        public YuvarlakPanel()
        {
            Yaricap = 12;
            KenarRenk = Color.FromArgb(51, 65, 85);
            OdakKenarRenk = Color.FromArgb(99, 102, 241);
            HataKenarRenk = Color.FromArgb(239, 68, 68);
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Both state setters repaint only when the value actually changes.
        /// </summary>
        public bool Odakta { get { return _odakta; } set { if (_odakta == value) return; _odakta = value; Invalidate(); } }

        // Kontrol doğrulaması: hatalı alan kırmızı çerçeve gösterir
        public bool Hatali { get { return _hatali; } set { if (_hatali == value) return; _hatali = value; Invalidate(); } }

        // İçindeki giriş/seçim kutularının odak olaylarını takip ederek çerçeveyi vurgulat
        public void OdakTakibiniBaslat()
        {
            // The first TextBox or ComboBox in Controls order becomes the target, because the
            // null-coalescing assignment keeps the earliest match.
            Control hedef = null;
            foreach (Control c in Controls)
                if (c is TextBox || c is ComboBox) hedef = hedef ?? c;
            foreach (Control c in Controls)
            {
                if (c is TextBox || c is ComboBox)
                {
                    // Focus entering or leaving any input child toggles the highlighted border.
                    c.Enter += delegate { Odakta = true; };
                    c.Leave += delegate { Odakta = false; };
                }
                else
                {
                    // Etikete/boşluğa tıklanınca hedef kontrole odak gitsin
                    c.MouseDown += delegate(object s, MouseEventArgs e) { HedefeGit(hedef); };
                }
            }
            // Clicks on the panel's own empty area also move focus to the target.
            MouseDown += delegate(object s, MouseEventArgs e) { HedefeGit(hedef); };
        }

        private static void HedefeGit(Control hedef)
        {
            if (hedef == null) return;
            hedef.Focus();
            ComboBox cb = hedef as ComboBox;
            // A combo target also toggles its drop-down, so a click on a label opens or closes the
            // list.
            if (cb != null) cb.DroppedDown = !cb.DroppedDown;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Radius is capped by half the height, so short panels get fully rounded ends.
            using (GraphicsPath yol = Cizim.YuvarlakDikdortgen(new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f),
                                                               Math.Min(Yaricap, Height / 2f - 1f)))
            using (SolidBrush dolgu = new SolidBrush(BackColor))
            using (Pen kalem = new Pen(_hatali ? HataKenarRenk : (_odakta ? OdakKenarRenk : KenarRenk), (_odakta || _hatali) ? 1.6f : 1.2f))
            {
                g.FillPath(dolgu, yol);
                g.DrawPath(kalem, yol);
            }
            // Görünür açılır listelerin aşağı oku çizilir
            foreach (Control c in Controls)
            {
                KoyuComboBox k = c as KoyuComboBox;
                // The panel paints each visible KoyuComboBox's arrow into that combo's OkAlani,
                // passing the focus state.
                if (k != null && k.Visible) KoyuComboBox.OkCiz(g, k.OkAlani, _odakta);
            }
        }
    }

    // Yuvarlak baş harfli profil simgesi (çevrimiçi liste için), isteğe bağlı yeşil çevrimiçi noktasıyla
    public class AvatarDaire : Control
    {
        public Color DolguRenk { get; set; }
        public bool CevrimiciNoktasi { get; set; }

        public AvatarDaire()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DolguRenk = Color.FromArgb(99, 102, 241);
            ForeColor = Color.White;
            CevrimiciNoktasi = true;
        }

        // Ad Soyad dizgisinden baş harfler ("Ada Şahin" → "AŞ", "Ada" → "A")
        public static string BasHarfler(string adSoyad)
        {
            // Null, empty or whitespace-only names yield "?".
            if (string.IsNullOrWhiteSpace(adSoyad)) return "?";
            // Splitting on spaces with empty entries removed means repeated spaces create no empty
            // words, and middle words are ignored, e.g. "Ada Nur Şahin" gives "AŞ".
            string[] parcalar = adSoyad.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Turkish casing upper-cases 'i' to 'İ'.
            CultureInfo tr = new CultureInfo("tr-TR");
            char ilk = char.ToUpper(parcalar[0][0], tr);
            if (parcalar.Length == 1) return ilk.ToString();
            char son = char.ToUpper(parcalar[parcalar.Length - 1][0], tr);
            return ilk.ToString() + son.ToString();
        }

        protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The circle's diameter is the smaller side minus 2, leaving a 1 px margin.
            int cap = Math.Min(Width, Height) - 2;
            Rectangle daire = new Rectangle(1, 1, cap, cap);
            // The gradient runs at 45 degrees from DolguRenk to a slightly darker shade of it.
            using (LinearGradientBrush fircha = new LinearGradientBrush(daire, DolguRenk,
                                                  System.Windows.Forms.ControlPaint.Dark(DolguRenk, 0.1f), 45f))
                g.FillEllipse(fircha, daire);
            TextRenderer.DrawText(g, Text, Font, daire, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            if (CevrimiciNoktasi)
            {
                // The dot is a quarter of the diameter but at least 8 px, e.g. diameter 40 gives
                // 10.
                int nokta = Math.Max(8, cap / 4);
                Rectangle r = new Rectangle(daire.Right - nokta, daire.Bottom - nokta, nokta, nokta);
                using (SolidBrush arka = new SolidBrush(Parent != null ? Parent.BackColor : BackColor))
                    g.FillEllipse(arka, Rectangle.Inflate(r, 2, 2));
                using (SolidBrush yesil = new SolidBrush(Color.FromArgb(34, 197, 94)))
                    g.FillEllipse(yesil, r);
            }
        }
    }
}
