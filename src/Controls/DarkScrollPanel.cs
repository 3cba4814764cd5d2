/*
 * Scrolls a tall inner panel vertically inside a fixed viewport, driven by a DarkScrollBar docked
 * on the right. Callers add children to Icerik and set IcerikYuksekligi. YerlesimiGuncelle then
 * sizes the inner panel and the bar's range, and IcerigiKonumlandir moves the inner panel up by
 * the bar's Value. The bar's Scroll event, the wheel handler and EnUsteKaydir/EnAltaKaydir all end
 * in that same repositioning.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>
    /// İçerik paneli ile sağa yaslanmış koyu bir kaydırma çubuğundan oluşan kaydırılabilir panel.
    /// İçerik, çubuğun değerine göre dikey olarak kaydırılır.
    /// </summary>
    public class DarkScrollPanel : Panel
    {
        private const int TekerlekAdimi = 60;

        private readonly Panel _icerik;
        private readonly DarkScrollBar _cubuk;

        /// <summary>
        /// Logical height of the scrolled content, kept non-negative, and also used as the bar's
        /// Maximum.
        /// </summary>
        private int _icerikYuksekligi;

        public DarkScrollPanel()
        {
            DoubleBuffered = true;

            _icerik = new Panel { Location = Point.Empty };
            _cubuk = new DarkScrollBar { Dock = DockStyle.Right };
            _cubuk.Scroll += delegate { IcerigiKonumlandir(); };
            Controls.Add(_icerik);

            Controls.Add(_cubuk);
            YerlesimiGuncelle();
        }

        public Panel Icerik => _icerik;

        public int IcerikYuksekligi
        {
            get { return _icerikYuksekligi; }
            set
            {
                _icerikYuksekligi = Math.Max(0, value);
                YerlesimiGuncelle();
            }
        }

        public void EnAltaKaydir()
        {
            _cubuk.Value = _cubuk.MaxValue;
            IcerigiKonumlandir();
        }

        public void EnUsteKaydir()
        {
            _cubuk.Value = 0;
            IcerigiKonumlandir();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _icerik.BackColor = BackColor;
            _cubuk.BackColor = BackColor;
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            YerlesimiGuncelle();
        }

        private void YerlesimiGuncelle()
        {
            // Returns early if called before the constructor has created _icerik.
            if (_icerik == null) return;
            _icerik.Width = Math.Max(0, ClientSize.Width - _cubuk.Width);
            // The inner panel is at least as tall as the viewport, so short content still fills
            // it. Example: a 200-pixel-high viewport with 500 pixels of content gives an inner
            // height of 500, a bar Maximum of 500 and a LargeChange of 200.
            _icerik.Height = Math.Max(ClientSize.Height, _icerikYuksekligi);
            _cubuk.Maximum = _icerikYuksekligi;
            _cubuk.LargeChange = Math.Max(1, ClientSize.Height);
            IcerigiKonumlandir();
        }

        private void IcerigiKonumlandir()
        {
            // A Value of 120 puts the inner panel's top at -120, so content rows 120 to 320 show
            // in a 200-pixel viewport.
            _icerik.Top = -_cubuk.Value;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Moves a fixed 60 pixels per event whatever the delta size. A positive delta (wheel
            // forward) lowers Value and scrolls toward the top.
            _cubuk.Value -= Math.Sign(e.Delta) * TekerlekAdimi;
            IcerigiKonumlandir();
            // Marks the wheel message handled so it is not passed on for default processing.
            if (e is HandledMouseEventArgs handled)
            {
                handled.Handled = true;
            }
        }
    }
}
