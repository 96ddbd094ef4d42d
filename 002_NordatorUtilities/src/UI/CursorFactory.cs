/*
 * Builds a Cursor from a cursor file or from the bytes of a stream, using native user32 calls.
 * Both helpers return the caller's default cursor when the native call returns a zero handle or
 * any exception occurs, so neither throws to the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    /// <summary>
    /// Creates cursors from files and streams.
    /// </summary>
    public class CursorFactory
    {
        /// <summary>
        /// Create a Cursor from a ANI, CUR, and ICO file
        /// </summary>
        public static Cursor Create(string filename,Cursor defaultCur)
        {
            IntPtr ptr; 
            try
            {
                // LoadCursorFromFileW returns a zero handle when it cannot load the file, and the
                // method then falls through to the default cursor.
                ptr = NativeMethods.LoadCursorFromFile(filename);               
                if(!IntPtr.Zero.Equals(ptr))
                {
                    return new Cursor(ptr);
                }
            }
            catch
            {}
            return defaultCur;            
        }

        public static Cursor Create(Stream cursorStream,Cursor defaultCur)
        {
            IntPtr ptr;
            Cursor cur = defaultCur;
            try
            {
                // The buffer is sized from Length and filled by a single Read. An empty stream
                // leaves bytes[0] out of range; the exception is caught, and the default cursor is
                // returned.
                byte [] bytes = new byte [cursorStream.Length];
                cursorStream.Read(bytes,0,bytes.Length);
                // Passing 0 for fIcon asks the native call for a cursor rather than an icon; the
                // first array element is passed by reference so the native side receives the whole
                // buffer.
                ptr = NativeMethods.CreateIconFromResource(ref bytes[0],bytes.Length, 0, 0x30000);
                if(!IntPtr.Zero.Equals(ptr))
                {
                    cur = new Cursor(ptr);
                }
            }
            catch
            {}
            return cur;
        }

        static class NativeMethods
        {
                
            //using the built-in marshalling.
            [DllImport("user32.dll", EntryPoint="LoadCursorFromFileW", CharSet=CharSet.Unicode)]
                internal static extern IntPtr LoadCursorFromFile(string str);
            
            [DllImport ("user32.dll", EntryPoint="CreateIconFromResource")]
            internal static extern IntPtr CreateIconFromResource
                (ref byte presbits, int dwResSize, Int32 fIcon, Int32 dwVer);
        }        
    }
}
