using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    internal class DialogTimeoutHelper
    {
        // Return type for HookProc
        delegate IntPtr HookProc(Int32 nCode, IntPtr wParam, IntPtr lParam);
        // Return type for TimerProc
        delegate void TimerProc(IntPtr hWnd, UInt32 uMsg, UIntPtr nIDEvent, UInt32 dwTime);

        /// <summary>
        /// Used to unpack message information on native hook
        /// </summary>
        struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        };

        // Definition of native methods used
        static class NativeMethods
        {
            [DllImport("User32.dll")]
            public static extern UIntPtr SetTimer(IntPtr hWnd, int nIDEvent, uint uElapse, TimerProc lpTimerFunc);

            [DllImport("User32.dll")]
            public static extern int KillTimer(IntPtr hWnd, int nIDEvent);

            [DllImport("User32.dll")]
            public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

            //Sets a windows hook and returns a handle to this hook.
            [DllImport("user32.dll")]
            public static extern IntPtr SetWindowsHookEx(
                          int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

            //Unhooks the windows hook.
            [DllImport("user32.dll")]
            public static extern int UnhookWindowsHookEx(IntPtr idHook);

            // Gets the next hook in the chain.
            [DllImport("user32.dll")]
            public static extern IntPtr CallNextHookEx(
                    IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

            //Get the length of the message in a dialog
            [DllImport("user32.dll")]
            public static extern int GetWindowTextLength(IntPtr hWnd);

            //Get the caption of the specified window
            [DllImport("user32.dll")]
            public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxLength);

            //Set the caption of the specified window
            [DllImport("user32.dll")]
            public static extern bool SetWindowText(IntPtr hWnd, string lpString);

            //Closes the dialog
            [DllImport("user32.dll")]
            public static extern int EndDialog(IntPtr hDlg, IntPtr nResult);
        }

        ///<summary>Type of hook we will create</summary>
        const int WH_CALLWNDPROCRET = 12;

        #region Windows API Message constants

        const int WM_DESTROY = 2;
        const int WM_INITDIALOG = 272;
        const int WM_TIMER = 275;
        const int WM_USER = 1024;
        const int DM_GETDEFID = WM_USER + 0;

        #endregion

        /// <summary>Identifier of our timer</summary>
        const int TimerID = 42;//0x0000002A;

        #region Hook related fields

        static HookProc hookProc;
        static TimerProc hookTimer;
        static int hookTimeout = 0;
        static int hookElapsed = 0;
        static string hookCaption = null;
        static IntPtr hHook = IntPtr.Zero;
        static bool bTimeout = false;
        private static string sHookTimeoutMessage = DEFAULT_TimeoutMessage;

        #endregion

        #region Methods

        # region Convert and clean the API datatypes and constants


        /// <summary>
        /// Convert message box return value - clean up the timer results
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        internal static DialogResultEx ConvertDialogResult(System.Windows.Forms.DialogResult result)
        {
            DialogResultEx drRes = DialogResultEx.None;
            switch (result)
            {
                case System.Windows.Forms.DialogResult.Abort:
                    drRes = DialogResultEx.Abort;
                    break;
                case System.Windows.Forms.DialogResult.Cancel:
                    drRes = DialogResultEx.Cancel;
                    break;
                case System.Windows.Forms.DialogResult.Ignore:
                    drRes = DialogResultEx.Ignore;
                    break;
                case System.Windows.Forms.DialogResult.No:
                    drRes = DialogResultEx.No;
                    break;
                case System.Windows.Forms.DialogResult.OK:
                    drRes = DialogResultEx.OK;
                    break;
                case System.Windows.Forms.DialogResult.Retry:
                    drRes = DialogResultEx.Retry;
                    break;
                case System.Windows.Forms.DialogResult.Yes:
                    drRes = DialogResultEx.Yes;
                    break;
                default:
                    drRes = DialogResultEx.None;
                    break;
            }

            // The flag is cleared once read, so it reaches only the dialog that timed out.
            DialogResultEx timeout = bTimeout ? DialogResultEx.Timeout : DialogResultEx.None;
            bTimeout = false;
            return drRes | timeout;
        }

        #endregion

        #region Hook management

        static DialogTimeoutHelper()
        {
            hookProc
                = new HookProc(MessageBoxHookProc);
            hookTimer
                = new TimerProc(MessageBoxTimerProc);
        }


        /// <summary>
        /// Message used when formating the message box message.
        /// Defaults to DEFAULT_TimeoutMessage
        /// </summary>
        public static string FormatTimeoutMessage
        {
            get { return sHookTimeoutMessage; }
            set { sHookTimeoutMessage = value; }
        }

        /// <summary>
        /// Ensure that all hooks are disposed
        /// </summary>
        /// <param name="caption">Caption to look for - optional</param>
        /// <param name="iTimeout">Timeout in seconds</param>
        internal static void Setup(String caption, int iTimeout)
        {
            if (iTimeout <= 0)
                return;

            if (hHook != IntPtr.Zero)
            {
                try
                {
                    NativeMethods.UnhookWindowsHookEx(hHook);
                }
                catch { }
                hHook = IntPtr.Zero;
            }

#if DEBUG
            Debug.WriteLine(String.Format("Hook for caption {0}", caption));
#endif

            //Set up and initialize our hook
            hookTimeout = iTimeout * 1000;
            hookElapsed = 0;
            hookCaption = caption;
            bTimeout = false;

            hHook
                    = NativeMethods.SetWindowsHookEx(
                                WH_CALLWNDPROCRET,
                                hookProc,
                                IntPtr.Zero,
                                GetCurrentThreadID());
        }

        /// <summary>
        /// Look for the current threadid
        /// </summary>
        /// <returns>The thread ID</returns>
        static int GetCurrentThreadID()
        {
            return AppDomain.GetCurrentThreadId();
        }

        #endregion

        # region Hook and Timer procedures

        /// <summary>
        /// The hook procedure
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        static IntPtr MessageBoxHookProc(Int32 nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode < 0)
            {
                return NativeMethods.CallNextHookEx(hHook, nCode, wParam, lParam);
            }

            //Marshall the data from the callback.
            CWPRETSTRUCT msg = (CWPRETSTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
            IntPtr hook = hHook;
            if (hHook != IntPtr.Zero)
            {
                if (msg.message == (uint)DialogTimeoutHelper.WM_INITDIALOG)
                {
                    int nLength = NativeMethods.GetWindowTextLength(msg.hwnd);

                    StringBuilder sbCaption = new StringBuilder(nLength + 1);

                    NativeMethods.GetWindowText(msg.hwnd, sbCaption, sbCaption.Capacity);

                    if (String.IsNullOrEmpty(hookCaption))
                    {
                        hookCaption = sbCaption.ToString();
                    }

                    if (hookCaption == sbCaption.ToString())
                    {
                        //Success, now set the timer
#if DEBUG
                        Debug.WriteLine(String.Format("Message Proc setting timer for window '{0}'", msg.hwnd));
#endif
                        NativeMethods.SetTimer(msg.hwnd, DialogTimeoutHelper.TimerID, 1000, hookTimer);

                        //The timer will handle unhooking
                        NativeMethods.UnhookWindowsHookEx(hHook);
                        hHook = IntPtr.Zero;
                    }
                }
            }
            //Inform next chain hook
            return NativeMethods.CallNextHookEx(hook, nCode, wParam, lParam);
        }


        public const String DEFAULT_TimeoutMessage = "faltam {0} segundos...";

        /// <summary>
        /// Every 1 second updates the countdown; once the timeout is reached answers the dialog with its current default ID.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="uMsg"></param>
        /// <param name="nIDEvent"></param>
        /// <param name="dwTime"></param>
        static void MessageBoxTimerProc(IntPtr hWnd, UInt32 uMsg, UIntPtr nIDEvent, UInt32 dwTime)
        {
#if DEBUG
            Debug.WriteLine(String.Format("nIDEvent={0}", nIDEvent));
#endif
            if ((int)nIDEvent == DialogTimeoutHelper.TimerID)
            {
                hookElapsed += 1000;

                if (hookElapsed >= hookTimeout)
                {
#if DEBUG
                    Debug.WriteLine("Killing window");
#endif
                    //Killing the timer
                    NativeMethods.KillTimer(hWnd, TimerID);
                    //Querying the current default ID
                    Int16 nDefID = (Int16)NativeMethods.SendMessage(hWnd, DM_GETDEFID, IntPtr.Zero, IntPtr.Zero).ToInt32();


                    NativeMethods.EndDialog(hWnd, (IntPtr)nDefID);
                    bTimeout = true;
                }
                else
                {
                    // update countdown
                    if (!String.IsNullOrEmpty(sHookTimeoutMessage))
                    {
                        if (hookTimeout - hookElapsed < 60000)
                        {
                            string currentMessage
                                    = hookCaption + " - " + String.Format(sHookTimeoutMessage, (hookTimeout - hookElapsed) / 1000);
                            NativeMethods.SetWindowText(hWnd, currentMessage);
                        }
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
