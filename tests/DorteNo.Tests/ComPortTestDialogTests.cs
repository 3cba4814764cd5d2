/*
 * UI tests for ComPortTestDialog, run against a scale process whose pseudo-terminal path is given
 * in TERAZI_PORT, on a host where libc and /proc are available. They drive the dialog's named
 * controls through Arayuz and read its log list box. They also check /proc/self/fd for whether
 * this process still holds the port open, so each test can prove the dialog releases the port on
 * stop, cancel and close.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DorteNo.Dialogs;
using Xunit;

namespace DorteNo.Tests
{
    /// <summary>
    /// Needs the stand-in scale (stubs/terazi/ile 12.5 ...), which names its port in TERAZI_PORT.
    /// </summary>
    public class ComPortTestDialogTests
    {
        /// <summary>
        /// The static initializer throws when the variable is missing, so every test in the class
        /// fails at type initialization rather than with a vague port error.
        /// </summary>
        private static readonly string Port = Environment.GetEnvironmentVariable("TERAZI_PORT")
            ?? throw new InvalidOperationException("Terazi yer tutucusu çalışmıyor: testleri stubs/terazi/ile ile başlatın.");

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string yol, byte[] tampon, int boyut);

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string hedef, string yol);

        /// <summary>
        /// readlink adds no terminating zero, so only the n bytes it reports are decoded. A
        /// negative result, meaning no link or no file, gives null.
        /// </summary>
        private static string Hedef(string yol)
        {
            byte[] tampon = new byte[512];
            int n = readlink(yol, tampon, tampon.Length);
            return n < 0 ? null : Encoding.UTF8.GetString(tampon, 0, n);
        }

        /// <summary>True while this process holds a descriptor on the scale's pty.</summary>
        private static bool PortAcik()
        {
            string pty = Hedef(Port);
            // Each entry in /proc/self/fd is a link to what that descriptor refers to, so a match
            // with the pty target means the port is open in this process.
            return Directory.GetFiles("/proc/self/fd").Any(f => Hedef(f) == pty);
        }

        private static string[] Satirlar(ComPortTestDialog d)
        {
            // "[HH:mm:ss] " is cut off each line.
            return Arayuz.Bul<ListBox>(d, "_dataListBox").Items.Cast<string>().Select(s => s.Substring(11)).ToArray();
        }

        [Fact]
        public void D1_PortlarListelenirYenileSecimiKorur()
        {
            Arayuz.Ac(() => new ComPortTestDialog(), async d =>
            {
                var portlar = Arayuz.Bul<ComboBox>(d, "_portComboBox");
                Assert.Contains(Port, portlar.Items.Cast<string>());
                // The combo must list exactly the system's port names, sorted.
                Assert.Equal(SerialPort.GetPortNames().OrderBy(p => p).ToArray(), portlar.Items.Cast<string>().ToArray());
                portlar.SelectedItem = Port;
                Arayuz.Bul<Button>(d, "_refreshButton").PerformClick();
                // Refresh rebuilds the list but must keep the chosen port selected.
                Assert.Equal(Port, portlar.SelectedItem);

                Arayuz.Bul<Button>(d, "_closeButton").PerformClick();
                await Arayuz.Bekle(() => !d.Visible);
            });
        }

        [Fact]
        public void D3_OtomatikTaramaVeriGelenPortuBulur()
        {
            Arayuz.Ac(() => new ComPortTestDialog(), async d =>
            {
                var tara = Arayuz.Bul<Button>(d, "_autoScanButton");
                var test = Arayuz.Bul<Button>(d, "_testButton");
                tara.PerformClick();
                Assert.Equal("Taramayı Durdur", tara.Text);
                Assert.False(test.Enabled);
                // The scan tries each port in turn, so this wait is given the longer limit of
                // 30000.
                await Arayuz.Bekle(() => tara.Text == "Tüm Portları Otomatik Tara", 30000);

                var satirlar = Satirlar(d);
                Assert.Contains(satirlar, s => s.StartsWith("✓ " + Port + ": VERİ GELDİ → 12.50 kg"));
                foreach (string diger in SerialPort.GetPortNames().Where(p => p != Port))
                    Assert.Contains(satirlar, s => s == diger + ": veri gelmedi." || s.StartsWith(diger + ": açılamadı ("));
                Assert.Equal("=== Tarama tamamlandı. Veri gelen portlar: " + Port + " ===", satirlar.Last());
                Assert.True(test.Enabled && Arayuz.Bul<ComboBox>(d, "_portComboBox").Enabled && Arayuz.Bul<Button>(d, "_refreshButton").Enabled);

                // A second click while scanning cancels.
                tara.PerformClick();
                tara.PerformClick();
                await Arayuz.Bekle(() => tara.Text == "Tüm Portları Otomatik Tara");
                Assert.Contains("--- Tarama kullanıcı tarafından durduruldu ---", Satirlar(d));
                // Cancelling in the middle of a scan must still close whichever port was open at
                // that moment.
                Assert.False(PortAcik());
            });
        }

        [Fact]
        public void D2_D4_ElleTestAcarDurdurBirakirEscKapatir()
        {
            // A port that cannot be opened: a free /dev/ttyUSB name linked to /dev/null, which is no terminal.
            string bozuk = Enumerable.Range(0, 100).Select(i => "/dev/ttyUSB" + i).First(p => Hedef(p) == null && !File.Exists(p));
            // symlink returns 0 on success; the finally block removes the link even when the
            // dialog checks fail.
            Assert.Equal(0, symlink("/dev/null", bozuk));
            try
            {
                Arayuz.Ac(() => new ComPortTestDialog(), async d =>
                {
                    var portlar = Arayuz.Bul<ComboBox>(d, "_portComboBox");
                    var baud = Arayuz.Bul<ComboBox>(d, "_baudComboBox");
                    var yenile = Arayuz.Bul<Button>(d, "_refreshButton");
                    var test = Arayuz.Bul<Button>(d, "_testButton");
                    var dur = Arayuz.Bul<Button>(d, "_stopButton");
                    var durum = Arayuz.Bul<Label>(d, "_statusLabel");

                    portlar.SelectedItem = Port;
                    test.PerformClick();
                    Assert.Equal(Port + " açıldı (9600 baud). Veri bekleniyor...", durum.Text);
                    // While a test runs, every port setting and the Test button are disabled, and
                    // only Stop can be used.
                    Assert.False(portlar.Enabled || baud.Enabled || yenile.Enabled || test.Enabled);
                    Assert.True(dur.Enabled);
                    Assert.True(PortAcik());

                    dur.PerformClick();
                    Assert.Equal("Durduruldu.", durum.Text);
                    Assert.True(portlar.Enabled && baud.Enabled && yenile.Enabled && test.Enabled);
                    Assert.False(PortAcik());

                    // A port that fails to open must leave all controls enabled, as if no test had
                    // started.
                    portlar.SelectedItem = bozuk;
                    test.PerformClick();
                    Assert.StartsWith("Port açılamadı: ", durum.Text);
                    Assert.True(portlar.Enabled && baud.Enabled && yenile.Enabled && test.Enabled);

                    portlar.SelectedItem = Port;
                    test.PerformClick();
                    Assert.True(PortAcik());
                    // Esc sent to a child control must close the dialog and release the open port.
                    Arayuz.Tus(portlar, Keys.Escape);
                    await Arayuz.Bekle(() => !d.Visible);
                    Assert.False(PortAcik());
                });
            }
            finally
            {
                File.Delete(bozuk);
            }
        }
    }
}
