/*
 * UI tests for EgitimDialog that find its controls by field name through Arayuz, click video rows
 * in its DarkScrollPanel and watch the WebView2 player. They cover the list for each version
 * button, loading a chosen video into the player page written under the temp folder, and full
 * screen entered from the page and left with Esc. They also cover the two failure paths: a missing
 * WebView2 runtime, which brings up a download prompt, and any other start-up error, which is
 * reported in a ConfirmDialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorteNo.Controls;
using DorteNo.Dialogs;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

namespace DorteNo.Tests
{
    public class EgitimDialogTests
    {
        /// <summary>
        /// Each row is a Button whose text is the title behind a fixed "   ▶  " prefix. Single
        /// throws when a title is missing or appears twice, which also fails the test.
        /// </summary>
        private static Button Satir(EgitimDialog d, string baslik)
        {
            return Arayuz.Bul<DarkScrollPanel>(d, "_videoPanel").Icerik.Controls.OfType<Button>()
                .Single(b => b.Text == "   ▶  " + baslik);
        }

        [Fact]
        public void E1_SurumunVideolariListelenir()
        {
            Arayuz.Ac(() => new EgitimDialog(), d =>
            {
                var liste = Arayuz.Bul<DarkScrollPanel>(d, "_videoPanel").Icerik;
                var diger = Arayuz.Bul<Button>(d, "_digerButton");
                // The list opens with the default version's videos; the other version button
                // replaces them with a different set.
                Assert.Equal(13, liste.Controls.Count);
                Assert.NotNull(Satir(d, "Satış İşlemleri"));

                diger.PerformClick();
                Assert.Equal(17, liste.Controls.Count);
                Assert.NotNull(Satir(d, "İstatistikler"));
                // The chosen version button takes the accent color, while the other one goes back
                // to the idle color.
                Assert.Equal(Color.FromArgb(99, 102, 241), diger.BackColor);
                Assert.Equal(Color.FromArgb(30, 41, 59), Arayuz.Bul<Button>(d, "_zirai9Button").BackColor);
            });
        }

        [Fact]
        public void E2_SecilenVideoOynaticidaAcilir()
        {
            Arayuz.Ac(() => new EgitimDialog(), async d =>
            {
                var oynatici = Arayuz.Bul<WebView2>(d, "_videoPlayer");
                Satir(d, "Genel Eğitim Videosu").PerformClick();
                // CoreWebView2 is null until the player initializes, so the wait uses ?. and
                // compares the result with true.
                await Arayuz.Bekle(() => oynatici.CoreWebView2?.Source.Contains("?v=") == true);
                Assert.Equal("https://dorteno.example/oynatici.html?v=AA09DdWznqQ", oynatici.CoreWebView2.Source);
                // The player page is written to a fixed file under the temp folder, and the video
                // is chosen by the ?v= query on the page address.
                Assert.Equal(Path.Combine(Path.GetTempPath(), "DorteNo_Egitim", "oynatici.html"), oynatici.CoreWebView2.YerelDosya);
                Assert.True(File.Exists(oynatici.CoreWebView2.YerelDosya));
                Assert.Equal("Genel Eğitim Videosu", Arayuz.Bul<Label>(d, "_nowPlayingTitleLabel").Text);
                Assert.True(Arayuz.Bul<Label>(d, "_nowPlayingBadge").Visible);
                Assert.True(oynatici.Visible);

                Arayuz.Bul<Button>(d, "_digerButton").PerformClick();
                Satir(d, "Sipariş Ekranı").PerformClick();
                await Arayuz.Bekle(() => oynatici.CoreWebView2.Source.EndsWith("?v=mG1BrKX59FE"));
                Assert.Equal("Sipariş Ekranı", Arayuz.Bul<Label>(d, "_nowPlayingTitleLabel").Text);
            });
        }

        [Fact]
        public void E3_TamEkranPencereyiKaplarEscIleCikilir()
        {
            Arayuz.Ac(() => new EgitimDialog(), async d =>
            {
                var oynatici = Arayuz.Bul<WebView2>(d, "_videoPlayer");
                var baslik = Arayuz.Bul<Panel>(d, "_headerPanel");
                var kenar = Arayuz.Bul<Panel>(d, "_sidebarPanel");
                Satir(d, "Stoklar").PerformClick();
                await Arayuz.Bekle(() => oynatici.CoreWebView2?.YerelDosya != null);
                // The bounds before full screen are kept to prove that Esc restores them exactly.
                Rectangle onceki = d.Bounds;

                // The player page's F key asks for full screen.
                Arayuz.Tus(oynatici, Keys.F);
                Assert.True(oynatici.CoreWebView2.ContainsFullScreenElement);
                // Full screen makes the form cover its whole screen and hides the header and the
                // sidebar.
                Assert.Equal(Screen.FromControl(d).Bounds, d.Bounds);
                Assert.False(baslik.Visible);
                Assert.False(kenar.Visible);

                // The first Esc only leaves full screen; the form stays open.
                Arayuz.Tus(oynatici, Keys.Escape);
                Assert.False(oynatici.CoreWebView2.ContainsFullScreenElement);
                Assert.Equal(onceki, d.Bounds);
                Assert.True(baslik.Visible);
                Assert.True(kenar.Visible);
                Assert.True(d.Visible);

                // A second Esc, with no full-screen element left, closes the dialog.
                Arayuz.Tus(oynatici, Keys.Escape);
                await Arayuz.Bekle(() => !d.Visible);
            });
        }

        [Fact]
        public void E4_CalismaOrtamiYoksaIndirmeSorulur()
        {
            // Pointing the runtime folder at a missing path makes player start-up fail as if
            // WebView2 were not installed; the finally block clears it again for later tests.
            Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", "/yok/webview2");
            try
            {
                Arayuz.Ac(() => new EgitimDialog(), async d =>
                {
                    // Posted, because the prompt is modal and the click returns only once it closes.
                    d.BeginInvoke((Action)Satir(d, "Raporlar").PerformClick);
                    ConfirmDialog onay = null;
                    await Arayuz.Bekle(() => (onay = Application.OpenForms.OfType<ConfirmDialog>().FirstOrDefault()) != null);
                    Assert.Equal("Video Oynatıcı Eksik", onay.Text);
                    // Declining the download must leave the player uninitialized and the dialog
                    // open.
                    onay.Controls.OfType<ModernButon>().Single(b => b.Text == "Vazgeç").PerformClick();
                    await Arayuz.Bekle(() => onay.IsDisposed);
                    Assert.Null(Arayuz.Bul<WebView2>(d, "_videoPlayer").CoreWebView2);
                    Assert.True(d.Visible);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", null);
            }
        }

        [Fact]
        public void E4_DigerHatalarBildirilir()
        {
            // The player page cannot be written: a file stands where its folder goes.
            string klasor = Path.Combine(Path.GetTempPath(), "DorteNo_Egitim");
            // Any existing folder is first deleted with its contents so the file can take its
            // name.
            if (Directory.Exists(klasor)) Directory.Delete(klasor, true);
            File.WriteAllText(klasor, "");
            try
            {
                Arayuz.Ac(() => new EgitimDialog(), async d =>
                {
                    d.BeginInvoke((Action)Satir(d, "Stoklar").PerformClick);
                    ConfirmDialog hata = null;
                    await Arayuz.Bekle(() => (hata = Application.OpenForms.OfType<ConfirmDialog>().FirstOrDefault()) != null);
                    // The error dialog has a single message label whose text starts with the
                    // failure prefix, and a single Tamam button.
                    Assert.StartsWith("Video oynatıcı başlatılamadı:", hata.Controls.OfType<Label>().Single().Text);
                    hata.Controls.OfType<ModernButon>().Single(b => b.Text == "Tamam").PerformClick();
                    await Arayuz.Bekle(() => hata.IsDisposed);
                });
            }
            finally
            {
                File.Delete(klasor);
            }
        }
    }
}
