/*
 * Reports the screen DPI, measured once and cached, and the vertical scaling factor relative to 96
 * DPI.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace Nordator.Utilities.SystemManagement
{
    public static class ScreenUtil
    {
        public static float ScalingFactor
        {
            get
            {
                // For example, a vertical DPI of 144 gives 1.5.
                return ScreenDpi.Height / 96f;
            }
        }

        private static SizeF dpi = SizeF.Empty;
        public static SizeF ScreenDpi
        {
            get
            {
                // The desktop Graphics is created and read only while dpi is still Empty.
                if (dpi.Equals(SizeF.Empty))
                    using (var screen = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        dpi = new SizeF(screen.DpiX, screen.DpiY);
                    }
                return dpi;
            }
        }
    }
}
