/*
 * Exercises SolsariaZip round trips on a scratch tree made of src/a.txt, src/b.txt and
 * src/sub/c.txt. It covers single files under a chosen entry name, several files stored flat, and
 * a folder zipped with or without its sub-folders. It also checks archives with folder entries,
 * and the refusal of entries that climb out of the target folder or of missing inputs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh GUID folder, which Dispose deletes together with
        /// everything extracted into it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "u7-" + Guid.NewGuid().ToString("N"));

        public ZipTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "src", "sub"));
            File.WriteAllText(Path.Combine(dir, "src", "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(dir, "src", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(dir, "src", "sub", "c.txt"), "gamma");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds a path under the scratch folder from its parts.
        /// </summary>
        string P(params string[] parts)
        {
            return Path.Combine(new[] { dir }.Concat(parts).ToArray());
        }

        [Fact]
        public void U7_ZipFilesAndFolderThenUnzip()
        {
            Directory.CreateDirectory(P("out"));
            SolsariaZip.ZipFile(P("one.zip"), P("src", "a.txt"), "renamed.txt");
            // one.zip holds a single entry, so that entry is extracted even though x.txt matches
            // neither its stored name nor the source name.
            SolsariaZip.UnzipSingleFile(P("one.zip"), P("out", "x.txt"));
            Assert.Equal("alpha", File.ReadAllText(P("out", "x.txt")));

            // Entries are stored under bare file names, so sub/c.txt becomes c.txt, and
            // UnzipToFolder returns the names in archive order.
            SolsariaZip.ZipMultipleFiles(P("many.zip"), P("src", "a.txt"), P("src", "sub", "c.txt"));
            Assert.Equal(new[] { "a.txt", "c.txt" }, SolsariaZip.UnzipToFolder(P("many.zip"), P("many")));
            Assert.Equal("gamma", File.ReadAllText(P("many", "c.txt")));
            // With two entries, the target name c.txt selects the matching one.
            SolsariaZip.UnzipSingleFile(P("many.zip"), P("out", "c.txt"));
            Assert.Equal("gamma", File.ReadAllText(P("out", "c.txt")));

            // Without the flag only top-level files are zipped, and since their order is not
            // asserted, the names are sorted.
            SolsariaZip.ZipFolder(P("flat.zip"), P("src"));
            Assert.Equal(new[] { "a.txt", "b.txt" }, SolsariaZip.UnzipToFolder(P("flat.zip"), P("flat")).OrderBy(n => n));

            // With true, the relative sub path is kept in the entry, so c.txt comes back under
            // tree/sub.
            SolsariaZip.ZipFolder(P("tree.zip"), P("src"), true);
            SolsariaZip.UnzipToFolder(P("tree.zip"), P("tree"));
            Assert.Equal("gamma", File.ReadAllText(P("tree", "sub", "c.txt")));
        }

        [Fact]
        public void U7_UnzipArchiveWithFolderEntries()
        {
            using (var za = System.IO.Compression.ZipFile.Open(P("dirs.zip"), ZipArchiveMode.Create))
            {
                za.CreateEntry("docs/");
                za.CreateEntry("docs/empty/");
                using (var w = new StreamWriter(za.CreateEntry("docs/a.txt").Open())) w.Write("alpha");
            }
            // Directory entries are created on disk but left out of the returned names, which keep
            // their forward slashes.
            Assert.Equal(new[] { "docs/a.txt" }, SolsariaZip.UnzipToFolder(P("dirs.zip"), P("dirs")));
            Assert.Equal("alpha", File.ReadAllText(P("dirs", "docs", "a.txt")));
            Assert.True(Directory.Exists(P("dirs", "docs", "empty")));

            Directory.CreateDirectory(P("out"));
            // The folder entries are skipped and the only file entry is extracted.
            SolsariaZip.UnzipSingleFile(P("dirs.zip"), P("out", "x.txt"));
            Assert.Equal("alpha", File.ReadAllText(P("out", "x.txt")));
        }

        [Fact]
        public void U7_UnzipRefusesEntryEscapingTheFolderAndMissingFiles()
        {
            using (var za = System.IO.Compression.ZipFile.Open(P("evil.zip"), ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(za.CreateEntry("ok.txt").Open())) w.Write("ok");
                using (var w = new StreamWriter(za.CreateEntry("../evil.txt").Open())) w.Write("evil");
            }
            // The ../ entry throws IOException before anything lands outside out, while ok.txt,
            // extracted earlier, stays.
            Assert.Throws<IOException>(() => SolsariaZip.UnzipToFolder(P("evil.zip"), P("out")));
            Assert.False(File.Exists(P("evil.txt")));
            Assert.True(File.Exists(P("out", "ok.txt")));

            // Every missing input gives FileNotFoundException, whether it is a single source file,
            // one of several, or the archive itself.
            Assert.Throws<FileNotFoundException>(() => SolsariaZip.ZipFile(P("x.zip"), P("nope.txt")));
            Assert.Throws<FileNotFoundException>(() => SolsariaZip.ZipMultipleFiles(P("x.zip"), P("src", "a.txt"), P("nope.txt")));
            Assert.Throws<FileNotFoundException>(() => SolsariaZip.UnzipToFolder(P("nope.zip"), P("out")));
            Assert.Throws<FileNotFoundException>(() => SolsariaZip.UnzipSingleFile(P("nope.zip"), P("out", "a.txt")));
        }
    }
}
