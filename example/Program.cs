/*
 * Builds a fixed-size launcher window that holds two ModernKart cards and runs it as the
 * application's message loop. Clicking a card builds a fresh dialog through that card's factory
 * delegate and shows it modally over the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorteNo.Controls;
using DorteNo.Dialogs;

namespace DorteNo.Ornek
{
    /// <summary>
    /// Kütüphanenin örnek başlatıcısı: ana programın yaptığı gibi iki menü kartından
    /// eğitim merkezini ve terazi kontrolünü açar.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms and its modal dialogs need the main thread to run in a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var pencere = new Form
            {
                Text = "DorteNo",
                BackColor = Color.FromArgb(15, 23, 42),
                ClientSize = new Size(600, 220),
                FormBorderStyle = FormBorderStyle.FixedSingle,
                MaximizeBox = false,
                StartPosition = FormStartPosition.CenterScreen
            };
            pencere.Controls.Add(Kart(pencere, "Eğitim Videoları", "Programın kullanımını anlatan eğitim videolarını izleyin.",
                Simgeler.Kep, Color.FromArgb(99, 102, 241), new Point(20, 20), () => new EgitimDialog()));
            pencere.Controls.Add(Kart(pencere, "Terazi Kontrol", "Terazinin bağlı olduğu portu bulun, gelen veriyi görün.",
                Simgeler.Tanilama, Color.FromArgb(34, 197, 94), new Point(310, 20), () => new ComPortTestDialog()));
            Application.Run(pencere);
        }

        /// <summary>
        /// The factory is a Func rather than a ready Form, so each click gets a new dialog; the
        /// using block disposes it once ShowDialog returns, and a later click never reuses a
        /// disposed form.
        /// </summary>
        private static ModernKart Kart(Form pencere, string baslik, string aciklama, char simge, Color vurgu, Point konum, Func<Form> dialogOlustur)
        {
            var kart = new ModernKart { Text = baslik, Aciklama = aciklama, Simge = simge, VurguRenk = vurgu, Location = konum, Size = new Size(270, 180) };
            kart.Click += delegate
            {
                using (Form dialog = dialogOlustur())
                    dialog.ShowDialog(pencere);
            };
            return kart;
        }
    }
}
