/*
 * Wraps every WinForms MessageBox.Show overload so that callers get a DialogResultEx instead of a
 * DialogResult. It also adds a parallel set of overloads that take a trailing time-out in
 * milliseconds. Each timed overload first passes the caption and time-out to
 * DialogTimeoutHelper.Setup and only then calls MessageBox.Show. The order matters because Show is
 * modal and does not return until the box is closed, so nothing placed after it could run in time.
 * Every overload, timed or not, sends the button result through
 * DialogTimeoutHelper.ConvertDialogResult. The class is static and keeps no fields of its own.
 */
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// Use the MessageBoxEx.Show methods to display modal messages rather than the built in
    /// MessageBox methods.
    /// </summary>
    public static class MessageBoxEx
    {
        // timed version. I added a number at the end to indicate time-out in milliseconds
        // OVERLOADED METHODS
        #region Overloaded methods
        /// Overloaded. Displays a message box with specified text and time-out value in milliseconds
        public static DialogResultEx Show(string text, int iTimeout)
        {
            // This overload has no caption, so Setup receives an empty string, which matches the
            // empty title that MessageBox.Show(text) displays.
            DialogTimeoutHelper.Setup("", iTimeout);
            // Show blocks here until the box is closed; its DialogResult is then converted, so
            // callers compare against DialogResultEx values rather than DialogResult.
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text));
        }

        /// Overloaded. Displays a message box with specified text, caption and time-out value in milliseconds
        public static DialogResultEx Show(string text, string caption, int iTimeout)
        {
            // Setup must run before Show because Show does not return while the box is open. The
            // same caption string goes to both calls, so Setup and the displayed box agree on the
            // title.
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption));
        }

        /// Overloaded. Displays a message box in front of the specified object and with the 
        /// specified text, caption, buttons and time-out value in milliseconds
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, int iTimeout)
        {
            // The buttons argument only changes what MessageBox displays; Setup still receives
            // just the caption and the time-out.
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons));
        }
        /// Overloaded. Displays a message box in front of the specified object and with the 
        /// specified text, caption, buttons, icon and time-out value in milliseconds
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int iTimeout)
        {
            // The icon is forwarded to MessageBox.Show only; Setup never sees it.
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon));
        }
        /// Displays a message box in front of the specified object and with the 
        /// specified text, caption, buttons, icon, default button and time-out value in milliseconds
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, int iTimeout)
        {
            // The default button is forwarded unchanged and decides which button has focus when
            // the box opens; Setup still gets only the caption and time-out.
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon, defButton));
        }
        /// Displays a message box in front of the specified object and with the 
        /// specified text, caption, buttons, icon, default button, options and time-out value in milliseconds
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options, int iTimeout)
        {
            // MessageBoxOptions pass straight through to WinForms and affect only how the box is
            // displayed, not how Setup is called.
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon, defButton, options));
        }
        /// Overloaded. Displays a message box in front of the specified object and with the 
        /// specified text and time-out value in milliseconds
        public static DialogResultEx Show(IWin32Window owner, string text, int iTimeout)
        {
            // The owner goes only to MessageBox.Show, which displays the box in front of that
            // window. Setup gets an empty caption here as well, because no caption is given.
            DialogTimeoutHelper.Setup("", iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text));
        }
        /// <summary>
        /// The owner overloads mirror the owner-less ones one for one: Setup runs first, then Show,
        /// and the same caption is passed to both.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, int iTimeout)
        {
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption));
        }
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, int iTimeout)
        {
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons));
        }
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int iTimeout)
        {
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon));
        }
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, int iTimeout)
        {
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon, defButton));
        }
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options, int iTimeout)
        {
            DialogTimeoutHelper.Setup(caption, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon, defButton, options));
        }
        /// <summary>
        /// Displays the specified text in a message box.
        /// </summary>
        public static DialogResultEx Show(string text)
        {
            // The overloads without a time-out never call Setup. They are plain MessageBox.Show
            // calls with a converted result, so code that wants DialogResultEx can use one type of
            // result everywhere.
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text));
        }
        /// <summary>
        /// Displays the specified text and caption in a message box.
        /// </summary>
        public static DialogResultEx Show(string text, string caption)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption)); ;
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, and buttons.
        /// </summary>
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, and icon.
        /// </summary>
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, icon, and default button.
        /// </summary>
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon, defButton));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, icon, default button, and options.
        /// </summary>
        public static DialogResultEx Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(text, caption, buttons, icon, defButton, options));
        }

        /// <summary>
        /// Displays a message box with the specified text.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text)
        {
            // The owner is forwarded so the box appears in front of that window; the result is
            // converted exactly as in the owner-less overloads.
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text));
        }

        /// <summary>
        /// Displays a message box with the specified text and caption.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, and buttons.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, and icon.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, icon, and default button.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon, defButton));
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, icon, default button, and options.
        /// </summary>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
        {
            return DialogTimeoutHelper.ConvertDialogResult(MessageBox.Show(owner, text, caption, buttons, icon, defButton, options));
        }

        #endregion
    }
}
