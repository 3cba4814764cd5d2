/*
 * Provides a thin owner-drawn vertical scroll bar and a log box that pairs it with a borderless
 * multiline TextBox whose native scroll bars are hidden. Whenever the text box's first visible
 * line or line count changes, DarkLogBox copies the line count, visible line count and first
 * visible line into the bar's Maximum, LargeChange and Value. Dragging or clicking the bar raises
 * Scroll, which the log box turns into an EM_LINESCROLL on the text box. The text box then reports
 * its new position, and the bar's Value setter absorbs the echo because it raises no event. The
 * mouse wheel scrolls the text box three lines per event, whatever the wheel delta.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    public class DarkScrollBar : Control
    {
        /// <summary>
        /// Width the constructor assigns; the visible thumb is narrower and is centred inside it by
        /// IzAlani.
        /// </summary>
        public const int OnerilenGenislik = 14;
        private const int CubukGenisligi = 6;
        private const int KenarBosluk = 4;
        /// <summary>
        /// Lower bound on thumb height so the thumb stays grabbable when the content is many times
        /// larger than the page.
        /// </summary>
        private const int MinTutamacYuksekligi = 30;
        private static readonly Color TutamacRengi = Color.FromArgb(71, 85, 105);
        private static readonly Color TutamacHoverRengi = Color.FromArgb(100, 116, 139);

        /// <summary>
        /// Total content size; in DarkLogBox this is the text box's line count.
        /// </summary>
        private int _maximum;
        /// <summary>
        /// Page size, kept at least 1; it sets both the click-paging step and the thumb's share of
        /// the track.
        /// </summary>
        private int _largeChange = 1;
        private int _value;
        private bool _hover;
        /// <summary>
        /// Drag state, set when a press lands on the thumb and cleared on mouse up; moves are
        /// measured from the start Y and start value.
        /// </summary>
        private bool _surukleniyor;
        private int _surukleBaslangicY;
        private int _surukleBaslangicDeger;

        public event EventHandler Scroll;

        public DarkScrollBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Not selectable, so clicking the bar does not take keyboard focus away from other
            // controls.
            SetStyle(ControlStyles.Selectable, false);
            Width = OnerilenGenislik;
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = Math.Max(0, value);
                // Reassigning Value re-clamps the current position against the new MaxValue.
                Value = _value;
                Invalidate();
            }
        }

        public int LargeChange
        {
            get { return _largeChange; }
            set
            {
                _largeChange = Math.Max(1, value);
                Value = _value;
                Invalidate();
            }
        }

        /// <summary>
        /// Highest scroll position is content minus page, e.g. Maximum 50 with LargeChange 20
        /// allows positions 0 to 30; it is 0 when everything fits.
        /// </summary>
        public int MaxValue { get { return Math.Max(0, _maximum - _largeChange); } }

        public int Value
        {
            get { return _value; }
            set
            {
                // Clamps to 0..MaxValue; the setter never raises Scroll, so programmatic updates
                // from the log box do not feed back as user scrolls.
                int v = Math.Max(0, Math.Min(MaxValue, value));
                if (v == _value) return;
                _value = v;
                Invalidate();
            }
        }

        /// <summary>
        /// Painting and mouse handling do nothing while the content fits in one page.
        /// </summary>
        public bool Gerekli { get { return MaxValue > 0; } }

        // Kullanıcı kaydırdı (fare); değer değiştiyse Scroll olayı tetiklenir
        private void KullaniciKaydirdi(int deger)
        {
            // Scroll fires only when the clamped value actually moved, so paging past either end
            // raises nothing.
            int eski = _value;
            Value = deger;
            if (_value != eski && Scroll != null) Scroll(this, EventArgs.Empty);
        }

        private Rectangle IzAlani
        {
            // Vertical track centred horizontally, inset by KenarBosluk at top and bottom; its
            // height never goes negative.
            get { return new Rectangle((Width - CubukGenisligi) / 2, KenarBosluk, CubukGenisligi, Math.Max(0, Height - 2 * KenarBosluk)); }
        }

        private Rectangle TutamacAlani
        {
            get
            {
                Rectangle iz = IzAlani;
                // Thumb height is track height scaled by page/content, e.g. track 200 with
                // LargeChange 20 and Maximum 100 gives 40, while Maximum 1000 gives 4, raised to
                // 30; the long cast keeps the product from overflowing.
                int yukseklik = Math.Max(MinTutamacYuksekligi, (int)((long)iz.Height * _largeChange / Math.Max(1, _maximum)));
                yukseklik = Math.Min(yukseklik, iz.Height);
                int yol = iz.Height - yukseklik;
                // Thumb top moves linearly over the free travel, e.g. travel 160 with Value 15 of
                // MaxValue 30 puts it 80 px below the track top.
                int y = iz.Y + (MaxValue == 0 ? 0 : (int)((long)yol * _value / MaxValue));
                return new Rectangle(iz.X, y, iz.Width, yukseklik);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Cleared even when no thumb is drawn, so a thumb left from before the content shrank
            // disappears.
            e.Graphics.Clear(BackColor);
            if (!Gerekli) return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath yol = YuvarlakDikdortgen(TutamacAlani, 3))
            using (SolidBrush fircha = new SolidBrush(_hover || _surukleniyor ? TutamacHoverRengi : TutamacRengi))
                e.Graphics.FillPath(fircha, yol);
        }

        /// <summary>
        /// Builds the outline from four quarter arcs clockwise from the top-left; with the 6 px
        /// thumb width and radius 3 the side arcs meet, giving fully rounded ends.
        /// </summary>
        private static GraphicsPath YuvarlakDikdortgen(Rectangle r, int yaricap)
        {
            int cap = yaricap * 2;
            GraphicsPath yol = new GraphicsPath();
            yol.AddArc(r.X, r.Y, cap, cap, 180, 90);
            yol.AddArc(r.Right - cap, r.Y, cap, cap, 270, 90);
            yol.AddArc(r.Right - cap, r.Bottom - cap, cap, cap, 0, 90);
            yol.AddArc(r.X, r.Bottom - cap, cap, cap, 90, 90);
            yol.CloseFigure();
            return yol;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Gerekli) return;
            Rectangle tutamac = TutamacAlani;
            // A press on the thumb starts a drag and captures the mouse, so moves outside the
            // control still reach OnMouseMove.
            if (e.Y >= tutamac.Top && e.Y <= tutamac.Bottom)
            {
                _surukleniyor = true;
                _surukleBaslangicY = e.Y;
                _surukleBaslangicDeger = _value;
                Capture = true;
            }
            else
            {
                // A press above or below the thumb pages one LargeChange toward that side.
                KullaniciKaydirdi(_value + (e.Y < tutamac.Y ? -_largeChange : _largeChange));
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_surukleniyor)
            {
                int yol = IzAlani.Height - TutamacAlani.Height;
                if (yol > 0)
                {
                    int fark = e.Y - _surukleBaslangicY;
                    // Pixel offset becomes a value offset scaled by MaxValue/travel, e.g. a 40 px
                    // drag with MaxValue 30 and travel 160 adds 7; measuring from the start value
                    // stops rounding from accumulating.
                    KullaniciKaydirdi(_surukleBaslangicDeger + (int)((long)fark * MaxValue / yol));
                }
            }
            else if (!_hover && Gerekli)
            {
                // The flag is set once and only cleared in OnMouseLeave.
                _hover = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_surukleniyor)
            {
                _surukleniyor = false;
                // Releases the capture taken when the drag began.
                Capture = false;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hover) { _hover = false; Invalidate(); }
        }
    }

    // Kendi ince kaydırma çubuğunu kullanan kaydırılabilir günlük kutusu (ListBox'ın
    // yerini alır; kaydırma çubuğu uygulama temasına göre koyulaşır / açılır).
    // İçerideki TextBox kaydırma sayacı EM mesajlarıyla sorgulanır.
    public class DarkLogBox : Panel
    {
        private static readonly Color KenarlikRengi = Color.FromArgb(51, 65, 85);

        private readonly LogTextBox _metin;
        private readonly DarkScrollBar _cubuk;

        public DarkLogBox()
        {
            DoubleBuffered = true;
            // Padding keeps the docked text and bar inside the rounded border painted in
            // OnPaintBackground.
            Padding = new Padding(12, 10, 4, 10);
            // Native scroll bars are off; the custom bar stands in for them.
            _metin = new LogTextBox
            {
                Multiline = true,
                ReadOnly = true,
                WordWrap = true,
                ScrollBars = ScrollBars.None,
                BorderStyle = BorderStyle.None,
                TabStop = false,
                Dock = DockStyle.Fill
            };
            // Any position or line-count change reported by the text box resyncs the bar.
            _metin.KaydirmaDegisti += delegate { CubuguGuncelle(); };
            _cubuk = new DarkScrollBar { Dock = DockStyle.Right };
            // User scrolling on the bar moves the text so its first visible line equals the bar's
            // value.
            _cubuk.Scroll += delegate { _metin.IlkSatiraKaydir(_cubuk.Value); };
            Controls.Add(_metin);
            // The bar is added after the text box so docking gives it the right strip before the
            // Fill control takes the rest.
            Controls.Add(_cubuk);
        }

        public void SatirEkle(string satir)
        {
            // A line break is added only between lines, so the text never ends with an empty line.
            _metin.AppendText((_metin.TextLength > 0 ? Environment.NewLine : string.Empty) + satir);
            // Moving the caret to the end and scrolling to it keeps the newest line in view.
            _metin.SelectionStart = _metin.TextLength;
            _metin.ScrollToCaret();
            CubuguGuncelle();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Children keep their own colours, so theme colours are forwarded explicitly.
            _metin.BackColor = BackColor;
            _cubuk.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _metin.ForeColor = ForeColor;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _metin.Font = Font;
            // A new font changes line height and wrapping, hence both the visible and the total
            // line counts.
            CubuguGuncelle();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // Width changes rewrap the text and height changes the visible line count.
            CubuguGuncelle();
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            _metin.TekerlekKaydir(e.Delta);
            HandledMouseEventArgs hf = e as HandledMouseEventArgs;
            // Marking the wheel event handled stops it from also reaching the parent.
            if (hf != null) hf.Handled = true;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Corners outside the rounded outline are painted in the parent's colour.
            Cizim.ArkaPlaniTemizle(this, g);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath yol = Cizim.YuvarlakDikdortgen(new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f), 12))
            using (SolidBrush dolgu = new SolidBrush(BackColor))
            using (Pen kalem = new Pen(KenarlikRengi))
            {
                g.FillPath(dolgu, yol);
                g.DrawPath(kalem, yol);
            }
        }

        private void CubuguGuncelle()
        {
            // Can run before the constructor assigns _metin, and queries are meaningless before
            // the text box has a handle.
            if (_metin == null || !_metin.IsHandleCreated) return;
            // Maximum and LargeChange are set before Value so the new position is clamped against
            // the new range.
            _cubuk.Maximum = _metin.SatirSayisi;
            _cubuk.LargeChange = _metin.GorunenSatirSayisi;
            _cubuk.Value = _metin.IlkGorunenSatir;
        }

        // Kaydırma sayacı EM mesajlarıyla sorgulanan metin kutusu; tekerlekte üç satırlık
        // kaydırma, kaydırma değişince DarkLogBox'a bildirim (WndProc üzerinden).
        private class LogTextBox : TextBox
        {
            private const int WM_MOUSEWHEEL = 0x020A;
            private const int EM_GETFIRSTVISIBLELINE = 0x00CE;
            private const int EM_GETLINECOUNT = 0x00BA;
            private const int EM_LINESCROLL = 0x00B6;
            /// <summary>
            /// Lines moved per wheel event; only the sign of the delta is used.
            /// </summary>
            private const int TekerlekSatir = 3;

            [DllImport("user32.dll")]
            private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

            /// <summary>
            /// Starting at -1 makes the first real measurement count as a change and notify the log
            /// box.
            /// </summary>
            private int _sonIlkSatir = -1;
            private int _sonSatirSayisi = -1;
            /// <summary>
            /// True while a query message is being sent, so WndProc does not answer those messages
            /// with further queries.
            /// </summary>
            private bool _sorguluyor;

            public event EventHandler KaydirmaDegisti;

            public int IlkGorunenSatir { get { return Sorgula(EM_GETFIRSTVISIBLELINE); } }
            public int SatirSayisi { get { return Sorgula(EM_GETLINECOUNT); } }
            /// <summary>
            /// Visible lines are client height divided by font height, at least 1, e.g. 200 / 16
            /// gives 12.
            /// </summary>
            public int GorunenSatirSayisi { get { return Math.Max(1, ClientSize.Height / Math.Max(1, Font.Height)); } }

            public void IlkSatiraKaydir(int satir)
            {
                int fark = satir - IlkGorunenSatir;
                // EM_LINESCROLL takes a relative line count, so the difference from the current
                // first line is sent.
                if (fark != 0) SendMessage(Handle, EM_LINESCROLL, IntPtr.Zero, (IntPtr)fark);
            }

            public void TekerlekKaydir(int delta)
            {
                if (!IsHandleCreated) return;
                // Positive delta scrolls up three lines and negative scrolls down three,
                // regardless of how many notches the delta holds.
                SendMessage(Handle, EM_LINESCROLL, IntPtr.Zero, (IntPtr)(-Math.Sign(delta) * TekerlekSatir));
            }

            private int Sorgula(int mesaj)
            {
                if (!IsHandleCreated) return 0;
                _sorguluyor = true;
                // The message's result is the queried count or index.
                try { return SendMessage(Handle, mesaj, IntPtr.Zero, IntPtr.Zero).ToInt32(); }
                finally { _sorguluyor = false; }
            }

            /// <summary>
            /// Wheel messages are swallowed so native wheel scrolling never runs; after every other
            /// message the position is re-read, which catches scrolling from appends, the caret and
            /// the keyboard alike.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_MOUSEWHEEL)
                {
                    // Yukarı (pozitif) → yukarı kaydır; üç satırlık saf kaydırma
                    TekerlekKaydir((short)((m.WParam.ToInt64() >> 16) & 0xFFFF));
                    // A zero result marks the wheel message as processed.
                    m.Result = IntPtr.Zero;
                }
                else base.WndProc(ref m);
                // Skips when the message is one of this control's own queries or when no handle
                // exists.
                if (_sorguluyor || !IsHandleCreated) return;
                int ilk = IlkGorunenSatir, satir = SatirSayisi;
                if (ilk != _sonIlkSatir || satir != _sonSatirSayisi)
                {
                    _sonIlkSatir = ilk;
                    _sonSatirSayisi = satir;
                    if (KaydirmaDegisti != null) KaydirmaDegisti(this, EventArgs.Empty);
                }
            }
        }
    }
}
