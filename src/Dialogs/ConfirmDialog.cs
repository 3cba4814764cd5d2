/*
 * Builds a borderless dark confirmation window entirely in code: a top panel with the title and a
 * close button, a message label sized to its wrapped text, and one or two ModernButon controls
 * laid out right to left under it. Every button, the close button and Esc end the modal loop
 * through DialogResult, and Sor turns that result into a bool. The window height follows the
 * measured message height, so a long message makes the dialog taller instead of being clipped.
 */
using System.Drawing;
using System.Windows.Forms;
using DorteNo.Controls;

namespace DorteNo.Dialogs
{
    /// <summary>
    /// Koyu temalı, çerçevesiz onay penceresi: başlık çubuğu (✕ ile), mesaj ve butonlar.
    /// ✕ ve Esc "hayır" sayılır. InfoDialog aynı pencereyi tek butonla kullanır.
    /// </summary>
    public class ConfirmDialog : Form
    {
        /// <summary>
        /// Fixed client width. The message wraps to this width minus 20 px on each side, and the
        /// button row starts 20 px from the right edge.
        /// </summary>
        private const int Genislik = 440;

        /// <summary>
        /// hayirMetni null ise ikinci buton eklenmez; tek buton sağ alttadır.
        /// </summary>
        internal ConfirmDialog(string baslik, string mesaj, string evetMetni, string hayirMetni, Color vurguRengi)
        {
            var baslikCubugu = new Panel { Dock = DockStyle.Top, Height = 36, BackColor = Color.FromArgb(15, 23, 42) };
            var baslikEtiketi = new Label
            {
                AutoSize = true,
                Location = new Point(14, 10),
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(148, 163, 184),
                Text = baslik
            };
            var kapatButonu = new Button
            {
                Dock = DockStyle.Right,
                Width = 44,
                BackColor = Color.Transparent,
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(148, 163, 184),
                Text = "✕",
                DialogResult = DialogResult.No
            };
            kapatButonu.FlatAppearance.BorderSize = 0;
            kapatButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(239, 68, 68);
            baslikCubugu.Controls.Add(baslikEtiketi);
            baslikCubugu.Controls.Add(kapatButonu);

            Font mesajFontu = new Font("Segoe UI", 9.5F);
            // A height of 0 with WordBreak lets MeasureText grow downward only within the given
            // width, so a message that wraps onto three lines returns about three line heights.
            // The label adds 4 px so the last line is not clipped.
            Size olcu = TextRenderer.MeasureText(mesaj, mesajFontu, new Size(Genislik - 40, 0), TextFormatFlags.WordBreak);
            var mesajEtiketi = new Label
            {
                Location = new Point(20, 56),
                Size = new Size(Genislik - 40, olcu.Height + 4),
                Font = mesajFontu,
                ForeColor = Color.FromArgb(203, 213, 225),
                UseMnemonic = false,
                Text = mesaj
            };

            // Butonlar sağdan sola dizilir: önce "hayır", onun soluna vurgu renkli "evet".
            int butonY = mesajEtiketi.Bottom + 20, sag = Genislik - 20;
            if (hayirMetni != null)
            {
                var hayir = Buton(hayirMetni, Color.FromArgb(20, 27, 46), Color.FromArgb(36, 47, 69), DialogResult.No, ref sag, butonY);
                hayir.KenarRenk = Color.FromArgb(44, 55, 75);
                hayir.ForeColor = Color.FromArgb(203, 213, 225);
                Controls.Add(hayir);
            }
            // ControlPaint.Dark derives the hover color from the accent, so callers pass only one
            // color.
            Controls.Add(Buton(evetMetni, vurguRengi, ControlPaint.Dark(vurguRengi, 0.1f), DialogResult.Yes, ref sag, butonY));

            BackColor = Color.FromArgb(27, 36, 54);
            // Height = button top + 34 px button height + 18 px bottom margin; the 34 must stay in
            // step with the Size set in Buton.
            ClientSize = new Size(Genislik, butonY + 34 + 18);
            Controls.Add(mesajEtiketi);
            Controls.Add(baslikCubugu);
            // Esc, ✕ gibi pencereyi "hayır" ile kapatır.
            CancelButton = kapatButonu;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = baslik;
        }

        /// <summary>
        /// Places one button so it ends at sag, then moves sag 110 + 10 px to the left, so
        /// successive calls lay buttons right to left with 10 px gaps. Starting from 420, the first
        /// button spans 310–420 and the next spans 190–300.
        /// </summary>
        private static ModernButon Buton(string metin, Color renk, Color hoverRenk, DialogResult sonuc, ref int sag, int y)
        {
            var buton = new ModernButon
            {
                Text = metin,
                BackColor = renk,
                HoverRenk = hoverRenk,
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Size = new Size(110, 34),
                DialogResult = sonuc
            };
            sag -= buton.Width;
            buton.Location = new Point(sag, y);
            sag -= 10;
            return buton;
        }

        /// <summary>
        /// Kullanıcı ilk butonu (evetMetni) seçerse true; ikinci buton, ✕ ve Esc false döner.
        /// </summary>
        public static bool Sor(IWin32Window sahip, string baslik, string mesaj, string evetMetni, string hayirMetni, Color vurguRengi)
        {
            // The form is disposed as soon as ShowDialog returns, so the bool is all the caller
            // gets back.
            using (var dialog = new ConfirmDialog(baslik, mesaj, evetMetni, hayirMetni, vurguRengi))
                return dialog.ShowDialog(sahip) == DialogResult.Yes;
        }
    }
}
