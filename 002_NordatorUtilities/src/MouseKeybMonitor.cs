/*
 * Watches the application's message stream and raises MouseActivity or KeyActivity when the user
 * moves the mouse, presses a button or presses a key. It sees messages only after it is registered
 * with Application.AddMessageFilter. Only a real change of pointer position counts as movement.
 */
using System;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// Monitors keyboard and mouse activity
    /// </summary>
    public class MouseKeybMonitor : IMessageFilter
    {
        public event EventHandler MouseActivity;
        public event EventHandler KeyActivity;

        private void OnMouseActivity()
        {
            if (MouseActivity != null)
                MouseActivity(this, EventArgs.Empty);
        }

        private void OnKeyActivity()
        {
            if (KeyActivity != null)
                KeyActivity(this, EventArgs.Empty);
        }

        /// <summary>
        /// Holds the last WM_MOUSEMOVE LParam, in which Windows packs the x and y coordinates; it
        /// is zero until the first move arrives.
        /// </summary>
        int lastMousePos = 0;

        #region IMessageFilter Members

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x200: // WM_MOUSEMOVE
                    // WM_MOUSEMOVE can repeat without any real movement, so an event fires only
                    // when the packed position differs from the last one.
                    if (lastMousePos != (int)m.LParam.ToInt64())
                    {
                        lastMousePos = (int)m.LParam.ToInt64();
                        OnMouseActivity();
                    }
                    break;

                case 0x201: // WM_LBUTTONDOWN
                case 0x204: // WM_RBUTTONDOWN
                    OnMouseActivity();
                    break;

                case 0x100: // WM_KEYDOWN
                    OnKeyActivity();
                    break;

                case 0x202: // WM_LBUTTONUP
                case 0x203: // WM_LBUTTONDBLCLK
                    // do nothing
                    break;
            }
            // Returning false lets every message continue to its control; the filter only
            // observes.
            return false;
        }

        #endregion
    }

}
