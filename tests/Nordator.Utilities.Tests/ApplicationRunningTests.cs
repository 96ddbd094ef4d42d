/*
 * Checks that ApplicationRunningHelper.AlreadyRunning finds another process by its name, that
 * passing that process's id excludes it, and that a different name finds nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using Nordator.Utilities.SystemManagement;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ApplicationRunningTests
    {
        [Fact]
        public void U38_FindsAnotherRunningProcessByName()
        {
            // A random suffix keeps the name unique; a copy of sleep under that name gives a
            // process whose name the test controls.
            string name = "u38" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string exe = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", exe);
            Process other = Process.Start(exe, "30");
            try
            {
                Process found = ApplicationRunningHelper.AlreadyRunning(name, true);
                Assert.NotNull(found);
                Assert.Equal(other.Id, found.Id);
                Assert.Null(ApplicationRunningHelper.AlreadyRunning(name, other.Id, true));
                Assert.Null(ApplicationRunningHelper.AlreadyRunning(name + "x", true));
            }
            finally
            {
                // Stops the helper process and removes its copy even when an assertion fails.
                other.Kill();
                other.WaitForExit();
                File.Delete(exe);
            }
        }
    }
}
