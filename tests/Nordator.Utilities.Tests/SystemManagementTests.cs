/*
 * Covers the system helpers: the in-memory trace listener and its size-capped buffer, printer and
 * screen DPI lookup, and SearchEngine's file checks, moves, deletes, shared reads and encoding
 * detection. A temporary directory is created for each test and deleted with its contents
 * afterwards. The listener is detached in Dispose because Trace.Listeners is process-wide and a
 * failed test would otherwise leave it attached.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Nordator.Utilities.SystemManagement;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class SystemManagementTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "nordator-sys-" + Guid.NewGuid().ToString("N"));

        public SystemManagementTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            MemoryTraceListener.Detach();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void U36_TracedLinesAreBufferedAndListedWithTheirTimes()
        {
            MemoryTraceListener.Attach();
            // Attaching twice still leaves one listener in Trace.Listeners.
            MemoryTraceListener.Attach();
            Assert.Single(Trace.Listeners.OfType<MemoryTraceListener>());
            var mtl = MemoryTraceListener.Current;

            Trace.WriteLine("10:20:30 - first");
            Trace.WriteLine("no time here");

            Assert.Equal("10:20:30 - first" + Environment.NewLine + "no time here" + Environment.NewLine, mtl.Text);
            var list = mtl.TraceList;
            Assert.Equal(2, list.Count);
            // A leading "hh:mm:ss - " is parsed into today's date at that time. The value is the
            // rest of the line, which may keep spaces around it.
            Assert.Equal(DateTime.Today.Add(new TimeSpan(10, 20, 30)), list[0].Key);
            Assert.Equal("first", list[0].Value.Trim());
            // A line with no leading time keeps its whole text as the value.
            Assert.Equal("no time here", list[1].Value);

            MemoryTraceListener.Detach();
            Assert.Null(MemoryTraceListener.Current);
        }

        [Fact]
        public void U36_BufferKeepsOnlyTheLatestText()
        {
            MemoryTraceListener.Attach();
            var mtl = MemoryTraceListener.Current;
            // The buffer is cleared first so text from earlier traces does not count.
            mtl.Clear();
            // Each line is "line NNN" plus 90 dots plus a newline, about 100 characters. The 100
            // lines total roughly 10,000 characters, more than the 8192 the buffer keeps, so the
            // oldest lines must be dropped.
            for (int i = 0; i < 100; i++)
                Trace.WriteLine("line " + i.ToString("000") + new string('.', 90));

            Assert.True(mtl.Text.Length <= 8192);
            Assert.DoesNotContain("line 000", mtl.Text);
            Assert.Contains("line 099", mtl.Text);
        }

        [Fact]
        public void U39_GetPrintersListsTheInstalledPrinters()
        {
            // Names are compared in the order the system lists them.
            Assert.Equal(PrinterSettings.InstalledPrinters.Cast<string>().ToArray(), PrinterUtil.GetPrinters());
        }

        [Fact]
        public void U40_ScalingFactorFollowsTheScreenDpi()
        {
            using (var form = new Form())
            {
                // The form is shown so its Graphics reports the screen's DPI.
                form.Show();
                using (var g = form.CreateGraphics())
                {
                    Assert.Equal(new SizeF(g.DpiX, g.DpiY), ScreenUtil.ScreenDpi);
                    // The factor uses vertical DPI over 96, so 144 DPI gives 1.5.
                    Assert.Equal(g.DpiY / 96f, ScreenUtil.ScalingFactor);
                }
                form.Close();
            }
        }

        [Fact]
        public void U41_ChecksEmptiesMovesAndReadsFiles()
        {
            string file = Path.Combine(dir, "a.txt");
            File.WriteAllText(file, "abc");
            Directory.CreateDirectory(Path.Combine(dir, "sub", "deep"));

            Assert.True(SearchEngine.FileExists(file));
            // FileExists is false for a directory, and DirectoryExists is false for a file.
            Assert.False(SearchEngine.FileExists(Path.Combine(dir, "sub")));
            Assert.True(SearchEngine.DirectoryExists(Path.Combine(dir, "sub"), 1000));
            Assert.False(SearchEngine.DirectoryExists(file, 1000));

            // A writer that holds the file open does not stop the shared read.
            using (var w = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                Assert.Equal(Encoding.ASCII.GetBytes("abc"), SearchEngine.ReadAllBytes(file));
            }

            string dest = Path.Combine(dir, "moved");
            // The target folder does not exist yet. The move creates it and keeps the file name
            // "a.txt".
            Assert.True(SearchEngine.MoveFileToFolder(dest, file, null, ""));
            Assert.False(File.Exists(file));
            Assert.True(File.Exists(Path.Combine(dest, "a.txt")));

            File.WriteAllText(file, "new");
            // The move fails because a file of that name is already in the target.
            Assert.False(SearchEngine.TryMoveFile(file, Path.Combine(dest, "a.txt")));
            // A path that does not exist does not make the delete report failure.
            Assert.True(SearchEngine.TryDeleteFile(file, Path.Combine(dir, "missing.txt")));

            // The directory itself stays; its files and the "sub" and "moved" trees are removed.
            Assert.True(SearchEngine.TryEmptyDirectory(dir));
            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void U41_EncodingFromByteOrderMark()
        {
            string file = Path.Combine(dir, "bom.txt");
            var cases = new[]
            {
                new { Bom = new byte[] { 0xef, 0xbb, 0xbf, 0x41 }, Text = "A" },
                new { Bom = new byte[] { 0xff, 0xfe, 0x41, 0x00 }, Text = "A" },
                new { Bom = new byte[] { 0xfe, 0xff, 0x00, 0x41 }, Text = "A" },
                new { Bom = new byte[] { 0x00, 0x00, 0xfe, 0xff, 0x00, 0x00, 0x00, 0x41 }, Text = "A" },
            };
            // Each case is a byte-order mark followed by "A" in that encoding. The detected
            // encoding's preamble must equal the leading bytes, and decoding what follows must
            // give "A".
            foreach (var c in cases)
            {
                File.WriteAllBytes(file, c.Bom);
                var enc = SearchEngine.GetEncoding(file);
                int bomLength = enc.GetPreamble().Length;
                Assert.Equal(c.Bom.Take(bomLength), enc.GetPreamble());
                Assert.Equal(c.Text, enc.GetString(c.Bom, bomLength, c.Bom.Length - bomLength));
            }

            File.WriteAllBytes(file, new byte[] { 0x41, 0x42 });
            // With no byte-order mark, the supplied fallback is returned as the same instance.
            Assert.Same(Encoding.ASCII, SearchEngine.GetEncoding(file, Encoding.ASCII));
        }
    }
}
