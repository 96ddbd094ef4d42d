/*
 * Looks for another process with a given name and can bring its main window forward. Every
 * overload funnels into the three-argument AlreadyRunning. The overloads without a name take the
 * current process's name and id, so the caller's own process is skipped, while the overloads that
 * take a name pass no id and so skip nothing. The first matching process is returned, or null when
 * none is found.
 */
using System.Diagnostics;
using System;

namespace Nordator.Utilities.SystemManagement
{
    /// <summary>
    /// Provides helper methods for determining if an application is already running, with methods 
    /// to find other instances already running and/or bring those instances to the front of the screen.
    /// </summary>
    public static class ApplicationRunningHelper
    {
      
        /// <summary>
        /// Determines if the application is running specifying the name and Id of the process to look for.
        /// </summary>
        /// <param name="processName">name of the process to look for.</param>
        /// <param name="processId">Id of the process to look for.</param>
        /// <param name="bringToFront">true to bring the alreay running instance to the front of the screen, otherwise false.</param>
        public static Process AlreadyRunning(string processName, int? processId, bool bringToFront)
        {
            // Only the first process that survives the id check is used; any further matches are
            // never looked at.
            foreach (Process p in Process.GetProcessesByName(processName))
            {
                // Ignore the current process
                if (processId.HasValue && p.Id == processId.Value)
                {
                    continue;
                }

                if (bringToFront)
                {
                    // When Win32.IsIconic reports true, the window is restored with SW_RESTORE
                    // before SetForegroundWindow, so a minimised instance becomes visible rather
                    // than only gaining focus.
                    IntPtr hWnd = p.MainWindowHandle;
                    if (Win32.IsIconic(hWnd))
                        Win32.ShowWindowAsync(hWnd, Win32.SW_RESTORE);
                    Win32.SetForegroundWindow(hWnd);
                }

                return p;
            }
            return null;
        }

        /// <summary>
        /// Determines if the application is running by default using the current process as the criteria and bringing the running instance to the front.
        /// </summary>
        public static Process AlreadyRunning()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Passing the current id keeps this process from finding itself; with two copies
            // running, each copy gets the other copy's Process back.
            return AlreadyRunning(currentProcess.ProcessName, currentProcess.Id, true);
        }

        /// <summary>
        /// Determines if the application is running specifying the name of the process and bringing the running instance to the front.
        /// </summary>
        public static Process AlreadyRunning(string processName)
        {
            // With no id, a process of this name that is the caller itself can be returned.
            return AlreadyRunning(processName, null, true);
        }

        /// <summary>
        /// Determines if the application is running by default using the current process as the criteria and a value indicatig if the running instance should be brought to the front.
        /// </summary>
        /// <param name="bringToFront">true to bring the alreay running instance to the front of the screen, otherwise false.</param>
        public static Process AlreadyRunning(bool bringToFront)
        {
            Process currentProcess = Process.GetCurrentProcess();
            return AlreadyRunning(currentProcess.ProcessName, currentProcess.Id, bringToFront);
        }

        /// <summary>
        /// Determines if the application is running specifying the name of the process and a value indicatig if the running instance should be brought to the front.
        /// </summary>        
        /// <param name="processName">name of the process to look for.</param>
        /// <param name="bringToFront">true to bring the alreay running instance to the front of the screen, otherwise false.</param>
        public static Process AlreadyRunning(string processName, bool bringToFront)
        {
                return AlreadyRunning(processName, null, bringToFront);
        }
    }
}
