/*
 * Windows API declarations shared by the library: window handles and text, device contexts and
 * BitBlt for screen capture, combo box and list box messages, thread window enumeration and the
 * avicap32 capture window. MakeLong and GetManagedRectangle convert between the native and managed
 * forms of a message parameter and a rectangle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// SW_RESTORE is the standard nCmdShow value that ShowWindowAsync takes to bring a minimised
    /// window, as IsIconic reports it, back to its normal size and position.
    /// </summary>
    public static class Win32
    {
        public const int SW_RESTORE = 9;
        public const uint WM_COMMAND = 0x0111;
        /// <summary>
        /// With wParam 1 the combo box opens its list, and with 0 it closes it. DropDownCombo below
        /// sends it with 1.
        /// </summary>
        public const uint CB_SHOWDROPDOWN = 0x014F;
        /// <summary>
        /// Fills the RECT passed in lParam with the bounds of the list box item whose index is in
        /// wParam. GetManagedRectangle turns that RECT into a Rectangle.
        /// </summary>
        public const uint LB_GETITEMRECT = 0x0198;
        /// <summary>
        /// The capture messages are offsets from WM_USER (0x0400). They go to the window that
        /// capCreateCaptureWindowA returns: CONNECT and DISCONNECT attach and release a capture
        /// driver, and EDIT_COPY puts the current frame on the clipboard.
        /// </summary>
        public const uint WM_CAP_DRIVER_CONNECT = 0x0400 + 10;
        public const uint WM_CAP_DRIVER_DISCONNECT = 0x0400 + 11;
        public const uint WM_CAP_EDIT_COPY = 0x0400 + 30;

        /// <summary>
        /// Sequential layout keeps the four fields in the native order. They are edges, not a size:
        /// right and bottom lie just past the area, so its width is right - left.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// SRCCOPY makes BitBlt copy the source pixels to the destination unchanged.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020
        }

        /// <summary>
        /// Callback for EnumThreadWindows, called once per top-level window of the thread.
        /// Returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);
        [DllImport("user32.dll")]
        public static extern bool InvalidateRect(IntPtr hWnd, ref RECT rect, int bErase);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, IntPtr nIndex);
        [DllImport("user32.dll")]
        public static extern bool EnumThreadWindows(uint dwThreadId, EnumWindowsProc lpfn, IntPtr lParam);
        /// <summary>
        /// At most nMaxCount - 1 characters plus a terminator are copied, so the StringBuilder
        /// needs at least that capacity. The return value is the number of characters copied.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);
        /// <summary>
        /// This is the ANSI export, so the window name is marshalled as an ANSI string. The parent
        /// handle and the result are plain ints, and a result of 0 means no window was created.
        /// </summary>
        [DllImport("avicap32.dll")]
        public static extern int capCreateCaptureWindowA(string lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, int hWndParent, int nID);

        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
        /// </summary>
        public static bool Is64BitProcess
        {
            get { return IntPtr.Size == 8; }
        }

        /// <summary>
        /// Packs two words into one message parameter. The low word is masked to 16 bits so that a
        /// negative value cannot spill into the high word. For example, MakeLong(5, 1) gives (1
        /// &lt;&lt; 16) | 5 = 65541, and MakeLong(-1, 0) gives 0xFFFF = 65535.
        /// </summary>
        public static int MakeLong(int low, int high)
        {
            return (high << 16) | (low & 0xFFFF);
        }

        /// <summary>
        /// FromLTRB takes edges, so a RECT of 10, 20, 110, 70 becomes a rectangle 100 wide and 50
        /// high at (10, 20).
        /// </summary>
        public static Rectangle GetManagedRectangle(RECT r)
        {
            return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
        }

        /// <summary>
        /// Opens the drop-down list of a combo box
        /// </summary>
        public static void DropDownCombo(ComboBox combo)
        {
            // Reading combo.Handle creates the native window if it does not exist yet. SendMessage
            // returns only once the combo box has handled the message.
            SendMessage(combo.Handle, CB_SHOWDROPDOWN, (IntPtr)1, IntPtr.Zero);
        }
    }
}

/// <summary>
/// Combo box notification codes sent to the parent in the high word of WM_COMMAND's wParam
/// </summary>
public enum NotifyCodes
{
    /// <summary>
    /// CBN_SELCHANGE is sent when the selection of the list changes. It sits outside the namespace,
    /// so it is reachable without a using directive.
    /// </summary>
    CBN_SELCHANGE = 1
}
