using System.Drawing;
using System.Windows.Forms;

namespace DorteNo.Dialogs
{
    public enum InfoDialogKind
    {
        /// <summary>Kırmızı vurgulu hata bildirimi.</summary>
        Error
    }

    /// <summary>
    /// Tek "Tamam" butonlu bilgi penceresi; ConfirmDialog'un görünümünü kullanır.
    /// </summary>
    public static class InfoDialog
    {
        public static void Show(IWin32Window sahip, string baslik, string mesaj, InfoDialogKind tur)
        {
            // Şimdilik tek tür var: Error, kırmızı vurgu.
            Color vurgu = Color.FromArgb(239, 68, 68);
            using (var dialog = new ConfirmDialog(baslik, mesaj, "Tamam", null, vurgu))
                dialog.ShowDialog(sahip);
        }
    }
}
