/*
 * Tests WebUpdate end to end against a temporary folder tree. An XML manifest, served over a local
 * HTTP listener or read from disk, names zips with a version and a destination. GetUpdateFiles
 * unpacks them into the Update folder under the application folder, and Update moves the staged
 * files into place. Each test gets a fresh root with app, reports and source folders, and Dispose
 * removes it together with the updater's download folder in the temp path. The cases cover version
 * filtering, the Silent switch, locked files answered through a modal prompt, and a staged folder
 * the updater does not know.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Nordator.Utilities.Update;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class WebUpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "nordator-upd-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The random suffix matters because the updater's temp download folder is named after the
        /// application and lies outside root.
        /// </summary>
        private readonly string appName = "NordApp" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private string AppFolder { get { return Path.Combine(root, "app"); } }
        private string Reports { get { return Path.Combine(root, "reports"); } }
        private string Source { get { return Path.Combine(root, "source"); } }
        /// <summary>
        /// GetUpdateFiles stages files for the application's own destination here, and Update reads
        /// from here.
        /// </summary>
        private string Staged { get { return Path.Combine(AppFolder, "Update", appName); } }

        public WebUpdateTests()
        {
            Directory.CreateDirectory(AppFolder);
            Directory.CreateDirectory(Reports);
            Directory.CreateDirectory(Source);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
            // A failed download leaves the updater's own download folder behind.
            string download = Path.Combine(Path.GetTempPath(), appName + "Update");
            if (Directory.Exists(download))
                Directory.Delete(download, true);
        }

        private WebUpdate NewUpdater()
        {
            // Silent starts on, so failures return false instead of throwing, and base version 1.0
            // sits between the manifest's 0.9 row and its 1.1 and 1.2 rows.
            return new WebUpdate
            {
                ApplicationFolder = AppFolder,
                ApplicationName = appName,
                ReportFolder = Reports,
                Silent = true,
                VersaoBase = new Version(1, 0)
            };
        }

        /// <summary>
        /// Each entry's text names the entry itself, so assertions can tell which entry landed at
        /// which path, and a slash in a name becomes a sub-folder on extraction.
        /// </summary>
        private void Zip(string name, params string[] entries)
        {
            using (var zip = ZipFile.Open(Path.Combine(Source, name), ZipArchiveMode.Create))
            {
                foreach (string entry in entries)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(entry).Open()))
                        w.Write("content of " + entry);
                }
            }
        }

        /// <summary>Writes the manifest (Version, File, Destination rows) and the zips it names.</summary>
        private void WriteUpdateSource()
        {
            Zip("app.zip", "readme.txt", "sub/data.txt", appName + ".exe");
            Zip("old.zip", "old.txt");
            Zip("reports.zip", "report.rpt");
            // Against base version 1.0, the three rows give a newer app zip, an older zip that
            // must be skipped, and a newer zip sent to the REPORTS destination.
            File.WriteAllText(Path.Combine(Source, "updates.xml"),
                "<Updates>" +
                "<Update><Version>1.2.0.0</Version><File>app.zip</File><Destination>" + appName + "</Destination></Update>" +
                "<Update><Version>0.9.0.0</Version><File>old.zip</File><Destination>" + appName + "</Destination></Update>" +
                "<Update><Version>1.1.0.0</Version><File>reports.zip</File><Destination>REPORTS</Destination></Update>" +
                "</Updates>");
        }

        /// <summary>A plain HTTP server on 127.0.0.1 serving the files of one folder.</summary>
        private sealed class FolderHttpServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public FolderHttpServer(string folder)
            {
                // Binding to port 0 lets the OS pick a free port, which is read back and released
                // so HttpListener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                listener.Prefixes.Add(Url);
                listener.Start();
                // The background thread serves one request at a time until Dispose closes the
                // listener. The blocked GetContext then throws, and the empty catch ends the
                // thread.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var ctx = listener.GetContext();
                            // The request path is taken relative to the served folder, so
                            // updates.xml at the root URL maps to Source/updates.xml.
                            string file = Path.Combine(folder, ctx.Request.Url.AbsolutePath.TrimStart('/'));
                            if (File.Exists(file))
                            {
                                byte[] data = File.ReadAllBytes(file);
                                ctx.Response.ContentLength64 = data.Length;
                                ctx.Response.OutputStream.Write(data, 0, data.Length);
                            }
                            else
                            {
                                // This 404 is what makes the download fail in the missing-zip
                                // test.
                                ctx.Response.StatusCode = 404;
                            }
                            // Closing the response finishes the request, whether or not a body was
                            // written.
                            ctx.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        [Fact]
        public void U34_GetUpdateFilesStagesTheZipsNamedInAnHttpManifest()
        {
            WriteUpdateSource();
            using (var server = new FolderHttpServer(Source))
            using (var wu = NewUpdater())
            {
                // With the manifest served over HTTP, the updater fetches it and every zip it
                // names.
                Assert.True(wu.GetUpdateFiles(server.Url + "updates.xml"));

                Assert.Equal("content of readme.txt", File.ReadAllText(Path.Combine(Staged, "readme.txt")));
                Assert.Equal("content of sub/data.txt", File.ReadAllText(Path.Combine(Staged, "sub", "data.txt")));
                // old.txt comes from the 0.9 zip, which is older than base version 1.0, so it is
                // not staged.
                Assert.False(File.Exists(Path.Combine(Staged, "old.txt")));
                // The application's own exe is not staged but goes straight into the application
                // folder, and the REPORTS zip lands in ReportFolder.
                Assert.False(File.Exists(Path.Combine(Staged, appName + ".exe")));
                Assert.True(File.Exists(Path.Combine(AppFolder, appName + ".exe")));
                Assert.True(File.Exists(Path.Combine(Reports, "report.rpt")));
                // VersaoBase rises to the highest version applied, 1.2, not to the last row's 1.1.
                Assert.Equal(new Version(1, 2, 0, 0), wu.VersaoBase);
                Assert.True(wu.HasUpdates);
            }
        }

        [Fact]
        public void U34_MissingZipOnTheServerFailsTheUpdate()
        {
            WriteUpdateSource();
            File.Delete(Path.Combine(Source, "app.zip"));
            using (var server = new FolderHttpServer(Source))
            using (var wu = NewUpdater())
            {
                // With Silent off, the 404 for app.zip surfaces as an ApplicationException; with
                // Silent on, the same failure only returns false.
                wu.Silent = false;
                Assert.Throws<ApplicationException>(() => wu.GetUpdateFiles(server.Url + "updates.xml"));
                wu.Silent = true;
                Assert.False(wu.GetUpdateFiles(server.Url + "updates.xml"));
            }
        }

        [Fact]
        public void U35_UpdateMovesFilesStagedFromALocalManifestIntoPlace()
        {
            WriteUpdateSource();
            using (var wu = NewUpdater())
            {
                // HasUpdates is false before staging and becomes true after it.
                Assert.False(wu.HasUpdates);
                // A plain file path works as the manifest location, as well as an HTTP URL.
                Assert.True(wu.GetUpdateFiles(Path.Combine(Source, "updates.xml")));
                Assert.True(wu.HasUpdates);

                Assert.True(wu.Update());

                Assert.Equal("content of readme.txt", File.ReadAllText(Path.Combine(AppFolder, "readme.txt")));
                Assert.Equal("content of sub/data.txt", File.ReadAllText(Path.Combine(AppFolder, "sub", "data.txt")));
                Assert.False(wu.HasUpdates);
            }
        }

        [Fact]
        public void U35_UpdateReplacesOnlyOlderVersionsUnlessToldToIgnoreThem()
        {
            // Two assemblies with different file versions serve as the old and new copies of a
            // library.
            string v1 = typeof(ImageModif).Assembly.Location;   // file version 1.0.0.0
            string v2 = typeof(Assert).Assembly.Location;       // file version 2.9.x
            Directory.CreateDirectory(Staged);
            // lib.dll pairs a newer installed copy with an older staged one, and other.dll is the
            // reverse.
            File.Copy(v2, Path.Combine(AppFolder, "lib.dll"));
            File.Copy(v1, Path.Combine(Staged, "lib.dll"));
            File.Copy(v1, Path.Combine(AppFolder, "other.dll"));
            File.Copy(v2, Path.Combine(Staged, "other.dll"));
            File.WriteAllText(Path.Combine(Staged, appName + ".exe"), "staged exe");

            using (var wu = NewUpdater())
            {
                // Plain Update keeps the newer installed lib.dll and replaces other.dll, and the
                // staged exe is not copied into the application folder.
                Assert.True(wu.Update());
                Assert.Equal(File.ReadAllBytes(v2), File.ReadAllBytes(Path.Combine(AppFolder, "lib.dll")));
                Assert.Equal(File.ReadAllBytes(v2), File.ReadAllBytes(Path.Combine(AppFolder, "other.dll")));
                Assert.False(File.Exists(Path.Combine(AppFolder, appName + ".exe")));
                // The skipped older lib.dll does not leave the update pending.
                Assert.False(wu.HasUpdates);

                Directory.CreateDirectory(Staged);
                File.Copy(v1, Path.Combine(Staged, "lib.dll"));
                // Passing true ignores versions, so the older staged copy now overwrites the newer
                // one.
                Assert.True(wu.Update(true));
                Assert.Equal(File.ReadAllBytes(v1), File.ReadAllBytes(Path.Combine(AppFolder, "lib.dll")));
            }
        }

        [Fact]
        public void U35_AbortInASubFolderOrAnUnknownDestinationFailsTheUpdate()
        {
            Directory.CreateDirectory(Path.Combine(Staged, "sub"));
            Directory.CreateDirectory(Path.Combine(AppFolder, "sub"));
            foreach (string file in new[] { Path.Combine("sub", "data.txt"), "top.txt" })
            {
                File.WriteAllText(Path.Combine(Staged, file), "new");
                File.WriteAllText(Path.Combine(AppFolder, file), "old");
            }
            // Both files are in use, so neither can be replaced: the user aborts the one in the
            // sub-folder and ignores the one at the top.
            var answers = new Queue<DialogResult>(new[] { DialogResult.Abort, DialogResult.Ignore });
            // FileShare.None handles on the installed copies make each replacement fail, which
            // raises the prompt.
            using (var wu = NewUpdater())
            using (new FileStream(Path.Combine(AppFolder, "sub", "data.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
            using (new FileStream(Path.Combine(AppFolder, "top.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The WinForms timer ticks on this thread's message loop, which the modal prompt
                // runs while Update waits. Each tick can therefore answer the newest open modal
                // form, and setting its DialogResult closes that form.
                timer.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (box != null && answers.Count > 0)
                        box.DialogResult = answers.Dequeue();
                };
                timer.Start();
                wu.Silent = false;
                // Update returns false, and since both queued answers are used, a second prompt
                // still appeared after the Abort.
                Assert.False(wu.Update(true));
                Assert.Empty(answers);
            }
            // Neither locked file was replaced, so both staged copies remain.
            Assert.True(File.Exists(Path.Combine(Staged, "sub", "data.txt")));
            Assert.True(File.Exists(Path.Combine(Staged, "top.txt")));

            // A staged folder named other than the application makes Update throw, even with
            // Silent on.
            Directory.Delete(Path.Combine(AppFolder, "Update"), true);
            Directory.CreateDirectory(Path.Combine(AppFolder, "Update", "Elsewhere"));
            File.WriteAllText(Path.Combine(AppFolder, "Update", "Elsewhere", "x.txt"), "x");
            using (var wu = NewUpdater())
                Assert.Throws<ApplicationException>(() => wu.Update());
        }

        [Fact]
        public void U35_FileLeftInANestedFolderKeepsItsParents()
        {
            // The parent folders hold no files of their own, and the one file cannot be replaced.
            Directory.CreateDirectory(Path.Combine(Staged, "a", "b"));
            Directory.CreateDirectory(Path.Combine(AppFolder, "a", "b"));
            File.WriteAllText(Path.Combine(Staged, "a", "b", "data.txt"), "new");
            File.WriteAllText(Path.Combine(AppFolder, "a", "b", "data.txt"), "old");
            // The locked file keeps Update(true) from succeeding, and the staged a/b folders must
            // survive although they hold nothing else.
            using (var wu = NewUpdater())
            using (new FileStream(Path.Combine(AppFolder, "a", "b", "data.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
                Assert.False(wu.Update(true));
            Assert.True(File.Exists(Path.Combine(Staged, "a", "b", "data.txt")));

            // With the lock released, a second run moves the leftover file and clears the staged
            // tree.
            using (var wu = NewUpdater())
            {
                Assert.True(wu.Update(true));
                Assert.False(wu.HasUpdates);
            }
            Assert.Equal("new", File.ReadAllText(Path.Combine(AppFolder, "a", "b", "data.txt")));
        }
    }
}
