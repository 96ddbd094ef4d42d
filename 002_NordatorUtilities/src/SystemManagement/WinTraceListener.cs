/*
 * Routes System.Diagnostics.Trace output into the floating frmTraceListener window, with at most
 * one such listener, found through Current. Attach either registers a new listener, whose private
 * constructor opens the window, or shows the existing one again. Detach unregisters the listener,
 * closes the window, raises Closed and disposes it. Writes from worker threads reach the window's
 * UI thread through BeginInvoke, and closing the window detaches the listener.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.SystemManagement
{
    public class WinTraceListener : TraceListener
    {
        private frmTraceListener frm;
        public event EventHandler Closed;

        public static void Attach()
        {
            var l = Current;
            if (l == null)
            {
                Trace.Listeners.Add(new WinTraceListener());
            }
            else
            {
                l.Show();
            }
        }

        public static void Detach()
        {
            try
            {
                var l = Current;
                if (l != null)
                {
                    // Removing the listener before closing and disposing is what ends the chain of
                    // calls. The form's FormClosed handler and Dispose both call Detach again, and
                    // those calls find Current null and return.
                    Trace.Listeners.Remove(l);
                    if (l.frm != null && !l.frm.IsDisposed)
                    {
                        l.frm.Close();
                    }
                    l.frm = null;
                    l.OnClosed();
                    l.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        public static WinTraceListener Current
        {
            get
            {
                return Trace.Listeners.OfType<WinTraceListener>().FirstOrDefault();
            }
        }

        private WinTraceListener()
            : base()
        {
            Show();
        }

        protected void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        public override void WriteLine(string message)
        {
            // Off the UI thread, the call re-enters this method through BeginInvoke, which queues
            // it on the form's thread without making the caller wait.
            if (frm.InvokeRequired)
            {
                var d = new AddMessageCallback(WriteLine);
                frm.BeginInvoke(d, new object[] { message });
            }
            else
            {
                frm.AddLine(message);
            }
        }
        public void WriteLine(DateTime hora, string message)
        {
            if (frm.InvokeRequired)
            {
                var d = new AddMessageWithHourCallback(WriteLine);
                frm.BeginInvoke(d, new object[] { hora, message });
            }
            else
            {
                frm.AddLine(hora, message);
            }
        }

        public override void Write(string message)
        {
            // Null or empty text is ignored. Other text is appended to the top row rather than
            // starting a new one.
            if (string.IsNullOrEmpty(message))
                return;

            if (frm.InvokeRequired)
            {
                var d = new AddMessageCallback(Write);
                frm.BeginInvoke(d, new object[] { message });
            }
            else
            {
                frm.AddToCurrentLine(message);
            }
        }

        public void Show()
        {
            if (frm == null)
            {
                frm = new frmTraceListener();
                // Places the window in the bottom-right corner of the primary screen's working
                // area.
                frm.Top = Screen.PrimaryScreen.WorkingArea.Bottom - frm.Height;
                frm.Left = Screen.PrimaryScreen.WorkingArea.Right - frm.Width;
                frm.TopMost = true;
                frm.FormClosed += (a, b) => Detach();
            }
            frm.Show();
            frm.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            Detach();
            base.Dispose(disposing);
        }

        private delegate void AddMessageCallback(string message);
        private delegate void AddMessageWithHourCallback(DateTime hora, string message);
    }
}
