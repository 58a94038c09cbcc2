/*
 * Reads display metrics through GDI device contexts. GetSystemDpi queries the screen's logical
 * pixels per inch on each axis, and IsDifferentFont compares both against 96 to detect a
 * non-default DPI setting. getScalingFactor derives a scale by dividing the desktop's physical
 * vertical resolution by its logical one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Common
{
    public class Dpi
    {
        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        private float getScalingFactor()
        {
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();

            int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);

            // Example: a physical height of 2160 over a logical height of 1440 gives 1.5.
            float ScreenScalingFactor = (float)PhysicalScreenHeight / (float)LogicalScreenHeight;

            return ScreenScalingFactor; // 1.25 = 125%
        }

        static readonly int LOGPIXELSX = 88;
        static readonly int LOGPIXELSY = 90;

        public static Point GetSystemDpi()
        {
            Point res;
            res = new Point();
            // The screen DC from GetDC with a null window must be handed back with ReleaseDC, done
            // below before returning.
            IntPtr hDCScreen = GetDC(IntPtr.Zero);

            res.X = GetDeviceCaps(hDCScreen, LOGPIXELSX);
            res.Y = GetDeviceCaps(hDCScreen, LOGPIXELSY);

            ReleaseDC(IntPtr.Zero, hDCScreen);
            return res;
        }

        public static bool IsDifferentFont()
        {
            Point res = GetSystemDpi();
            // True if either axis differs from 96, for example 120 on each axis at 125% scaling.
            return res.X != 96 || res.Y != 96;
        }
    }
}
