/*
 * Checks the application helpers: AppHelper must pass errors and user-validation requests to the
 * delegates given at construction, and MouseKeybMonitor, as an IMessageFilter, must raise its
 * activity events only for real input. One test drives a live X display through XTest and pumps
 * the message loop until the events arrive. The other feeds made-up messages straight into
 * PreFilterMessage to pin down which messages count. The live test adds the monitor as a filter,
 * so it removes the filter and closes the display in finally.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ApplicationHelpersTests
    {
        [Fact]
        public void U45_AppHelperHandsOnErrorsAndValidation()
        {
            Exception handled = null;
            object state = null;
            bool? validated = null;
            // The validator reports success exactly when the medico argument is null and hands
            // userState back, so passing null and "token" should yield true and "token".
            var app = new AppHelper("Clinica", e => handled = e, (medico, userState, callback) => callback(medico == null, userState));

            var error = new InvalidOperationException("failed");
            app.HandleError(error);
            app.ValidateUser(null, "token", (ok, st) => { validated = ok; state = st; });

            Assert.Equal("Clinica", app.AppName);
            // Assert.Same proves the handler got the very exception instance passed in, not a
            // wrapper.
            Assert.Same(error, handled);
            Assert.True(validated);
            Assert.Equal("token", state);
        }

        // The X test extension makes the X server (Xvfb under test.sh) deliver real pointer and
        // key events, which reach the application's message filters as WM_ messages.
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int isPress, UIntPtr delay);

        /// <summary>
        /// Runs the message loop in 10 ms steps for at most 300 rounds, about three seconds plus
        /// event time, until done is true. It returns done's final value so callers can assert on
        /// it.
        /// </summary>
        private static bool PumpUntil(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        [Fact]
        public void U44_MonitorSeesMouseAndKeyActivityOnceAdded()
        {
            var monitor = new MouseKeybMonitor();
            int mouse = 0, keys = 0;
            monitor.MouseActivity += (s, e) => mouse++;
            monitor.KeyActivity += (s, e) => keys++;
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            Assert.NotEqual(IntPtr.Zero, display);
            // The monitor sees messages only after it is added as a filter; the finally removes it
            // so it stops receiving messages after the test.
            Application.AddMessageFilter(monitor);
            try
            {
                using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), Size = new Size(300, 200) })
                {
                    var box = new TextBox();
                    form.Controls.Add(box);
                    form.Show();
                    form.Activate();
                    box.Focus();
                    // Waiting for focus makes the key events below land in this form's text box.
                    PumpUntil(() => box.Focused);

                    Point p = form.PointToScreen(new Point(100, 100));
                    // Screen -1 asks XTest for the current screen; the point is inside the form,
                    // so the motion reaches it.
                    XTestFakeMotionEvent(display, -1, p.X, p.Y, UIntPtr.Zero);
                    // XFlush sends the queued fake events to the server; without it they could sit
                    // in the client buffer and the pump would time out.
                    XFlush(display);
                    Assert.True(PumpUntil(() => mouse > 0), "no mouse activity");

                    uint keycode = XKeysymToKeycode(display, (IntPtr)0x61); // XK_a
                    // A press (1) followed by a release (0) of the same keycode makes one full
                    // keystroke.
                    XTestFakeKeyEvent(display, keycode, 1, UIntPtr.Zero);
                    XTestFakeKeyEvent(display, keycode, 0, UIntPtr.Zero);
                    XFlush(display);
                    Assert.True(PumpUntil(() => keys > 0), "no key activity");
                    form.Close();
                }
            }
            finally
            {
                Application.RemoveMessageFilter(monitor);
                XCloseDisplay(display);
            }
        }

        [Fact]
        public void U44_OnlyRealMovesButtonPressesAndKeyDownsCount()
        {
            // Held as IMessageFilter so PreFilterMessage is called through the interface, as
            // Application calls it.
            IMessageFilter monitor = new MouseKeybMonitor();
            int mouse = 0, keys = 0;
            ((MouseKeybMonitor)monitor).MouseActivity += (s, e) => mouse++;
            ((MouseKeybMonitor)monitor).KeyActivity += (s, e) => keys++;
            Func<int, int, bool> send = (msg, lParam) =>
            {
                var m = Message.Create(IntPtr.Zero, msg, IntPtr.Zero, (IntPtr)lParam);
                return monitor.PreFilterMessage(ref m);
            };

            // False means the monitor lets the message through. Repeating the same lParam is not a
            // move, and button-up and double-click do not count, so mouse stays at 1.
            Assert.False(send(0x200, 0x00050005));  // WM_MOUSEMOVE
            send(0x200, 0x00050005);                // same place again
            send(0x202, 0);                         // WM_LBUTTONUP
            send(0x203, 0);                         // WM_LBUTTONDBLCLK
            Assert.Equal(1, mouse);
            send(0x201, 0);                         // WM_LBUTTONDOWN
            send(0x204, 0);                         // WM_RBUTTONDOWN
            send(0x200, 0x00060005);
            // Two button presses plus a move to a different lParam take the count from 1 to 4.
            Assert.Equal(4, mouse);
            // Only WM_KEYDOWN counts, and the monitor does not swallow it.
            Assert.False(send(0x100, 0));           // WM_KEYDOWN
            send(0x101, 0);                         // WM_KEYUP
            Assert.Equal(1, keys);
        }
    }
}
