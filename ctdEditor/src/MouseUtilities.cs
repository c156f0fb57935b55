/*
 * Turns the current cursor position into WPF device-independent coordinates relative to a given
 * visual. GetMousePosition reads the screen position through user32 and maps it into the client
 * area of the window hosting the visual. It then divides out the screen DPI obtained from
 * GetDPIInfo and subtracts the visual's offset inside the window's root visual. GetDPIInfo falls
 * back to 96 when the device-context calls throw.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;


namespace Bravenia.UI.Base
{
    public class MouseUtilities
    {
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        [DllImport("user32", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern Int32 GetWindowDC(IntPtr hwnd);

        [DllImport("user32", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern Int32 ReleaseDC(Int32 hwnd, IntPtr hdc);

        [DllImport("user32", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern Int32 GetDesktopWindow();

        [DllImport("gdi32", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern Int32 GetDeviceCaps(IntPtr hdc, Int32 nIndex);

        /// <summary>
        /// Two 32-bit fields in this order match the layout of the Win32 POINT that GetCursorPos
        /// and ScreenToClient fill in by reference.
        /// </summary>
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        private const Int32 DEFAULTDPI = 96;
        private const Int32 LOGPIXELSX = 88;

        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);

            double dDPI = MouseUtilities.GetDPIInfo();

            HwndSource presentationSource = (HwndSource)PresentationSource.FromVisual(relativeTo);
            if (presentationSource != null)
            {
                ScreenToClient(presentationSource.Handle, ref mouse);
                // Scales device pixels to 96-DPI units; at 144 DPI a client x of 300 becomes 300 /
                // 144 * 96 = 200, and the int cast drops any fraction.
                mouse.X = (int)(mouse.X / dDPI * DEFAULTDPI);
                mouse.Y = (int)(mouse.Y / dDPI * DEFAULTDPI);

                GeneralTransform transform = relativeTo.TransformToAncestor(presentationSource.RootVisual);
                Point offset = transform.Transform(new Point(0.0, 0.0));

                return new Point(mouse.X - offset.X,
                                 mouse.Y - offset.Y);
            }

            // A visual not connected to a window has no presentation source, so the origin is
            // returned.
            return new Point(0.0, 0.0);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static double GetDPIInfo()
        {
            IntPtr hwnd = IntPtr.Zero;
            IntPtr hdc = IntPtr.Zero;
            // Any exception leaves this at 96, since it is assigned only after GetDeviceCaps
            // returns.
            double dDPI = (double)DEFAULTDPI;

            try
            {
                hwnd = new IntPtr(GetDesktopWindow());
                hdc = new IntPtr(GetWindowDC(hwnd));
                dDPI = (double)GetDeviceCaps(hdc, LOGPIXELSX);
            }
            catch
            {
            }
            finally
            {
                if (IntPtr.Zero != hdc)
                {
                    int ret = ReleaseDC(GetDesktopWindow(), hdc);
                }
            }

            return dDPI;
        }

    }
}
