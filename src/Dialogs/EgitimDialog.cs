/*
 * Shows a borderless dialog that lists training videos in two categories and plays the chosen one
 * inside an embedded WebView2. Choosing a category rebuilds the sidebar with one button per video,
 * and each button carries its title and URL in Tag. Clicking a row highlights it and passes the
 * URL to PlayVideoInApp. That method extracts the YouTube video id, initializes WebView2 through
 * one shared task, writes the HTML player page to a temp folder once, and navigates to it on a
 * virtual host with the id in the query string. The page runs the YouTube IFrame player with its
 * own control bar. When the page enters or leaves fullscreen, WebView2 reports it back, and the
 * form then resizes to the screen and hides or restores its panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DorteNo.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace DorteNo.Dialogs
{
    public class EgitimDialog : Form
    {
        /// <summary>
        /// The playlist row currently drawn in the active colours. It is reset to null whenever the
        /// list is rebuilt, because the rows it could point to are disposed.
        /// </summary>
        private Button _activeVideoRow;
        /// <summary>
        /// Set by Load or by the first play once the shared initialization task completes. It stays
        /// false when that task throws.
        /// </summary>
        private bool _isWebViewReady;
        private Task _webViewHazirlama; // Arka arkaya çağrılan PlayVideoInApp'ların tek hazırlamayı beklemesi için

        // Tam ekran (YouTube'un F tuşu / oynatıcı butonundan gelen API çağrıları)
        private bool _tamEkranda;
        /// <summary>
        /// Form bounds captured just before entering fullscreen, so leaving fullscreen can put the
        /// window back where it was.
        /// </summary>
        private Rectangle _oncekiKonum;
        /// <summary>
        /// The player container's padding from before fullscreen. Fullscreen sets it to zero so the
        /// video reaches the screen edges.
        /// </summary>
        private Padding _oncekiOynaticiBoslugu;

        /// <summary>
        /// Base background for playlist rows. It is also the inactive colour of the two category
        /// buttons.
        /// </summary>
        private static readonly Color RowColor = Color.FromArgb(30, 41, 59);
        private static readonly Color RowHoverColor = Color.FromArgb(51, 65, 85);
        /// <summary>
        /// Highlight colour shared by the active playlist row and the selected category button.
        /// </summary>
        private static readonly Color RowActiveColor = Color.FromArgb(99, 102, 241);
        private static readonly Color RowBorderColor = Color.FromArgb(51, 65, 85);

        // Oynatıcı sayfası yerel dosya olarak değil, bu sanal alan adı üzerinden açılır.
        private const string OynaticiHost = "dorteno.example";

        /// <summary>
        /// Becomes true after the player page has been written and the virtual host mapped, so both
        /// happen only once per dialog instance.
        /// </summary>
        private bool _oynaticiHazir;

        /// <summary>
        /// Self-contained player page. It loads the YouTube IFrame API script, creates a player
        /// with YouTube's own controls and keyboard disabled, and reads the video id from the
        /// page's ?v= parameter. It draws its own bar: the range input runs 0–1000 and is scaled by
        /// the duration, so 500 on a 600 s video seeks to 300 s. A 250 ms timer moves the bar
        /// unless the user is dragging it. A 1 s timer clears any caption track that gets loaded.
        /// Space or K toggles play, F fullscreen, M mute, and the arrow keys seek ±5 s. sureYaz
        /// turns 3725 s into "1:02:05" and 65 s into "1:05".
        /// </summary>
        private const string OynaticiHtml = @"<!DOCTYPE html>
<html>
<head>
<meta charset='utf-8' />
<meta name='viewport' content='width=device-width, initial-scale=1.0' />
<meta name='referrer' content='strict-origin-when-cross-origin' />
<style>
  * { margin: 0; padding: 0; box-sizing: border-box; }
  html, body { width: 100%; height: 100%; overflow: hidden; background: #0B0F19;
               font-family: 'Segoe UI', sans-serif; user-select: none; }
  #kap { position: relative; width: 100%; height: 100%; background: #000; }
  #kap.gizli, #kap.gizli * { cursor: none; }
  #oynatici, #oynatici iframe { position: absolute; inset: 0; width: 100%; height: 100%; border: 0; }
  #ortu { position: absolute; inset: 0; cursor: pointer; }
  #bar { position: absolute; left: 0; right: 0; bottom: 0; padding: 26px 14px 10px;
         background: linear-gradient(transparent, rgba(11,15,25,.92));
         display: flex; align-items: center; gap: 10px;
         transition: opacity .25s; opacity: 1; }
  #kap.gizli #bar { opacity: 0; pointer-events: none; }
  button { background: none; border: 0; width: 34px; height: 34px; border-radius: 6px;
           display: flex; align-items: center; justify-content: center; cursor: pointer; flex: none; }
  button:hover { background: rgba(99,102,241,.35); }
  button svg { width: 22px; height: 22px; fill: #fff; }
  #ilerleme { flex: 1; height: 4px; accent-color: #6366F1; cursor: pointer; }
  #sure { color: #CBD5E1; font-size: 12px; min-width: 92px; text-align: center; flex: none; }
</style>
</head>
<body>
<div id='kap'>
  <div id='oynatici'></div>
  <div id='ortu'></div>
  <div id='bar'>
    <button id='oynat' title='Oynat / Durdur (Boşluk)'><svg viewBox='0 0 24 24'><path id='oynatIkon' d='M8 5v14l11-7z'/></svg></button>
    <input id='ilerleme' type='range' min='0' max='1000' value='0' step='1' />
    <span id='sure'>0:00 / 0:00</span>
    <button id='ses' title='Sesi kapat / aç (M)'><svg viewBox='0 0 24 24'><path id='sesIkon' d=''/></svg></button>
    <button id='tam' title='Tam ekran (F)'><svg viewBox='0 0 24 24'><path id='tamIkon' d=''/></svg></button>
  </div>
</div>
<script>
  var IKON = {
    oynat: 'M8 5v14l11-7z',
    durdur: 'M6 19h4V5H6v14zm8-14v14h4V5h-4z',
    ses: 'M3 9v6h4l5 5V4L7 9H3zm13.5 3c0-1.77-1.02-3.29-2.5-4.03v8.05c1.48-.73 2.5-2.25 2.5-4.02zM14 3.23v2.06c2.89.86 5 3.54 5 6.71s-2.11 5.85-5 6.71v2.06c4.01-.91 7-4.49 7-8.77s-2.99-7.86-7-8.77z',
    sessiz: 'M16.5 12c0-1.77-1.02-3.29-2.5-4.03v2.21l2.45 2.45c.03-.2.05-.41.05-.63zm2.5 0c0 .94-.2 1.82-.54 2.64l1.51 1.51C20.63 14.91 21 13.5 21 12c0-4.28-2.99-7.86-7-8.77v2.06c2.89.86 5 3.54 5 6.71zM4.27 3L3 4.27 7.73 9H3v6h4l5 5v-6.73l4.25 4.25c-.67.52-1.42.93-2.25 1.18v2.06c1.38-.31 2.63-.95 3.69-1.81L19.73 21 21 19.73l-9-9L4.27 3zM12 4L9.91 6.09 12 8.18V4z',
    tam: 'M7 14H5v5h5v-2H7v-3zm-2-4h2V7h3V5H5v5zm12 7h-3v2h5v-5h-2v3zM14 5v2h3v3h2V5h-5z',
    tamCik: 'M5 16h3v3h2v-5H5v2zm3-8H5v2h5V5H8v3zm6 11h2v-3h3v-2h-5v5zm2-11V5h-2v5h5V8h-3z'
  };
  var $ = function (id) { return document.getElementById(id); };
  var kap = $('kap'), oyuncu = null, surukleniyor = false, gizleZamani = null;

  function sureYaz(sn) {
    sn = Math.max(0, Math.floor(sn || 0));
    var s = Math.floor(sn / 3600), d = Math.floor(sn % 3600 / 60), k = sn % 60;
    return (s ? s + ':' + (d < 10 ? '0' : '') : '') + d + ':' + (k < 10 ? '0' : '') + k;
  }

  function oynuyorMu() { return oyuncu && oyuncu.getPlayerState && oyuncu.getPlayerState() === 1; }

  function ikonlariGuncelle() {
    $('oynatIkon').setAttribute('d', oynuyorMu() ? IKON.durdur : IKON.oynat);
    $('sesIkon').setAttribute('d', oyuncu && oyuncu.isMuted && oyuncu.isMuted() ? IKON.sessiz : IKON.ses);
    $('tamIkon').setAttribute('d', document.fullscreenElement ? IKON.tamCik : IKON.tam);
  }

  // Kontrol çubuğu fare hareket edince görünür, 2,5 sn hareketsiz kalınca kaybolur.
  function cubuguGoster() {
    kap.classList.remove('gizli');
    clearTimeout(gizleZamani);
    gizleZamani = setTimeout(function () { if (!surukleniyor) kap.classList.add('gizli'); }, 2500);
  }

  function oynatDurdur() {
    if (!oyuncu) return;
    if (oynuyorMu()) oyuncu.pauseVideo(); else oyuncu.playVideo();
  }

  function tamEkran() {
    if (document.fullscreenElement) document.exitFullscreen();
    else kap.requestFullscreen();
  }

  function sesAcKapat() {
    if (!oyuncu) return;
    if (oyuncu.isMuted()) oyuncu.unMute(); else oyuncu.mute();
    setTimeout(ikonlariGuncelle, 50);
  }

  // YouTube otomatik (Türkçe) altyazıyı videonun ortasında da yükleyebiliyor;
  // bu yüzden yüklendiği an kapatılıyor (bkz. aşağıdaki 1 sn'lik kontrol).
  function altyaziKapat() {
    try {
      var iz = oyuncu.getOption && oyuncu.getOption('captions', 'track');
      if (iz && iz.languageCode) oyuncu.setOption('captions', 'track', {});
      oyuncu.unloadModule('captions');
      oyuncu.unloadModule('cc');
    } catch (e) { }
  }
  setInterval(function () {
    if (!oyuncu || !oyuncu.getOption) return;
    var iz = oyuncu.getOption('captions', 'track');
    if (iz && iz.languageCode) altyaziKapat();
  }, 1000);

  $('ortu').addEventListener('click', function () { oynatDurdur(); cubuguGoster(); });
  $('ortu').addEventListener('dblclick', tamEkran);
  $('oynat').addEventListener('click', oynatDurdur);
  $('ses').addEventListener('click', sesAcKapat);
  $('tam').addEventListener('click', tamEkran);
  kap.addEventListener('mousemove', cubuguGoster);
  document.addEventListener('fullscreenchange', ikonlariGuncelle);

  var ilerleme = $('ilerleme');
  ilerleme.addEventListener('input', function () {
    surukleniyor = true;
    if (oyuncu) $('sure').textContent = sureYaz(ilerleme.value / 1000 * oyuncu.getDuration()) + ' / ' + sureYaz(oyuncu.getDuration());
  });
  ilerleme.addEventListener('change', function () {
    surukleniyor = false;
    if (oyuncu) oyuncu.seekTo(ilerleme.value / 1000 * oyuncu.getDuration(), true);
    cubuguGoster();
  });

  document.addEventListener('keydown', function (e) {
    if (!oyuncu) return;
    var k = e.key.toLowerCase();
    if (k === ' ' || k === 'k') oynatDurdur();
    else if (k === 'f') tamEkran();
    else if (k === 'm') sesAcKapat();
    else if (k === 'arrowright') oyuncu.seekTo(oyuncu.getCurrentTime() + 5, true);
    else if (k === 'arrowleft') oyuncu.seekTo(Math.max(0, oyuncu.getCurrentTime() - 5), true);
    else return;
    e.preventDefault();
    cubuguGoster();
  });

  setInterval(function () {
    if (!oyuncu || !oyuncu.getDuration || surukleniyor) return;
    var sure = oyuncu.getDuration() || 0, simdi = oyuncu.getCurrentTime() || 0;
    ilerleme.value = sure ? Math.round(simdi / sure * 1000) : 0;
    $('sure').textContent = sureYaz(simdi) + ' / ' + sureYaz(sure);
  }, 250);

  window.onYouTubeIframeAPIReady = function () {
    oyuncu = new YT.Player('oynatici', {
      videoId: new URLSearchParams(location.search).get('v') || '',
      host: 'https://www.youtube.com',
      playerVars: {
        autoplay: 1, controls: 0, disablekb: 1, fs: 0, rel: 0, playsinline: 1,
        modestbranding: 1, iv_load_policy: 3, origin: location.origin
      },
      events: {
        onReady: function () { altyaziKapat(); oyuncu.playVideo(); ikonlariGuncelle(); cubuguGoster(); },
        onApiChange: altyaziKapat,
        onStateChange: function () { ikonlariGuncelle(); cubuguGoster(); }
      }
    });
  };

  ikonlariGuncelle();
  var api = document.createElement('script');
  api.src = 'https://www.youtube.com/iframe_api';
  document.head.appendChild(api);
</script>
</body>
</html>";

        private IContainer components;
        private Panel _headerPanel;
        private Label _headerTitleLabel;
        private Label _headerSubtitleLabel;
        private Button _closeHeaderButton;
        private Panel _sidebarPanel;
        private Panel _infoPanel;
        private Panel _infoAccentBar;
        private Label _infoLabel;
        private Button _zirai9Button;
        private Button _digerButton;
        private Label _videoSectionLabel;
        /// <summary>
        /// Video rows are added to its Icerik child, and its content height is set manually after
        /// each rebuild.
        /// </summary>
        private DarkScrollPanel _videoPanel;
        private Panel _playerContainer;
        private Panel _playerHeaderPanel;
        private Label _nowPlayingTitleLabel;
        private Label _nowPlayingBadge;
        private Panel _playerPlaceholderPanel;
        private Label _playerPlaceholderIcon;
        private Label _playerPlaceholderText;
        /// <summary>
        /// Stays hidden until the first video is chosen. CoreWebView2 is null until initialization
        /// finishes.
        /// </summary>
        private WebView2 _videoPlayer;

        /// <summary>
        /// The first category is listed during construction. WebView2 itself is initialized later,
        /// in Load.
        /// </summary>
        public EgitimDialog()
        {
            InitializeComponent();
            SimgeleriEkle();
            PopulateVideos(Zirai9Ticari5Videos(), _zirai9Button);
        }

        /// <summary>
        /// Adds icons from Simgeler to the header title and the two category buttons. When
        /// Simgeler.Kullanilabilir is false, it also hides the placeholder's glyph label.
        /// </summary>
        private void SimgeleriEkle()
        {
            Simgeler.BaslikSimgesiEkle(_headerTitleLabel, Simgeler.Kep, Color.FromArgb(129, 140, 248), 16f);

            KategoriSimgesi(_zirai9Button, Simgeler.Kitaplik);
            KategoriSimgesi(_digerButton, Simgeler.Klasor);

            // The placeholder icon is a single glyph drawn in an icon font. It is hidden when
            // Simgeler reports icons as unusable.
            if (!Simgeler.Kullanilabilir)
            {
                _playerPlaceholderIcon.Visible = false;
            }
        }

        /// <summary>
        /// Puts a small white icon to the left of a centred caption. If Simgeler.Resim returns
        /// null, the button keeps its text-only look.
        /// </summary>
        private static void KategoriSimgesi(Button buton, char simge)
        {
            var img = Simgeler.Resim(simge, 11f, Color.White);
            if (img == null) return;
            buton.Image = img;
            buton.ImageAlign = ContentAlignment.MiddleCenter;
            buton.TextAlign = ContentAlignment.MiddleCenter;
            buton.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        // Tek seferlik async hazırlama; sonraki çağrılar aynı Task'ı bekler.
        private Task WebViewHazirlaAsync()
        {
            // The task is stored the first time and never replaced, even if it faults. Every later
            // caller awaits that same result instead of creating a second environment.
            if (_webViewHazirlama == null)
                _webViewHazirlama = WebViewBaslatAsync();
            return _webViewHazirlama;
        }

        /// <summary>
        /// Creates a WebView2 environment with the autoplay-policy switch, so the page's playVideo
        /// call can start sound without a click inside the page.
        /// </summary>
        private async Task WebViewBaslatAsync()
        {
            var options = new CoreWebView2EnvironmentOptions(
                "--autoplay-policy=no-user-gesture-required");
            var env = await CoreWebView2Environment.CreateAsync(null, null, options);
            await _videoPlayer.EnsureCoreWebView2Async(env);

            // This runs once, because the initialization task is shared. The page's fullscreen
            // requests therefore reach TamEkranAyarla through a single handler.
            _videoPlayer.CoreWebView2.ContainsFullScreenElementChanged += (s, e) =>
            {
                TamEkranAyarla(_videoPlayer.CoreWebView2.ContainsFullScreenElement);
            };
        }

        // Oynatıcı tam ekrana geçince pencere ekran boyutuna alınır, üst ve yan paneller gizlenir
        // ve oynatıcının kenar boşluğu kaldırılır; çıkışta eski konum ve boşluk geri yüklenir.
        private void TamEkranAyarla(bool tamEkran)
        {
            // The early return makes repeated notifications for the same state harmless. It also
            // skips layout work once the form is disposed.
            if (tamEkran == _tamEkranda || IsDisposed)
                return;

            _tamEkranda = tamEkran;
            SuspendLayout();

            if (tamEkran)
            {
                // The current bounds and padding must be saved before Bounds is overwritten below,
                // or leaving fullscreen would restore the screen-sized values.
                _oncekiKonum = Bounds;
                _oncekiOynaticiBoslugu = _playerContainer.Padding;
                _headerPanel.Visible = false;
                _sidebarPanel.Visible = false;
                _playerHeaderPanel.Visible = false;
                _playerContainer.Padding = Padding.Empty;
                // Uses the bounds of the monitor that holds the form, so on a multi-monitor setup
                // fullscreen stays on that screen.
                Bounds = Screen.FromControl(this).Bounds;
            }
            else
            {
                _headerPanel.Visible = true;
                _sidebarPanel.Visible = true;
                _playerHeaderPanel.Visible = true;
                _playerContainer.Padding = _oncekiOynaticiBoslugu;
                Bounds = _oncekiKonum;
            }

            // The visibility, padding and bounds changes are applied in one layout pass rather
            // than one pass per change.
            ResumeLayout(true);
            // Moves keyboard focus back to the WebView2, so key presses go to the page's shortcuts
            // after the layout change.
            _videoPlayer.Focus();
        }

        /// <summary>
        /// Starts initialization early so the first click plays sooner. Failure here is silent.
        /// PlayVideoInApp awaits the same task again, and that is where errors are shown to the
        /// user.
        /// </summary>
        private async void EgitimDialog_Load(object sender, EventArgs e)
        {
            try
            {
                await WebViewHazirlaAsync();
                _isWebViewReady = true;
            }
            catch (Exception)
            {
                _isWebViewReady = false;
            }
        }

        private void Zirai9Button_Click(object sender, EventArgs e)
        {
            PopulateVideos(Zirai9Ticari5Videos(), _zirai9Button);
        }

        private void DigerButton_Click(object sender, EventArgs e)
        {
            PopulateVideos(DigerVersiyonlarVideos(), _digerButton);
        }

        /// <summary>
        /// Rebuilds the playlist. Each child is disposed in reverse order, because disposing a
        /// control removes it from Controls, and going backwards keeps the remaining indices valid.
        /// Rows are 42 px tall and placed every 48 px from y = 4. For 13 videos the final y is 4 +
        /// 13 × 48 = 628, which becomes the scroll content height.
        /// </summary>
        private void PopulateVideos(List<KeyValuePair<string, string>> videos, Button activeButton)
        {
            var panel = _videoPanel.Icerik;
            panel.SuspendLayout();
            for (int i = panel.Controls.Count - 1; i >= 0; i--) panel.Controls[i].Dispose();
            panel.Controls.Clear();
            _activeVideoRow = null;

            // Rows are 12 px narrower than the inner panel: a 4 px left offset plus the remaining
            // margin.
            int rowWidth = panel.Width - 12;
            int y = 4;
            foreach (var video in videos)
            {
                var row = new Button();
                row.Text = "   ▶  " + video.Key;
                row.Tag = video;
                row.Size = new Size(rowWidth, 42);
                row.Location = new Point(4, y);
                row.FlatStyle = FlatStyle.Flat;
                row.BackColor = RowColor;
                row.ForeColor = Color.FromArgb(226, 232, 240);
                row.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
                row.TextAlign = ContentAlignment.MiddleLeft;
                row.Padding = new Padding(8, 0, 0, 0);
                row.FlatAppearance.BorderSize = 1;
                row.FlatAppearance.BorderColor = RowBorderColor;
                row.FlatAppearance.MouseOverBackColor = RowHoverColor;
                row.Cursor = Cursors.Hand;
                row.Click += VideoRow_Click;
                panel.Controls.Add(row);
                y += 48;
            }
            panel.ResumeLayout(true);
            _videoPanel.IcerikYuksekligi = y;
            // Each rebuild scrolls back to the top, so a new category never opens partway down.
            _videoPanel.EnUsteKaydir();
            HighlightActiveCategoryButton(activeButton);
        }

        /// <summary>
        /// Compares by reference, so passing any other control leaves both category buttons in the
        /// inactive colour.
        /// </summary>
        private void HighlightActiveCategoryButton(Button activeButton)
        {
            _zirai9Button.BackColor = ReferenceEquals(activeButton, _zirai9Button) ? RowActiveColor : RowColor;
            _digerButton.BackColor = ReferenceEquals(activeButton, _digerButton) ? RowActiveColor : RowColor;
        }

        /// <summary>
        /// Rows carry their title/URL pair in Tag. Any other sender or tag is ignored. Clicking the
        /// row that is already active skips the colour reset and simply plays it again.
        /// </summary>
        private void VideoRow_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null) return;

            if (button.Tag is KeyValuePair<string, string> video)
            {
                string title = video.Key;
                string url = video.Value;

                if (_activeVideoRow != null && !ReferenceEquals(_activeVideoRow, button))
                {
                    _activeVideoRow.BackColor = RowColor;
                    _activeVideoRow.ForeColor = Color.FromArgb(226, 232, 240);
                }
                _activeVideoRow = button;
                _activeVideoRow.BackColor = RowActiveColor;
                _activeVideoRow.ForeColor = Color.White;

                PlayVideoInApp(title, url);
            }
        }

        /// <summary>
        /// The header and visibility are updated before any await, so the title and the player area
        /// change immediately even if initialization then fails. async void means exceptions must
        /// be caught here, which is why both catch blocks exist.
        /// </summary>
        private async void PlayVideoInApp(string title, string rawUrl)
        {
            string videoId = ExtractYouTubeVideoId(rawUrl);

            _nowPlayingTitleLabel.Text = title;
            _nowPlayingBadge.Visible = true;
            _playerPlaceholderPanel.Visible = false;
            _videoPlayer.Visible = true;
            // The WebView2 and the placeholder are both docked Fill in the same container.
            // BringToFront makes sure the player is the one on top.
            _videoPlayer.BringToFront();

            try
            {
                // This path covers a click that arrives before Load's initialization has
                // completed. It awaits the shared task rather than starting a new one.
                if (!_isWebViewReady)
                {
                    await WebViewHazirlaAsync();
                    _isWebViewReady = true;
                }

                // The page file and host mapping must exist before Navigate, otherwise the virtual
                // host has nothing to serve.
                OynaticiSayfasiniHazirla();
                // The id is escaped so characters such as & or ? cannot break the query string the
                // page reads with URLSearchParams.
                _videoPlayer.CoreWebView2.Navigate("https://" + OynaticiHost + "/oynatici.html?v=" + Uri.EscapeDataString(videoId));
            }
            catch (WebView2RuntimeNotFoundException)
            {
                // Raised when no WebView2 runtime is installed. The user can choose to open the
                // runtime download in the default browser, and a failure to launch the browser is
                // ignored.
                if (ConfirmDialog.Sor(this, "Video Oynatıcı Eksik",
                        "Eğitim videolarını oynatmak için Microsoft Edge WebView2 bileşeni gerekiyor ve bu bilgisayarda kurulu değil.\n\nKurulum dosyası Microsoft'un sitesinden indirilsin mi? Kurulumdan sonra bu pencereyi yeniden açın.",
                        "İndir", "Vazgeç", Color.FromArgb(99, 102, 241)))
                {
                    try { System.Diagnostics.Process.Start("https://go.microsoft.com/fwlink/p/?LinkId=2124703"); }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Any other startup or navigation failure is shown with the exception's message.
                InfoDialog.Show(this, "Gürcom Eğitim", "Video oynatıcı başlatılamadı:\n\n" + ex.Message, InfoDialogKind.Error);
            }
        }

        // Oynatıcı sayfası geçici klasöre yazılır ve sanal alan adı üzerinden servis edilir
        // (SetVirtualHostNameToFolderMapping).
        private void OynaticiSayfasiniHazirla()
        {
            // Once the page has been mapped, later plays only navigate to it with a different id.
            if (_oynaticiHazir) return;

            string klasor = Path.Combine(Path.GetTempPath(), "DorteNo_Egitim");
            Directory.CreateDirectory(klasor);
            // Written as UTF-8 without a byte order mark, matching the page's meta charset. Each
            // dialog instance overwrites the file with the current content.
            File.WriteAllText(Path.Combine(klasor, "oynatici.html"), OynaticiHtml, new UTF8Encoding(false));
            // Serves the folder under an https origin. The page passes that origin to the YouTube
            // player as location.origin.
            _videoPlayer.CoreWebView2.SetVirtualHostNameToFolderMapping(OynaticiHost, klasor, CoreWebView2HostResourceAccessKind.Allow);
            _oynaticiHazir = true;
        }

        /// <summary>
        /// For youtu.be links it takes the characters after the slash: "youtu.be/abc_1?si=x" gives
        /// "abc_1". For watch links it takes what follows v=: "watch?v=xyz&amp;t=7s" gives "xyz".
        /// Both stop at the first character outside letters, digits, _ and -. Null or empty input
        /// returns an empty string.
        /// </summary>
        private string ExtractYouTubeVideoId(string url)
        {
            if (string.IsNullOrEmpty(url)) return string.Empty;
            if (url.Contains("youtu.be/"))
            {
                var match = System.Text.RegularExpressions.Regex.Match(url, @"youtu\.be/([a-zA-Z0-9_-]+)");
                if (match.Success) return match.Groups[1].Value;
            }
            else if (url.Contains("watch?v="))
            {
                var match = System.Text.RegularExpressions.Regex.Match(url, @"v=([a-zA-Z0-9_-]+)");
                if (match.Success) return match.Groups[1].Value;
            }
            // When neither pattern applies, the input is returned unchanged, so a bare id already
            // in that form passes through.
            return url;
        }

        /// <summary>
        /// KeyPreview is on, so this sees Esc before focused child controls do.
        /// </summary>
        private void EgitimDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape) return;

            // Tam ekrandayken Esc önce tam ekrandan çıkar, pencereyi kapatmaz
            if (_tamEkranda && _videoPlayer.CoreWebView2 != null)
            {
                // Asks the page to leave fullscreen, then restores the layout right away. The
                // later ContainsFullScreenElementChanged(false) notification is absorbed by the
                // same-state guard in TamEkranAyarla.
                _videoPlayer.CoreWebView2.ExecuteScriptAsync("document.exitFullscreen && document.exitFullscreen();");
                TamEkranAyarla(false);
                return;
            }
            // Outside fullscreen, Esc closes the dialog, since the borderless form has no
            // title-bar button.
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// Playlist for the second category. Each key is the row title and each value a YouTube URL
        /// in either link form. List order is display order.
        /// </summary>
        private static List<KeyValuePair<string, string>> DigerVersiyonlarVideos()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Genel Eğitim Videosu", "https://youtu.be/9uGOegWv-Ok?si=5gbQxgcJyNzbOGrL"),
                new KeyValuePair<string, string>("Stok Kartı - Ürün Kartı Ekleme / Silme / Düzenleme", "https://www.youtube.com/watch?v=Kd3dbVHopvk"),
                new KeyValuePair<string, string>("Müşteri Kartları Ekleme / Silme / Düzenleme", "https://www.youtube.com/watch?v=8bISE_izgm0"),
                new KeyValuePair<string, string>("Firma Kartı Ekleme / Silme / Düzenleme", "https://www.youtube.com/watch?v=CQExCVFDAHs"),
                new KeyValuePair<string, string>("Mal Alış - Stok Giriş - Fatura Giriş", "https://www.youtube.com/watch?v=Dk_obqCZhIM"),
                new KeyValuePair<string, string>("Müşteri Hesapları", "https://www.youtube.com/watch?v=ue06G36lX9g"),
                new KeyValuePair<string, string>("Firma Hesapları", "https://www.youtube.com/watch?v=etczt1mrPp4"),
                new KeyValuePair<string, string>("Stoklar", "https://www.youtube.com/watch?v=csyUPYtgeOI"),
                new KeyValuePair<string, string>("Stok Hareketleri (Ayrıntılı)", "https://www.youtube.com/watch?v=vNav4rT1NNI"),
                new KeyValuePair<string, string>("Raporlar", "https://www.youtube.com/watch?v=fRUuG87afhI"),
                new KeyValuePair<string, string>("Çek İşlemleri", "https://www.youtube.com/watch?v=bM1zoahwWNc"),
                new KeyValuePair<string, string>("Kasa İşlemleri", "https://www.youtube.com/watch?v=BttXItwPXhA"),
                new KeyValuePair<string, string>("Banka İşlemleri", "https://www.youtube.com/watch?v=oFrWrZt9qb0"),
                new KeyValuePair<string, string>("Fatura Oluşturma İşlemleri", "https://www.youtube.com/watch?v=Qt4pksVtVx0"),
                new KeyValuePair<string, string>("Sipariş Ekranı", "https://www.youtube.com/watch?v=mG1BrKX59FE&t=7s"),
                new KeyValuePair<string, string>("SMS İşlemleri", "https://www.youtube.com/watch?v=xE3CxUuq2q0"),
                new KeyValuePair<string, string>("İstatistikler", "https://www.youtube.com/watch?v=Ww5ceGCAZ1o")
            };
        }

        /// <summary>
        /// Playlist for the first category, shown by default when the dialog opens. It uses the
        /// same title/URL format.
        /// </summary>
        private static List<KeyValuePair<string, string>> Zirai9Ticari5Videos()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Genel Eğitim Videosu", "https://youtu.be/AA09DdWznqQ?si=EFPN6XrlfCxKPo3I"),
                new KeyValuePair<string, string>("Stok Kartı - Ürün Kartı Ekleme / Silme / Düzenleme", "https://www.youtube.com/watch?v=sTeJZPcBqGI"),
                new KeyValuePair<string, string>("Müşteri Kartları Ekleme / Silme / Düzenleme", "https://youtu.be/PRukMq3vO10?si=L9wW96WwvRxJqPxE"),
                new KeyValuePair<string, string>("Firma Kartı Ekleme / Silme / Düzenleme", "https://youtu.be/TfYGxOvh7lM?si=P8wzQnyUMSoQT3gl"),
                new KeyValuePair<string, string>("Mal Alış - Stok Giriş - Fatura Giriş", "https://youtu.be/p6yzAXDSDoA?si=ZWTImJSIL5Wnp5ZW"),
                new KeyValuePair<string, string>("Satış İşlemleri", "https://youtu.be/kHCCb2W4luc?si=aCCeSwmC-wkfOqix"),
                new KeyValuePair<string, string>("Müşteri Hesapları", "https://youtu.be/jZbYwBvi36A?si=Ls6O2q5NNaQMh5xB"),
                new KeyValuePair<string, string>("Firma Hesapları", "https://youtu.be/vMTd9kXiB6A?si=w-nzIx7UFi_SrM8b"),
                new KeyValuePair<string, string>("Stoklar", "https://youtu.be/g6ZDGU_Z4IU?si=Oqxr0izRiOo4gGy1"),
                new KeyValuePair<string, string>("Raporlar", "https://youtu.be/h38YCLH4UtM?si=bUbCAWqoOLMfT1Fi"),
                new KeyValuePair<string, string>("Kasa İşlemleri", "https://www.youtube.com/watch?v=mTdu1Vu9nj4"),
                new KeyValuePair<string, string>("Banka İşlemleri", "https://youtu.be/teu6xarJNCw?si=ziHsXUij8Ljy0imX"),
                new KeyValuePair<string, string>("Fatura Oluşturma İşlemleri", "https://youtu.be/LXOR374ei2o?si=tqcr-jv6lEGYbZU5")
            };
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets Form dispose its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The form is borderless and centred on its parent, has KeyPreview
        /// enabled, and wires Load and KeyDown. Docking runs from the last added control: the
        /// header takes the top, the sidebar the left, and the player container fills the rest.
        /// Inside the container, its header panel docks at the top, and the WebView2 and the
        /// placeholder share the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EgitimDialog));
            _headerPanel = new Panel();
            _headerTitleLabel = new Label();
            _headerSubtitleLabel = new Label();
            _closeHeaderButton = new Button();
            _sidebarPanel = new Panel();
            _infoPanel = new Panel();
            _infoAccentBar = new Panel();
            _infoLabel = new Label();
            _zirai9Button = new Button();
            _digerButton = new Button();
            _videoSectionLabel = new Label();
            _videoPanel = new DarkScrollPanel();
            _playerContainer = new Panel();
            _videoPlayer = new WebView2();
            _playerPlaceholderPanel = new Panel();
            _playerPlaceholderIcon = new Label();
            _playerPlaceholderText = new Label();
            _playerHeaderPanel = new Panel();
            _nowPlayingTitleLabel = new Label();
            _nowPlayingBadge = new Label();
            _headerPanel.SuspendLayout();
            _sidebarPanel.SuspendLayout();
            _infoPanel.SuspendLayout();
            _playerContainer.SuspendLayout();
            ((ISupportInitialize)_videoPlayer).BeginInit();
            _playerPlaceholderPanel.SuspendLayout();
            _playerHeaderPanel.SuspendLayout();
            SuspendLayout();
            //
            // _headerPanel
            //
            _headerPanel.BackColor = Color.FromArgb(15, 23, 42);
            _headerPanel.Controls.Add(_headerTitleLabel);
            _headerPanel.Controls.Add(_headerSubtitleLabel);
            _headerPanel.Controls.Add(_closeHeaderButton);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Location = new Point(0, 0);
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Size = new Size(1120, 65);
            _headerPanel.TabIndex = 0;
            //
            // _headerTitleLabel
            //
            _headerTitleLabel.AutoSize = true;
            _headerTitleLabel.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            _headerTitleLabel.ForeColor = Color.White;
            _headerTitleLabel.Location = new Point(20, 12);
            _headerTitleLabel.Name = "_headerTitleLabel";
            _headerTitleLabel.Size = new Size(221, 25);
            _headerTitleLabel.TabIndex = 0;
            _headerTitleLabel.Text = "Gürcom Eğitim Hub";
            //
            // _headerSubtitleLabel
            //
            _headerSubtitleLabel.AutoSize = true;
            _headerSubtitleLabel.Font = new Font("Segoe UI", 8.5F);
            _headerSubtitleLabel.ForeColor = Color.FromArgb(148, 163, 184);
            _headerSubtitleLabel.Location = new Point(22, 38);
            _headerSubtitleLabel.Name = "_headerSubtitleLabel";
            _headerSubtitleLabel.Size = new Size(215, 15);
            _headerSubtitleLabel.TabIndex = 1;
            _headerSubtitleLabel.Text = "Uygulama İçi Eğitim & Kullanım Videoları";
            _headerSubtitleLabel.UseMnemonic = false;
            //
            // _closeHeaderButton
            //
            _closeHeaderButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _closeHeaderButton.BackColor = Color.Transparent;
            _closeHeaderButton.Cursor = Cursors.Hand;
            _closeHeaderButton.FlatAppearance.BorderSize = 0;
            _closeHeaderButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(239, 68, 68);
            _closeHeaderButton.FlatStyle = FlatStyle.Flat;
            _closeHeaderButton.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            _closeHeaderButton.ForeColor = Color.FromArgb(148, 163, 184);
            _closeHeaderButton.Location = new Point(1070, 0);
            _closeHeaderButton.Name = "_closeHeaderButton";
            _closeHeaderButton.Size = new Size(50, 35);
            _closeHeaderButton.TabIndex = 2;
            _closeHeaderButton.Text = "✕";
            _closeHeaderButton.UseVisualStyleBackColor = false;
            _closeHeaderButton.Click += CloseButton_Click;
            //
            // _sidebarPanel
            //
            _sidebarPanel.BackColor = Color.FromArgb(15, 23, 42);
            _sidebarPanel.Controls.Add(_infoPanel);
            _sidebarPanel.Controls.Add(_zirai9Button);
            _sidebarPanel.Controls.Add(_digerButton);
            _sidebarPanel.Controls.Add(_videoSectionLabel);
            _sidebarPanel.Controls.Add(_videoPanel);
            _sidebarPanel.Dock = DockStyle.Left;
            _sidebarPanel.Location = new Point(0, 65);
            _sidebarPanel.Name = "_sidebarPanel";
            _sidebarPanel.Padding = new Padding(16, 10, 16, 16);
            _sidebarPanel.Size = new Size(420, 635);
            _sidebarPanel.TabIndex = 1;
            //
            // _infoPanel
            //
            _infoPanel.BackColor = Color.FromArgb(30, 41, 59);
            _infoPanel.BorderStyle = BorderStyle.FixedSingle;
            _infoPanel.Controls.Add(_infoAccentBar);
            _infoPanel.Controls.Add(_infoLabel);
            _infoPanel.Location = new Point(16, 10);
            _infoPanel.Name = "_infoPanel";
            _infoPanel.Size = new Size(388, 62);
            _infoPanel.TabIndex = 0;
            //
            // _infoAccentBar
            //
            _infoAccentBar.BackColor = Color.FromArgb(99, 102, 241);
            _infoAccentBar.Dock = DockStyle.Left;
            _infoAccentBar.Location = new Point(0, 0);
            _infoAccentBar.Name = "_infoAccentBar";
            _infoAccentBar.Size = new Size(4, 60);
            _infoAccentBar.TabIndex = 0;
            //
            // _infoLabel
            //
            _infoLabel.Font = new Font("Segoe UI", 8F);
            _infoLabel.ForeColor = Color.FromArgb(148, 163, 184);
            _infoLabel.Location = new Point(12, 6);
            _infoLabel.Name = "_infoLabel";
            _infoLabel.Size = new Size(365, 48);
            _infoLabel.TabIndex = 1;
            _infoLabel.Text = "Ekran görüntüleri farklı görünse de kullanım tüm sürümlerde aynıdır. Lütfen kullandığınız sürümü seçin.";
            //
            // _zirai9Button
            //
            _zirai9Button.BackColor = Color.FromArgb(30, 41, 59);
            _zirai9Button.Cursor = Cursors.Hand;
            _zirai9Button.FlatAppearance.BorderColor = Color.FromArgb(51, 65, 85);
            _zirai9Button.FlatAppearance.MouseOverBackColor = Color.FromArgb(51, 65, 85);
            _zirai9Button.FlatStyle = FlatStyle.Flat;
            _zirai9Button.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            _zirai9Button.ForeColor = Color.White;
            _zirai9Button.Location = new Point(16, 82);
            _zirai9Button.Name = "_zirai9Button";
            _zirai9Button.Size = new Size(190, 42);
            _zirai9Button.TabIndex = 1;
            _zirai9Button.Text = "ZİRAİ 9 / TİCARİ 5";
            _zirai9Button.UseVisualStyleBackColor = false;
            _zirai9Button.Click += Zirai9Button_Click;
            //
            // _digerButton
            //
            _digerButton.BackColor = Color.FromArgb(30, 41, 59);
            _digerButton.Cursor = Cursors.Hand;
            _digerButton.FlatAppearance.BorderColor = Color.FromArgb(51, 65, 85);
            _digerButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(51, 65, 85);
            _digerButton.FlatStyle = FlatStyle.Flat;
            _digerButton.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            _digerButton.ForeColor = Color.White;
            _digerButton.Location = new Point(214, 82);
            _digerButton.Name = "_digerButton";
            _digerButton.Size = new Size(190, 42);
            _digerButton.TabIndex = 2;
            _digerButton.Text = "DİĞER SÜRÜMLER";
            _digerButton.UseVisualStyleBackColor = false;
            _digerButton.Click += DigerButton_Click;
            //
            // _videoSectionLabel
            //
            _videoSectionLabel.AutoSize = true;
            _videoSectionLabel.Font = new Font("Segoe UI", 8.5F, FontStyle.Bold);
            _videoSectionLabel.ForeColor = Color.FromArgb(148, 163, 184);
            _videoSectionLabel.Location = new Point(18, 136);
            _videoSectionLabel.Name = "_videoSectionLabel";
            _videoSectionLabel.Size = new Size(109, 15);
            _videoSectionLabel.TabIndex = 3;
            _videoSectionLabel.Text = "OYNATMA LİSTESİ";
            //
            // _videoPanel
            //
            _videoPanel.BackColor = Color.FromArgb(11, 15, 25);
            _videoPanel.Location = new Point(16, 156);
            _videoPanel.Name = "_videoPanel";
            _videoPanel.Size = new Size(388, 460);
            _videoPanel.TabIndex = 4;
            //
            // _playerContainer
            //
            _playerContainer.BackColor = Color.FromArgb(11, 15, 25);
            _playerContainer.Controls.Add(_videoPlayer);
            _playerContainer.Controls.Add(_playerPlaceholderPanel);
            _playerContainer.Controls.Add(_playerHeaderPanel);
            _playerContainer.Dock = DockStyle.Fill;
            _playerContainer.Location = new Point(420, 65);
            _playerContainer.Name = "_playerContainer";
            _playerContainer.Padding = new Padding(16);
            _playerContainer.Size = new Size(700, 635);
            _playerContainer.TabIndex = 2;
            //
            // _videoPlayer
            //
            _videoPlayer.AllowExternalDrop = true;
            _videoPlayer.CreationProperties = null;
            _videoPlayer.DefaultBackgroundColor = Color.FromArgb(11, 15, 25);
            _videoPlayer.Dock = DockStyle.Fill;
            _videoPlayer.Location = new Point(16, 61);
            _videoPlayer.Name = "_videoPlayer";
            _videoPlayer.Size = new Size(668, 558);
            _videoPlayer.TabIndex = 2;
            _videoPlayer.Visible = false;
            _videoPlayer.ZoomFactor = 1D;
            //
            // _playerPlaceholderPanel
            //
            _playerPlaceholderPanel.BackColor = Color.FromArgb(15, 23, 42);
            _playerPlaceholderPanel.BorderStyle = BorderStyle.FixedSingle;
            _playerPlaceholderPanel.Controls.Add(_playerPlaceholderIcon);
            _playerPlaceholderPanel.Controls.Add(_playerPlaceholderText);
            _playerPlaceholderPanel.Dock = DockStyle.Fill;
            _playerPlaceholderPanel.Location = new Point(16, 61);
            _playerPlaceholderPanel.Name = "_playerPlaceholderPanel";
            _playerPlaceholderPanel.Size = new Size(668, 558);
            _playerPlaceholderPanel.TabIndex = 1;
            //
            // _playerPlaceholderIcon
            //
            _playerPlaceholderIcon.Font = new Font("Segoe MDL2 Assets", 40F);
            _playerPlaceholderIcon.ForeColor = Color.FromArgb(51, 65, 85);
            _playerPlaceholderIcon.Location = new Point(3, 180);
            _playerPlaceholderIcon.Name = "_playerPlaceholderIcon";
            _playerPlaceholderIcon.Size = new Size(660, 90);
            _playerPlaceholderIcon.TabIndex = 0;
            _playerPlaceholderIcon.Text = "\uE8B2";
            _playerPlaceholderIcon.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _playerPlaceholderText
            //
            _playerPlaceholderText.Font = new Font("Segoe UI", 11F);
            _playerPlaceholderText.ForeColor = Color.FromArgb(148, 163, 184);
            _playerPlaceholderText.Location = new Point(3, 275);
            _playerPlaceholderText.Name = "_playerPlaceholderText";
            _playerPlaceholderText.Size = new Size(660, 30);
            _playerPlaceholderText.TabIndex = 1;
            _playerPlaceholderText.Text = "İzlemek istediğiniz eğitim konusuna soldaki listeden tıklayın.";
            _playerPlaceholderText.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _playerHeaderPanel
            //
            _playerHeaderPanel.Controls.Add(_nowPlayingTitleLabel);
            _playerHeaderPanel.Controls.Add(_nowPlayingBadge);
            _playerHeaderPanel.Dock = DockStyle.Top;
            _playerHeaderPanel.Location = new Point(16, 16);
            _playerHeaderPanel.Name = "_playerHeaderPanel";
            _playerHeaderPanel.Size = new Size(668, 45);
            _playerHeaderPanel.TabIndex = 0;
            //
            // _nowPlayingTitleLabel
            //
            _nowPlayingTitleLabel.AutoSize = true;
            _nowPlayingTitleLabel.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            _nowPlayingTitleLabel.ForeColor = Color.White;
            _nowPlayingTitleLabel.Location = new Point(0, 8);
            _nowPlayingTitleLabel.Name = "_nowPlayingTitleLabel";
            _nowPlayingTitleLabel.Size = new Size(316, 21);
            _nowPlayingTitleLabel.TabIndex = 0;
            _nowPlayingTitleLabel.Text = "Lütfen izlemek istediğiniz videoyu seçin";
            //
            // _nowPlayingBadge
            //
            _nowPlayingBadge.AutoSize = true;
            _nowPlayingBadge.BackColor = Color.FromArgb(99, 102, 241);
            _nowPlayingBadge.Font = new Font("Segoe UI", 7.5F, FontStyle.Bold);
            _nowPlayingBadge.ForeColor = Color.White;
            _nowPlayingBadge.Location = new Point(575, 12);
            _nowPlayingBadge.Name = "_nowPlayingBadge";
            _nowPlayingBadge.Padding = new Padding(6, 2, 6, 2);
            _nowPlayingBadge.Size = new Size(83, 16);
            _nowPlayingBadge.TabIndex = 1;
            _nowPlayingBadge.Text = "OYNATILIYOR";
            _nowPlayingBadge.Visible = false;
            //
            // EgitimDialog
            //
            BackColor = Color.FromArgb(15, 23, 42);
            ClientSize = new Size(1120, 700);
            Controls.Add(_playerContainer);
            Controls.Add(_sidebarPanel);
            Controls.Add(_headerPanel);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "EgitimDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Gürcom Eğitim";
            Load += EgitimDialog_Load;
            KeyDown += EgitimDialog_KeyDown;
            _headerPanel.ResumeLayout(false);
            _headerPanel.PerformLayout();
            _sidebarPanel.ResumeLayout(false);
            _sidebarPanel.PerformLayout();
            _infoPanel.ResumeLayout(false);
            _playerContainer.ResumeLayout(false);
            ((ISupportInitialize)_videoPlayer).EndInit();
            _playerPlaceholderPanel.ResumeLayout(false);
            _playerHeaderPanel.ResumeLayout(false);
            _playerHeaderPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
