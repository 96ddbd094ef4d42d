/*
 * Mirrors the Windows TOKEN_PRIVILEGES, LUID_AND_ATTRIBUTES and LUID structures with sequential
 * layout and packing 1, so the fields sit in native order. RestartOptions values 0, 1, 2 and 8
 * equal the ExitWindowsEx log-off, shutdown, reboot and power-off flags. Suspend and Hibernate use
 * negative numbers outside those flags.
 */
using System.Runtime.InteropServices;

namespace Nordator.Utilities.SystemManagement
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]

    internal struct TOKEN_PRIVILEGES
    {
        public int PrivilegeCount;
        /// <summary>
        /// A single entry, so this layout holds exactly one privilege, with PrivilegeCount set to
        /// match.
        /// </summary>
        public LUID_AND_ATTRIBUTES Privileges;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]

    internal struct LUID_AND_ATTRIBUTES
    {
        public LUID pLuid;
        public int Attributes;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]

    internal struct LUID
    {
        /// <summary>
        /// The 64-bit locally unique identifier is split into two 32-bit halves.
        /// </summary>
        public int LowPart;
        public int HighPart;
    }
    public enum RestartOptions
    {
        LogOff = 0,
        PowerOff = 8,
        Reboot = 2,
        ShutDown = 1,
        Suspend = -1,
        Hibernate = -2
    }
}
