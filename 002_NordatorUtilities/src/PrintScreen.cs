/*
 * Captures the desktop, the foreground window or any window handle into a new Bitmap by copying
 * pixels from the window's device context with BitBlt. The caller owns the returned bitmap.
 */
using System;
using System.Drawing;
using Nordator.Utilities;

namespace Nordator.Utilities
{
	public class PrintScreen
	{
        public static Bitmap GrabDesktop()
        {
            return GrabWindow(Win32.GetDesktopWindow(), false);
        }
        public static Bitmap GrabActiveWindow(bool bClientOnly)
        {
            return GrabWindow( Win32.GetForegroundWindow(), bClientOnly);
        }

        public static Bitmap GrabWindow(IntPtr hWnd, bool bClientOnly)
        {
            // The client rect is relative to the client area, so its left and top are zero. The
            // window rect is in screen coordinates and includes the frame.
            Win32.RECT rc;
            rc = new Win32.RECT();
            if (bClientOnly)
                Win32.GetClientRect(hWnd, ref rc);
            else
                Win32.GetWindowRect(hWnd, ref rc);

            int width = rc.right - rc.left;
            int height = rc.bottom - rc.top;

            IntPtr hdcSrc = IntPtr.Zero;
            // The device context must match the rectangle: GetDC covers only the client area, and
            // GetWindowDC covers the whole window including the frame. That is why the copy reads
            // from origin 0,0 in both cases.
            if (bClientOnly)
                hdcSrc = Win32.GetDC(hWnd);
            else
                hdcSrc = Win32.GetWindowDC(hWnd);

            Graphics graphicsWindow = Graphics.FromHdc(hdcSrc);
            Bitmap bitmap = new Bitmap(width, height, graphicsWindow);
            Graphics graphics = Graphics.FromImage(bitmap);

            IntPtr hdcSrcCopy = graphicsWindow.GetHdc();
            IntPtr hdcDstBitaMap = graphics.GetHdc();
            Win32.BitBlt(
                hdcDstBitaMap, 0, 0, width, height, 
                hdcSrcCopy, 0, 0, Win32.TernaryRasterOperations.SRCCOPY);
            // Both Graphics HDCs are released before the window DC, because GetHdc keeps its
            // Graphics locked until ReleaseHdc is called.
            graphicsWindow.ReleaseHdc(hdcSrcCopy);
            graphics.ReleaseHdc(hdcDstBitaMap);
            graphics.Dispose();
            graphicsWindow.Dispose();

            Win32.ReleaseDC(hWnd, hdcSrc);

            return bitmap;
        }
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private PrintScreen() { }
    }
}
