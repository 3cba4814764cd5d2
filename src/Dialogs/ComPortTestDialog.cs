/*
 * Implements a serial-port diagnostic form. It opens one chosen port at a chosen baud with 8 data
 * bits, no parity and one stop bit, then shows each received chunk as a timestamped line in a list
 * box. It can also auto-scan every port and report which ones produce bytes within a short window.
 * Two pieces of state keep these modes apart: `_serialPort` is non-null during a manual test, and
 * `_scanning`/`_scanCts` are set during a scan. Each mode refuses to start while the other is
 * active. Serial events arrive off the UI thread and are passed to it with `BeginInvoke`.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DorteNo.Dialogs
{
    /// <summary>
    /// A small diagnostic dialog that opens a serial port directly and displays
    /// raw received characters, so the user can confirm whether data is actually
    /// flowing on a given port/baud combination.
    /// </summary>
    public class ComPortTestDialog : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Non-null only while a manual test is running. It is set in `TestButton_Click` and
        /// cleared only by `CleanupPort`. The `DataReceived` thread reads it too.
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// Exists only while a scan runs. Cancelling it makes the scan's pending `Task.Delay`
        /// throw, which ends the scan. The scan's `finally` disposes it and sets it back to null.
        /// </summary>
        private CancellationTokenSource _scanCts;
        /// <summary>
        /// Makes the auto-scan button a toggle: a click during a scan cancels it instead of
        /// starting a second one.
        /// </summary>
        private bool _scanning;

        private Label _portLabel;
        private ComboBox _portComboBox;
        private Button _refreshButton;
        private Label _baudLabel;
        private ComboBox _baudComboBox;
        private Button _testButton;
        private Button _stopButton;
        private Button _autoScanButton;
        private Label _statusLabel;
        private ListBox _dataListBox;
        private Button _closeButton;
        private Panel _titleBarPanel;
        private Label _titleBarLabel;
        private Button _titleBarCloseButton;

        /// <summary>
        /// `InitializeComponent` must run first because both populate methods write to controls it
        /// creates.
        /// </summary>
        public ComPortTestDialog()
        {
            InitializeComponent();
            PopulatePorts();
            PopulateBaudRates();
        }

        /// <summary>
        /// Rebuilds the list sorted and keeps the previous choice if it still exists, otherwise
        /// selects the first port. Example: previous COM3 with COM1 and COM3 present keeps COM3; if
        /// COM3 is gone, COM1 is selected.
        /// </summary>
        private void PopulatePorts()
        {
            var previous = _portComboBox.SelectedItem as string;
            _portComboBox.Items.Clear();

            var names = SerialPort.GetPortNames();
            Array.Sort(names);
            foreach (var name in names)
                _portComboBox.Items.Add(name);

            if (previous != null && _portComboBox.Items.Contains(previous))
                _portComboBox.SelectedItem = previous;
            else if (_portComboBox.Items.Count > 0)
                _portComboBox.SelectedIndex = 0;

            // With no ports there is no selection, so a test click will stop at the
            // missing-selection check.
            if (_portComboBox.Items.Count == 0)
            {
                _statusLabel.Text = "Hiç COM port bulunamadı.";
                _statusLabel.ForeColor = Color.FromArgb(251, 191, 36);
            }
        }

        /// <summary>
        /// Rates are stored as strings and parsed back with `int.TryParse` wherever they are used.
        /// </summary>
        private void PopulateBaudRates()
        {
            _baudComboBox.Items.Clear();
            _baudComboBox.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            _baudComboBox.SelectedItem = "9600";
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            // Rebuilding the list while a port is open would clear the selection showing which
            // port is in use.
            if (_serialPort != null && _serialPort.IsOpen)
                return;

            PopulatePorts();
        }

        private void TestButton_Click(object sender, EventArgs e)
        {
            if (_portComboBox.SelectedItem == null)
            {
                _statusLabel.Text = "Lütfen bir COM port seçin.";
                _statusLabel.ForeColor = Color.FromArgb(251, 191, 36);
                return;
            }

            var portName = _portComboBox.SelectedItem.ToString();
            // A null or unparsable selection makes `TryParse` fail, so the rate falls back to
            // 9600.
            if (!int.TryParse(_baudComboBox.SelectedItem?.ToString(), out var baudRate) || baudRate <= 0)
                baudRate = 9600;

            try
            {
                _serialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
                _serialPort.ReadTimeout = 500;
                // The handler is attached before `Open`. If `Open` throws, the catch calls
                // `CleanupPort`, which detaches the handler, disposes the port and re-enables the
                // controls.
                _serialPort.DataReceived += SerialPort_DataReceived;
                _serialPort.Open();

                _statusLabel.Text = $"{portName} açıldı ({baudRate} baud). Veri bekleniyor...";
                _statusLabel.ForeColor = Color.FromArgb(148, 163, 184);
                AppendDataLine($"--- {portName} açıldı, dinleniyor ---");

                // These stay disabled until `CleanupPort` runs from Stop, a failed open or closing
                // the form.
                _testButton.Enabled = false;
                _stopButton.Enabled = true;
                _portComboBox.Enabled = false;
                _baudComboBox.Enabled = false;
                _refreshButton.Enabled = false;
            }
            catch (Exception ex)
            {
                _statusLabel.Text = $"Port açılamadı: {ex.Message}";
                _statusLabel.ForeColor = Color.FromArgb(248, 113, 113);
                CleanupPort();
            }
        }

        /// <summary>
        /// Runs on a thread raised by `SerialPort`, not the UI thread. Copying the field into a
        /// local means a concurrent `CleanupPort` nulling it cannot change it between the check and
        /// the read. Read errors are silently dropped.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string data;
            try
            {
                var sp = _serialPort;
                if (sp == null || !sp.IsOpen)
                    return;
                data = sp.ReadExisting();
            }
            catch
            {
                return;
            }

            if (string.IsNullOrEmpty(data))
                return;

            try
            {
                // `BeginInvoke` needs a window handle and does not block the serial thread. The
                // two catches cover the form closing between this check and the call.
                if (IsDisposed || !IsHandleCreated)
                    return;
                BeginInvoke(new Action(() => AppendReceivedData(data)));
            }
            catch (ObjectDisposedException) { /* closing */ }
            catch (InvalidOperationException) { /* handle gone / closing */ }
        }

        /// <summary>
        /// Runs on the UI thread. Example: "12.5 kg\r\n" becomes "12.5 kg " and then "12.5 kg". A
        /// chunk of only "\r\n" trims to empty and is dropped. A chunk is whatever `ReadExisting`
        /// held at that moment, so one line of device output may arrive over several list entries.
        /// </summary>
        private void AppendReceivedData(string data)
        {
            if (IsDisposed)
                return;

            var clean = data.Replace("\r", "").Replace("\n", " ").Trim();
            if (clean.Length == 0)
                return;

            AppendDataLine(clean);
            _statusLabel.Text = "Veri geliyor.";
            _statusLabel.ForeColor = Color.FromArgb(74, 222, 128);
        }

        /// <summary>
        /// Prefixes local time and sets `TopIndex` to the last item so the newest line stays
        /// visible.
        /// </summary>
        private void AppendDataLine(string line)
        {
            var stamped = $"[{DateTime.Now:HH:mm:ss}] {line}";
            _dataListBox.Items.Add(stamped);
            _dataListBox.TopIndex = _dataListBox.Items.Count - 1;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            CleanupPort();
            _statusLabel.Text = "Durduruldu.";
            _statusLabel.ForeColor = Color.FromArgb(148, 163, 184);
        }

        /// <summary>
        /// The toggle is checked first so a running scan can always be cancelled. A manual test
        /// blocks starting a scan because both would open ports at the same time.
        /// </summary>
        private async void AutoScanButton_Click(object sender, EventArgs e)
        {
            if (_scanning)
            {
                _scanCts?.Cancel();
                return;
            }

            if (_serialPort != null)
            {
                _statusLabel.Text = "Otomatik taramadan önce manuel testi durdurun.";
                _statusLabel.ForeColor = Color.FromArgb(251, 191, 36);
                return;
            }

            await RunAutoScanAsync();
        }

        /// <summary>
        /// Tries every currently available COM port in turn and reports any that
        /// produce data within a short window. Results are dumped to the listbox.
        /// </summary>
        private async Task RunAutoScanAsync()
        {
            // Reads a fresh port list rather than the combo box, so ports added since the last
            // refresh are still tried.
            var names = SerialPort.GetPortNames();
            Array.Sort(names);
            if (names.Length == 0)
            {
                _statusLabel.Text = "Taranacak COM port bulunamadı.";
                _statusLabel.ForeColor = Color.FromArgb(251, 191, 36);
                return;
            }

            // One baud rate, with the same fallback as the manual test, is used for every port.
            if (!int.TryParse(_baudComboBox.SelectedItem?.ToString(), out var baudRate) || baudRate <= 0)
                baudRate = 9600;

            // The `finally` below reverses these changes whether the scan completes, is cancelled
            // or fails.
            _scanning = true;
            _scanCts = new CancellationTokenSource();
            _autoScanButton.Text = "Taramayı Durdur";
            _autoScanButton.BackColor = Color.FromArgb(248, 113, 113);
            _testButton.Enabled = false;
            _portComboBox.Enabled = false;
            _baudComboBox.Enabled = false;
            _refreshButton.Enabled = false;

            AppendDataLine($"=== Otomatik tarama başladı ({names.Length} port, {baudRate} baud) ===");

            var found = new System.Collections.Generic.List<string>();

            try
            {
                foreach (var portName in names)
                {
                    // Cancellation is checked here between ports; within a port, the cancelled
                    // `Task.Delay` throws instead.
                    if (_scanCts.IsCancellationRequested)
                        break;

                    _statusLabel.Text = $"{portName} deneniyor...";
                    _statusLabel.ForeColor = Color.FromArgb(148, 163, 184);
                    AppendDataLine($"--- {portName} deneniyor ---");

                    SerialPort sp = null;
                    try
                    {
                        sp = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
                        sp.ReadTimeout = 200;
                        sp.Open();

                        var gotData = false;
                        string sample = null;

                        // ~800 ms observation window, polled.
                        for (var i = 0; i < 8; i++)
                        {
                            // Polls 8 times at 100 ms, about 800 ms in total, stopping at the
                            // first poll that sees bytes. Example: data arriving at 250 ms is seen
                            // on the third poll at about 300 ms. A cancellation thrown here passes
                            // through the inner handler to the outer one, which logs the stop.
                            await Task.Delay(100, _scanCts.Token);
                            if (sp.BytesToRead > 0)
                            {
                                gotData = true;
                                // If the read fails the port still counts as found, with `sample`
                                // left null and an empty preview.
                                try { sample = sp.ReadExisting(); }
                                catch { /* ignore read races */ }
                                break;
                            }
                        }

                        if (gotData)
                        {
                            found.Add(portName);
                            var preview = string.IsNullOrEmpty(sample)
                                ? string.Empty
                                : " → " + sample.Replace("\r", "").Replace("\n", " ").Trim();
                            AppendDataLine($"✓ {portName}: VERİ GELDİ{preview}");
                        }
                        else
                        {
                            AppendDataLine($"{portName}: veri gelmedi.");
                        }
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // Failures such as a port that is busy or missing are logged, and the scan
                        // moves on to the next port.
                        AppendDataLine($"{portName}: açılamadı ({ex.Message})");
                    }
                    finally
                    {
                        // Each trial port is closed and disposed here whether data came, the open
                        // failed or the scan was cancelled.
                        if (sp != null)
                        {
                            try { if (sp.IsOpen) sp.Close(); } catch { /* ignore */ }
                            sp.Dispose();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                AppendDataLine("--- Tarama kullanıcı tarafından durduruldu ---");
            }
            finally
            {
                // After the awaits this runs back on the UI thread. Controls are re-enabled only
                // if no manual port exists. After a cancel, `found` lists only the ports finished
                // before it.
                _scanning = false;
                _autoScanButton.Text = "Tüm Portları Otomatik Tara";
                _autoScanButton.BackColor = Color.FromArgb(34, 197, 94);
                if (_serialPort == null)
                {
                    _testButton.Enabled = true;
                    _portComboBox.Enabled = true;
                    _baudComboBox.Enabled = true;
                    _refreshButton.Enabled = true;
                }
                _scanCts?.Dispose();
                _scanCts = null;

                if (found.Count > 0)
                {
                    var list = string.Join(", ", found);
                    _statusLabel.Text = $"Tarama tamamlandı. Veri gelen portlar: {list}";
                    _statusLabel.ForeColor = Color.FromArgb(74, 222, 128);
                    AppendDataLine($"=== Tarama tamamlandı. Veri gelen portlar: {list} ===");
                }
                else
                {
                    _statusLabel.Text = "Tarama tamamlandı. Veri gelen port bulunamadı.";
                    _statusLabel.ForeColor = Color.FromArgb(148, 163, 184);
                    AppendDataLine("=== Tarama tamamlandı. Hiçbir portta veri bulunamadı. ===");
                }
            }
        }

        /// <summary>
        /// Can be called with no port open. The handler is detached before `Close` so no more reads
        /// are queued. `Dispose` and nulling sit in `finally` so they happen even if `Close`
        /// throws. The buttons are reset in every case.
        /// </summary>
        private void CleanupPort()
        {
            if (_serialPort != null)
            {
                try
                {
                    _serialPort.DataReceived -= SerialPort_DataReceived;
                    if (_serialPort.IsOpen)
                        _serialPort.Close();
                }
                catch { /* ignore */ }
                finally
                {
                    _serialPort.Dispose();
                    _serialPort = null;
                }
            }

            _testButton.Enabled = true;
            _stopButton.Enabled = false;
            _portComboBox.Enabled = true;
            _baudComboBox.Enabled = true;
            _refreshButton.Enabled = true;
        }

        /// <summary>
        /// Cancelling ends a running scan at its next delay; its `finally` runs later on the UI
        /// thread.
        /// </summary>
        private void ComPortTestDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            _scanCts?.Cancel();
            CleanupPort();
        }

        /// <summary>
        /// `KeyPreview` is enabled in `InitializeComponent`, so the form sees Escape even when a
        /// child control has focus.
        /// </summary>
        private void ComPortTestDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a borderless form whose top panel acts as the title bar. Its ✕ button shares
        /// `CloseButton_Click` with the Close button. Also wires the `FormClosing` and `KeyDown`
        /// handlers and loads the icon from resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ComPortTestDialog));
            this._portLabel = new System.Windows.Forms.Label();
            this._portComboBox = new System.Windows.Forms.ComboBox();
            this._refreshButton = new System.Windows.Forms.Button();
            this._baudLabel = new System.Windows.Forms.Label();
            this._baudComboBox = new System.Windows.Forms.ComboBox();
            this._testButton = new System.Windows.Forms.Button();
            this._stopButton = new System.Windows.Forms.Button();
            this._autoScanButton = new System.Windows.Forms.Button();
            this._statusLabel = new System.Windows.Forms.Label();
            this._dataListBox = new System.Windows.Forms.ListBox();
            this._closeButton = new System.Windows.Forms.Button();
            this._titleBarPanel = new System.Windows.Forms.Panel();
            this._titleBarLabel = new System.Windows.Forms.Label();
            this._titleBarCloseButton = new System.Windows.Forms.Button();
            this._titleBarPanel.SuspendLayout();
            this.SuspendLayout();
            // PortLabel
            this._portLabel.AutoSize = true;
            this._portLabel.BackColor = System.Drawing.Color.Transparent;
            this._portLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this._portLabel.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._portLabel.Location = new System.Drawing.Point(13, 78);
            this._portLabel.Name = "_portLabel";
            this._portLabel.Size = new System.Drawing.Size(63, 15);
            this._portLabel.TabIndex = 0;
            this._portLabel.Text = "COM Port:";
            // PortComboBox
            this._portComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._portComboBox.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this._portComboBox.Location = new System.Drawing.Point(113, 74);
            this._portComboBox.Name = "_portComboBox";
            this._portComboBox.Size = new System.Drawing.Size(210, 25);
            this._portComboBox.TabIndex = 1;
            // RefreshButton
            this._refreshButton.BackColor = System.Drawing.Color.FromArgb(20, 27, 46);
            this._refreshButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._refreshButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(44, 55, 75);
            this._refreshButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 47, 69);
            this._refreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._refreshButton.Font = new System.Drawing.Font("Segoe UI Black", 9.75F, System.Drawing.FontStyle.Bold);
            this._refreshButton.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._refreshButton.Location = new System.Drawing.Point(333, 73);
            this._refreshButton.Name = "_refreshButton";
            this._refreshButton.Size = new System.Drawing.Size(90, 26);
            this._refreshButton.TabIndex = 2;
            this._refreshButton.Text = "Yenile";
            this._refreshButton.UseVisualStyleBackColor = false;
            this._refreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // BaudLabel
            this._baudLabel.AutoSize = true;
            this._baudLabel.BackColor = System.Drawing.Color.Transparent;
            this._baudLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this._baudLabel.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._baudLabel.Location = new System.Drawing.Point(13, 114);
            this._baudLabel.Name = "_baudLabel";
            this._baudLabel.Size = new System.Drawing.Size(60, 15);
            this._baudLabel.TabIndex = 3;
            this._baudLabel.Text = "Baud Hızı:";
            // BaudComboBox
            this._baudComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._baudComboBox.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this._baudComboBox.Location = new System.Drawing.Point(113, 110);
            this._baudComboBox.Name = "_baudComboBox";
            this._baudComboBox.Size = new System.Drawing.Size(140, 25);
            this._baudComboBox.TabIndex = 4;
            // TestButton
            this._testButton.BackColor = System.Drawing.Color.FromArgb(99, 102, 241);
            this._testButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._testButton.FlatAppearance.BorderSize = 0;
            this._testButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._testButton.Font = new System.Drawing.Font("Segoe UI Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this._testButton.ForeColor = System.Drawing.Color.White;
            this._testButton.Location = new System.Drawing.Point(13, 150);
            this._testButton.Name = "_testButton";
            this._testButton.Size = new System.Drawing.Size(120, 32);
            this._testButton.TabIndex = 5;
            this._testButton.Text = "Test Et";
            this._testButton.UseVisualStyleBackColor = false;
            this._testButton.Click += new System.EventHandler(this.TestButton_Click);
            // StopButton
            this._stopButton.BackColor = System.Drawing.Color.FromArgb(20, 27, 46);
            this._stopButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._stopButton.Enabled = false;
            this._stopButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(44, 55, 75);
            this._stopButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 47, 69);
            this._stopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._stopButton.Font = new System.Drawing.Font("Segoe UI Black", 9.75F, System.Drawing.FontStyle.Bold);
            this._stopButton.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._stopButton.Location = new System.Drawing.Point(143, 150);
            this._stopButton.Name = "_stopButton";
            this._stopButton.Size = new System.Drawing.Size(120, 32);
            this._stopButton.TabIndex = 6;
            this._stopButton.Text = "Durdur";
            this._stopButton.UseVisualStyleBackColor = false;
            this._stopButton.Click += new System.EventHandler(this.StopButton_Click);
            // AutoScanButton
            this._autoScanButton.BackColor = System.Drawing.Color.FromArgb(34, 197, 94);
            this._autoScanButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._autoScanButton.FlatAppearance.BorderSize = 0;
            this._autoScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._autoScanButton.Font = new System.Drawing.Font("Segoe UI Black", 9.75F, System.Drawing.FontStyle.Bold);
            this._autoScanButton.ForeColor = System.Drawing.Color.White;
            this._autoScanButton.Location = new System.Drawing.Point(13, 190);
            this._autoScanButton.Name = "_autoScanButton";
            this._autoScanButton.Size = new System.Drawing.Size(250, 32);
            this._autoScanButton.TabIndex = 7;
            this._autoScanButton.Text = "Tüm Portları Otomatik Tara";
            this._autoScanButton.UseVisualStyleBackColor = false;
            this._autoScanButton.Click += new System.EventHandler(this.AutoScanButton_Click);
            // StatusLabel
            this._statusLabel.BackColor = System.Drawing.Color.Transparent;
            this._statusLabel.Font = new System.Drawing.Font("Segoe UI Black", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this._statusLabel.ForeColor = System.Drawing.Color.FromArgb(118, 133, 134);
            this._statusLabel.Location = new System.Drawing.Point(13, 236);
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(480, 20);
            this._statusLabel.TabIndex = 8;
            this._statusLabel.Text = "Test başlatılmadı.";
            // DataListBox
            this._dataListBox.BackColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this._dataListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._dataListBox.Font = new System.Drawing.Font("Consolas", 9F);
            this._dataListBox.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._dataListBox.ItemHeight = 14;
            this._dataListBox.Location = new System.Drawing.Point(13, 264);
            this._dataListBox.Name = "_dataListBox";
            this._dataListBox.Size = new System.Drawing.Size(480, 254);
            this._dataListBox.TabIndex = 9;
            // CloseButton
            this._closeButton.BackColor = System.Drawing.Color.FromArgb(20, 27, 46);
            this._closeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._closeButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(44, 55, 75);
            this._closeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(36, 47, 69);
            this._closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._closeButton.Font = new System.Drawing.Font("Segoe UI Black", 9.75F, System.Drawing.FontStyle.Bold);
            this._closeButton.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this._closeButton.Location = new System.Drawing.Point(383, 536);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(110, 32);
            this._closeButton.TabIndex = 10;
            this._closeButton.Text = "Kapat";
            this._closeButton.UseVisualStyleBackColor = false;
            this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // TitleBarPanel
            this._titleBarPanel.BackColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this._titleBarPanel.Controls.Add(this._titleBarLabel);
            this._titleBarPanel.Controls.Add(this._titleBarCloseButton);
            this._titleBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._titleBarPanel.Location = new System.Drawing.Point(0, 0);
            this._titleBarPanel.Name = "_titleBarPanel";
            this._titleBarPanel.Size = new System.Drawing.Size(504, 36);
            this._titleBarPanel.TabIndex = 11;
            // TitleBarLabel
            this._titleBarLabel.AutoSize = true;
            this._titleBarLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this._titleBarLabel.ForeColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this._titleBarLabel.Location = new System.Drawing.Point(14, 10);
            this._titleBarLabel.Name = "_titleBarLabel";
            this._titleBarLabel.Size = new System.Drawing.Size(75, 15);
            this._titleBarLabel.TabIndex = 0;
            this._titleBarLabel.Text = "Port kontrol";
            // TitleBarCloseButton
            this._titleBarCloseButton.BackColor = System.Drawing.Color.Transparent;
            this._titleBarCloseButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this._titleBarCloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._titleBarCloseButton.FlatAppearance.BorderSize = 0;
            this._titleBarCloseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(239, 68, 68);
            this._titleBarCloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._titleBarCloseButton.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this._titleBarCloseButton.ForeColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this._titleBarCloseButton.Location = new System.Drawing.Point(460, 0);
            this._titleBarCloseButton.Name = "_titleBarCloseButton";
            this._titleBarCloseButton.Size = new System.Drawing.Size(44, 36);
            this._titleBarCloseButton.TabIndex = 1;
            this._titleBarCloseButton.Text = "✕";
            this._titleBarCloseButton.UseVisualStyleBackColor = false;
            this._titleBarCloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // ComPortTestDialog
            this.BackColor = System.Drawing.Color.FromArgb(27, 36, 54);
            this.ClientSize = new System.Drawing.Size(504, 583);
            this.Controls.Add(this._titleBarPanel);
            this.Controls.Add(this._portLabel);
            this.Controls.Add(this._portComboBox);
            this.Controls.Add(this._refreshButton);
            this.Controls.Add(this._baudLabel);
            this.Controls.Add(this._baudComboBox);
            this.Controls.Add(this._testButton);
            this.Controls.Add(this._stopButton);
            this.Controls.Add(this._autoScanButton);
            this.Controls.Add(this._statusLabel);
            this.Controls.Add(this._dataListBox);
            this.Controls.Add(this._closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComPortTestDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Terazi Kontrol Et";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ComPortTestDialog_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComPortTestDialog_KeyDown);
            this._titleBarPanel.ResumeLayout(false);
            this._titleBarPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
