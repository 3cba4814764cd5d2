using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

// The WinForms tests share one Xvfb display, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DorteNo.Tests
{
    /// <summary>
    /// Every control is made on one STA thread: Mono's WinForms posts all awaits' continuations to
    /// the thread that made the first control.
    /// </summary>
    internal static class Arayuz
    {
        private static readonly BlockingCollection<Action> Isler = new BlockingCollection<Action>();

        static Arayuz()
        {
            var is_ = new Thread(() => { foreach (Action a in Isler.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            is_.SetApartmentState(ApartmentState.STA);
            is_.Start();
        }

        /// <summary>Runs the action on the UI thread and rethrows what it throws.</summary>
        public static void Calistir(Action eylem)
        {
            Exception hata = null;
            var bitti = new ManualResetEventSlim();
            Isler.Add(() =>
            {
                try { eylem(); }
                catch (Exception ex) { hata = ex; }
                finally { bitti.Set(); }
            });
            if (!bitti.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("Arayüz işi bitmedi.");
            if (hata != null) ExceptionDispatchInfo.Capture(hata).Throw();
        }

        /// <summary>
        /// Opens the form as a user does (ShowDialog); the scenario runs once it is shown, and the
        /// form is closed after it.
        /// </summary>
        public static void Ac<T>(Func<T> olustur, Func<T, Task> senaryo) where T : Form
        {
            Calistir(() =>
            {
                Exception hata = null;
                using (T form = olustur())
                {
                    form.Shown += async delegate
                    {
                        try { await senaryo(form); }
                        catch (Exception ex) { hata = ex; }
                        if (form.Visible) form.Close();
                    };
                    form.ShowDialog();
                }
                if (hata != null) ExceptionDispatchInfo.Capture(hata).Throw();
            });
        }

        public static void Ac<T>(Func<T> olustur, Action<T> senaryo) where T : Form
        {
            Ac(olustur, form => { senaryo(form); return Task.CompletedTask; });
        }

        public static async Task Bekle(Func<bool> kosul, int ms = 10000)
        {
            var sure = Stopwatch.StartNew();
            while (!kosul())
            {
                if (sure.ElapsedMilliseconds > ms) throw new TimeoutException("Beklenen durum oluşmadı.");
                await Task.Delay(50);
            }
        }

        public static T Bul<T>(Control kok, string ad) where T : Control
        {
            return (T)kok.Controls.Find(ad, true)[0];
        }

        /// <summary>
        /// Delivers a window message as the system does, through the control's window procedure:
        /// a key press (WM_KEYDOWN) reaches the form's KeyPreview first.
        /// </summary>
        public static void Gonder(Control kontrol, int mesaj, int wParam, int lParam)
        {
            Message m = Message.Create(kontrol.Handle, mesaj, (IntPtr)wParam, (IntPtr)lParam);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(kontrol, new object[] { m });
        }

        public static void Tus(Control kontrol, Keys tus)
        {
            Gonder(kontrol, 0x0100, (int)tus, 0);
        }
    }
}
