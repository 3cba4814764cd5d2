/*
 * Draws a dark-themed combo box by owner-drawing its items, clipping the native arrow button off
 * with a window region, and theming the native drop-down list dark. BolgeyiAyarla rebuilds the
 * region on handle creation and on every size change. This leaves a DugmeGenisligi-wide strip on
 * the right, which OkAlani reports in parent coordinates, and OkCiz is a static helper that draws
 * an arrow into such a rectangle. For the editable DropDown style, WndProc replaces background
 * erase and paint with a plain BackColor fill.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorteNo.Controls
{
    /// <summary>
    /// Koyu temalı ComboBox. Öğeler sahip tarafından çizilir, yerel ok düğmesi
    /// bölge dışında bırakılır ve açılan liste koyu temaya alınır.
    /// </summary>
    public class KoyuComboBox : ComboBox
    {
        /// <summary>Ok bölgesi genişliği.</summary>
        public const int DugmeGenisligi = 24;

        [DllImport("user32.dll", EntryPoint = "GetComboBoxInfo")]
        private static extern bool GetComboBoxInfo(IntPtr hwndCombo, ref COMBOBOXINFO info);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hwnd, string appName, string idList);

        [DllImport("user32.dll")]
        private static extern IntPtr BeginPaint(IntPtr hwnd, ref PAINTSTRUCT ps);

        [DllImport("user32.dll")]
        private static extern bool EndPaint(IntPtr hwnd, ref PAINTSTRUCT ps);

        private const int WM_PAINT = 0x000F;
        private const int WM_ERASEBKGND = 0x0014;
        private static readonly Color SeciliRenk = Color.FromArgb(99, 102, 241);
        private static readonly Color OkRengi = Color.FromArgb(148, 163, 184);

        public KoyuComboBox()
        {
            FlatStyle = FlatStyle.Flat;
            DrawMode = DrawMode.OwnerDrawFixed;
            // Under OwnerDrawFixed every item uses this fixed 22-pixel height.
            ItemHeight = 22;
            MaxDropDownItems = 12;
        }

        /// <summary>
        /// Uses Right and Top, so the rectangle is in the parent's coordinates and covers the strip
        /// that the region cuts off the control.
        /// </summary>
        public Rectangle OkAlani =>
            new Rectangle(Right - DugmeGenisligi, Top, DugmeGenisligi, Height);

        /// <summary>Açılır ok simgesi; vurgulu iken daha açık renkte çizilir.</summary>
        public static void OkCiz(Graphics g, Rectangle alan, bool vurgulu)
        {
            Color renk = vurgulu ? Color.FromArgb(0xA5, 0xB4, 0xFC) : OkRengi;
            if (Simgeler.Kullanilabilir)
            {
                using (Font f = Simgeler.Font(8f))
                {
                    TextRenderer.DrawText(g, Simgeler.AsagiOk.ToString(), f, alan, renk,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
                return;
            }
            // Fallback when Simgeler.Kullanilabilir is false: a V about 8 by 4 pixels, centred one
            // pixel above the middle. For alan (0,0,24,26) this gives cx 12 and cy 12, so the
            // points are (8,10), (12,14) and (16,10).
            int cx = alan.X + alan.Width / 2, cy = alan.Y + alan.Height / 2 - 1;
            using (Pen p = new Pen(renk, 1.5f))
            {
                g.DrawLines(p, new[] { new Point(cx - 4, cy - 2), new Point(cx, cy + 2), new Point(cx + 4, cy - 2) });
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct COMBOBOXINFO
        {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public int stateButton;
            public IntPtr hwndCombo;
            public IntPtr hwndItem;
            public IntPtr hwndList;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public bool fErase;
            public RECT rcPaint;
            public bool fRestore;
            public bool fIncUpdate;
            /// <summary>
            /// A fixed 32-byte reserved block that matches the native PAINTSTRUCT layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BolgeyiAyarla();
            // Açılan liste için koyu tema
            COMBOBOXINFO bilgi = new COMBOBOXINFO();
            // GetComboBoxInfo needs cbSize set to the structure size before the call.
            bilgi.cbSize = Marshal.SizeOf(typeof(COMBOBOXINFO));
            // Any exception from the native calls is swallowed, so the list just keeps its default
            // look.
            try
            {
                if (GetComboBoxInfo(Handle, ref bilgi) && bilgi.hwndList != IntPtr.Zero)
                {
                    // hwndList is the native drop-down list window, and only that window is themed
                    // here.
                    SetWindowTheme(bilgi.hwndList, "DarkMode_Explorer", null);
                }
            }
            catch
            {
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            BolgeyiAyarla();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Repaints the parent, since anything it draws at OkAlani must follow the control's
            // new position.
            Parent?.Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            // Only the editable DropDown style takes this path; other styles get default handling.
            if (DropDownStyle == ComboBoxStyle.DropDown)
            {
                if (m.Msg == WM_ERASEBKGND)
                {
                    using (Graphics g = Graphics.FromHdc(m.WParam))
                    using (SolidBrush fon = new SolidBrush(BackColor))
                    {
                        g.FillRectangle(fon, ClientRectangle);
                    }
                    // Returning 1 tells Windows the background is already erased.
                    m.Result = (IntPtr)1;
                    return;
                }
                if (m.Msg == WM_PAINT)
                {
                    PAINTSTRUCT ps = default(PAINTSTRUCT);
                    // BeginPaint and EndPaint validate the update region; without them Windows
                    // would keep sending WM_PAINT. base.WndProc is skipped, so the default
                    // painting does not run for this message.
                    IntPtr hdc = BeginPaint(Handle, ref ps);
                    try
                    {
                        using (Graphics g = Graphics.FromHdc(hdc))
                        using (SolidBrush fon = new SolidBrush(BackColor))
                        {
                            g.FillRectangle(fon, ClientRectangle);
                        }
                    }
                    finally
                    {
                        EndPaint(Handle, ref ps);
                    }
                    m.Result = IntPtr.Zero;
                    return;
                }
            }
            base.WndProc(ref m);
        }

        private void BolgeyiAyarla()
        {
            // Skips sizes that would give a region of zero or negative width or height.
            if (Width <= DugmeGenisligi + 2 || Height <= 2)
            {
                return;
            }
            Region eski = Region;
            // Clips one pixel off the left, top and bottom and the whole DugmeGenisligi strip on
            // the right. Example: 150 by 26 gives (1,1,125,24), which ends at x 126 = 150 - 24.
            Region = new Region(new Rectangle(1, 1, Width - DugmeGenisligi - 1, Height - 2));
            // The old region is disposed only after the new one has been assigned.
            if (eski != null)
            {
                eski.Dispose();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // A negative index means there is no item to draw, so nothing is painted.
            if (e.Index < 0)
            {
                return;
            }
            bool secili = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // ComboBoxEdit marks the closed box's display area, so the highlight colour is applied
            // only to rows in the open list.
            bool liste = (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit;
            using (SolidBrush fon = new SolidBrush(secili && liste ? SeciliRenk : BackColor))
            {
                e.Graphics.FillRectangle(fon, e.Bounds);
            }
            string metin = GetItemText(Items[e.Index]);
            // Text is inset 8 pixels from the left edge of the row.
            Rectangle alan = new Rectangle(e.Bounds.X + 8, e.Bounds.Y, e.Bounds.Width - 8, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, metin, Font, alan,
                secili && liste ? Color.White : ForeColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
        }
    }
}
