/*
 * Reads a string registry value from a chosen 32- or 64-bit registry view by calling the Win32
 * registry functions directly. RegHive supplies predefined hive handles and RegSAM the access and
 * view flags. RegistryWOW6432 opens the key, queries one value and always closes the key again.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Nordator.Utilities
{
    public static class RegistryKeyEx
    {
        public static class RegHive
        {
            public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
            public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        }

        /// <summary>
        /// The WOW64_64Key and WOW64_32Key bits pick the registry view and are ORed with an access
        /// right such as QueryValue.
        /// </summary>
        public enum RegSAM
        {
            QueryValue = 0x0001,
            SetValue = 0x0002,
            CreateSubKey = 0x0004,
            EnumerateSubKeys = 0x0008,
            Notify = 0x0010,
            CreateLink = 0x0020,
            WOW64_64Key = 0x0100,
            WOW64_32Key = 0x0200,
            WOW64_Res = 0x0300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f
        }

        public static class RegistryWOW6432
        {
            [DllImport("Advapi32.dll")]
            static extern uint RegOpenKeyEx(
                        UIntPtr hKey,
                        string lpSubKey,
                        uint ulOptions,
                        int samDesired,
                        out int phkResult);

            [DllImport("Advapi32.dll")]
            static extern uint RegCloseKey(
                        int hKey);

            [DllImport("advapi32.dll")]
            public static extern int RegQueryValueEx(
                int hKey, string lpValueName,
                int lpReserved, ref uint lpType,
                StringBuilder lpData, ref uint lpcbData);

            public static string GetRegKey64(UIntPtr inHive, String inKeyName, String inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
            }

            /// <summary>
            /// Does the same lookup as GetRegKey64 but forces the 32-bit view.
            /// </summary>
            public static string GetRegKey32(UIntPtr inHive, String inKeyName, String inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
            }

            public static string GetRegKey64(UIntPtr inHive, String inKeyName, RegSAM in32or64key, String inPropertyName)
            {
                int hkey = 0;

                try
                {
                    // Only query access plus the view bit is requested, and any nonzero status,
                    // such as a missing key, returns null.
                    uint lResult = RegistryKeyEx.RegistryWOW6432.RegOpenKeyEx(inHive, inKeyName, 0, (int)RegSAM.QueryValue | (int)in32or64key, out hkey);
                    if (lResult != 0)
                        return null;

                    uint lpRegKeyType = 0;
                    // lpcbData carries the buffer size in and the written size out, which is why
                    // it is passed by ref.
                    uint lpcbData = 1024;
                    StringBuilder lpData = new StringBuilder(1024);
                    // A failed query, such as an absent value or one larger than the buffer, and a
                    // value of no string type (REG_SZ 1, REG_EXPAND_SZ 2, REG_MULTI_SZ 7) also
                    // return null.
                    if (RegistryKeyEx.RegistryWOW6432.RegQueryValueEx(hkey, inPropertyName, 0, ref lpRegKeyType, lpData, ref lpcbData) != 0 || (lpRegKeyType != 1 && lpRegKeyType != 2 && lpRegKeyType != 7))
                        return null;
                    return lpData.ToString();
                }
                finally
                {
                    // hkey stays 0 when the open failed, so only a handle that was actually opened
                    // is closed, including when an exception occurs.
                    if (hkey != 0)
                        RegistryKeyEx.RegistryWOW6432.RegCloseKey(hkey);
                }
            }
        }
    }
}
