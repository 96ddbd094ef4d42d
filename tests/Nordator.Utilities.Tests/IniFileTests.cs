/*
 * Checks IniFile round trips and the registry views. The first test writes strings, numbers,
 * booleans and enum-named sections and keys through one IniFile. It reads them back through a
 * second instance on the same path, so the values must come from the file. It also checks the
 * defaults returned for missing sections and keys and for text that is not a number. The second
 * test writes a value with special characters through the platform registry and reads it back
 * through the 64-bit and 32-bit views, using differently cased paths and names.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class IniFileTests
    {
        enum Section { Window }
        enum Key { Maximized, Top }

        [Fact]
        public void U42_WritesAndReadsBackValuesMissingKeyGivesDefault()
        {
            // A fresh GUID name keeps runs apart; the finally block deletes the file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            try
            {
                var ini = new IniFile(path);
                ini.WriteValue("Main", "Name", "first");
                // Writing the same key twice keeps only the later value.
                ini.WriteValue("Main", "Name", "Ana Silva");
                ini.WriteValue("Main", "Count", 42);
                ini.WriteValue("Main", "Enabled", true);
                // Enum members serve directly as section and key names.
                ini.WriteValue(Section.Window, Key.Top, 7);
                ini.WriteValue(Section.Window, Key.Maximized, true);

                var again = new IniFile(path);
                Assert.Equal("Ana Silva", again.ReadValue("Main", "Name"));
                Assert.Equal(42, again.ReadValueAsInt("Main", "Count"));
                Assert.True(again.ReadValueAsBool("Main", "Enabled"));
                Assert.Equal(7, again.ReadValueAsInt(Section.Window, Key.Top));
                Assert.True(again.ReadValueAsBool(Section.Window, Key.Maximized));
                Assert.Equal("none", again.ReadValue("Main", "Missing", "none"));
                Assert.Equal(5, again.ReadValueAsInt("Other", "Count", 5));
                // The stored name is not a number, so the given default -1 comes back.
                Assert.Equal(-1, again.ReadValueAsInt("Main", "Name", -1));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void U43_RegistryViewsReadAValueWrittenThroughTheRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Nordator\U43"))
                key.SetValue("Path", @"C:\Programas\Nordator <1> & 'b'");
            try
            {
                Assert.Equal(@"C:\Programas\Nordator <1> & 'b'", RegistryKeyEx.RegistryWOW6432.GetRegKey64(RegistryKeyEx.RegHive.HKEY_CURRENT_USER, @"Software\Nordator\U43", "Path"));
                // The key path and value name differ only in case from what was written, and they
                // still resolve.
                Assert.Equal(@"C:\Programas\Nordator <1> & 'b'", RegistryKeyEx.RegistryWOW6432.GetRegKey32(RegistryKeyEx.RegHive.HKEY_CURRENT_USER, @"SOFTWARE\Nordator\U43", "path"));
                // A missing key and a missing value both give null.
                Assert.Null(RegistryKeyEx.RegistryWOW6432.GetRegKey64(RegistryKeyEx.RegHive.HKEY_LOCAL_MACHINE, @"SOFTWARE\Nordator\Missing", "Path"));
                Assert.Null(RegistryKeyEx.RegistryWOW6432.GetRegKey64(RegistryKeyEx.RegHive.HKEY_CURRENT_USER, @"Software\Nordator\U43", "Absent"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Nordator\U43");
            }
        }
    }
}
