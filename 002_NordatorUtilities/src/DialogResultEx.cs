/*
 * Each value is a distinct bit, so results can be combined and tested with bitwise operators; None
 * is zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordator.Utilities
{
    [ComVisible(true)]
    [Flags]
    public enum DialogResultEx
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 4,
        Retry = 8,
        Ignore = 16,
        Yes = 32,
        No = 64,
        Timeout = 128
    }
}
