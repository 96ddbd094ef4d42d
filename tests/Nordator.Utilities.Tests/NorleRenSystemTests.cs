/*
 * Checks NorleRen's colour, drawing, control-tree, byte-array and ODBC helpers. Colour shifts are
 * compared with worked values that show clamping at 0 and 255. The plus sign and cross are drawn
 * on an 11×11 bitmap and sampled at arm ends and gaps. A panel tree on a shown form checks search,
 * parent lookup, absolute position and stacking, with ByName setting the stacking order. The file
 * and image helpers are round-tripped through a temp file and bytes. The ODBC test writes DSN
 * entries into the current user's registry and restores it however the test ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Nordator.Utilities.Configuration;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class NorleRenSystemTests
    {
        /// <summary>
        /// Orders controls by Name with ordinal comparison, so LineUpPanelContent stacks a, b, c.
        /// </summary>
        private class ByName : IComparer<Control>
        {
            public int Compare(Control x, Control y) { return string.CompareOrdinal(x.Name, y.Name); }
        }

        [Fact]
        public void U21_ColoursDrawingAndControlTree()
        {
            // Adding 10 gives 260, 110, 10, and red clamps to 255. Below, subtracting 10 from 5,
            // 100, 250 gives -5, 90, 240, and red clamps to 0.
            Assert.Equal(Color.FromArgb(255, 110, 10), NorleRen.MakeBrighter(Color.FromArgb(250, 100, 0), 10));
            Assert.Equal(Color.FromArgb(0, 90, 240), NorleRen.MakeDarker(Color.FromArgb(5, 100, 250), 10));
            // A factor of 2f doubles 25, 50, 200 to 50, 100, 400, and blue clamps to 255.
            Assert.Equal(Color.FromArgb(50, 100, 255), NorleRen.MakeBrighterPercent(Color.FromArgb(25, 50, 200), 2f));
            Assert.Equal(Color.FromArgb(25, 50, 200), NorleRen.MakeDarkerPercent(Color.FromArgb(25, 50, 200), 3f));

            using (var bmp = new Bitmap(11, 11))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // With the centre at (5,5) and size 8, the arms reach pixel 1 on the left and
                // pixel 9 at the bottom, while the corner (1,1) stays white.
                NorleRen.DrawPlusSign(g, Pens.Black, new PointF(5, 5), 8);
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(1, 5).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(5, 9).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                g.Clear(Color.White);
                // The cross's diagonals reach the corners (1,1) and (9,1), while (5,1), straight
                // above the centre, stays white.
                NorleRen.DrawCross(g, Pens.Black, new PointF(5, 5), 8);
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(9, 1).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(5, 1).ToArgb());
            }

            using (var form = new Form())
            {
                var panel = new Panel { Location = new Point(10, 20), Size = new Size(200, 300) };
                var c = new TextBox { Name = "c", Top = 100, Height = 20 };
                var a = new Label { Name = "a", Top = 50, Height = 30 };
                var b = new Panel { Name = "b", Location = new Point(5, 6), Height = 10 };
                var deep = new TextBox { Name = "deep" };
                b.Controls.Add(deep);
                panel.Controls.AddRange(new Control[] { c, a, b });
                form.Controls.Add(panel);
                form.Show();

                // Returns text boxes in child order, including nested ones: c first, then deep
                // inside b, with the Label a skipped.
                Assert.Equal(new[] { c, deep }, NorleRen.FindControls<TextBox>(form).ToArray());
                Assert.Same(deep, NorleRen.FindControl(form, "deep"));
                Assert.Same(form, NorleRen.FindParentControl<Form>(deep));
                // b at (5,6) inside the panel at (10,20) lies at (15,26) relative to the form.
                Assert.Equal(new Point(15, 26), NorleRen.ControlAbsoluteLocation(b, form));
                // A control that is not an ancestor gives Point.Empty.
                Assert.Equal(Point.Empty, NorleRen.ControlAbsoluteLocation(b, new Panel()));

                NorleRen.LineUpPanelContent(panel, true, new ByName());
                // Sorted a, b, c and stacked with a 2-pixel gap: a at 0 with height 30, b at 32
                // with height 10, c at 44.
                Assert.Equal(new[] { 0, 32, 44 }, new[] { a.Top, b.Top, c.Top });
                // With true, each control is also widened to the panel's width.
                Assert.All(new Control[] { a, b, c }, x => Assert.Equal(panel.Width, x.Width));
                form.Close();
            }
        }

        [Fact]
        public void U22_FilesAndImagesThroughByteArrays()
        {
            string file = Path.Combine(Path.GetTempPath(), "nordator-bytes-" + Guid.NewGuid().ToString("N"));
            try
            {
                NorleRen.ByteArrayToFile(new byte[] { 1, 2, 250 }, file, false);
                Assert.Equal(new byte[] { 1, 2, 250 }, NorleRen.FileToByteArray(file));
                // With false, writing to an existing file throws IOException; with true, the
                // content is replaced.
                Assert.Throws<IOException>(() => NorleRen.ByteArrayToFile(new byte[] { 9 }, file, false));
                NorleRen.ByteArrayToFile(new byte[] { 9 }, file, true);
                Assert.Equal(new byte[] { 9 }, NorleRen.FileToByteArray(file));
            }
            finally
            {
                File.Delete(file);
            }

            using (var bmp = new Bitmap(4, 3))
            {
                bmp.SetPixel(2, 1, Color.Red);
                byte[] bytes = NorleRen.ImageToByteArray(bmp);
                using (var back = (Bitmap)NorleRen.ByteArrayToImage(bytes))
                {
                    Assert.Equal(bmp.Size, back.Size);
                    Assert.Equal(Color.Red.ToArgb(), back.GetPixel(2, 1).ToArgb());
                }
            }
            // Bytes that are not an image give null instead of an exception.
            Assert.Null(NorleRen.ByteArrayToImage(new byte[] { 1, 2, 3 }));
        }

        /// <summary>
        /// True when the current-user subkey exists; used to record what the test must clean up
        /// afterwards.
        /// </summary>
        private static bool KeyExists(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(name))
                return key != null;
        }

        [Fact]
        public void U25_OdbcDsnEntriesInTheUserRegistry()
        {
            // Under Mono the registry is emulated in files under ~/.mono/registry; whatever the test
            // creates there is removed again below.
            const string odbcIni = @"Software\ODBC\ODBC.INI";
            const string sources = odbcIni + @"\ODBC Data Sources";
            // The first missing key in the chain Software, Software\ODBC, ODBC.INI. If any of them
            // is missing, the whole subtree from there is deleted afterwards.
            string createdRoot = new[] { "Software", @"Software\ODBC", odbcIni }.FirstOrDefault(k => !KeyExists(k));
            // Records whether the data-sources key already existed, so cleanup either deletes it
            // or only removes the test's values from it.
            bool sourcesExisted = KeyExists(sources);
            // A GUID suffix makes the DSN name unique to this run.
            string dsn = "NordatorTest" + Guid.NewGuid().ToString("N");
            string trustedDsn = dsn + "T";
            try
            {
                // Both storage options are off, so the configuration holds only the values set
                // here.
                var config = new ComponentConfiguration(dsn) { UseAppStorage = false, UseMainConfiguration = false };
                config.DataProvider = eComponentDataProvider.SqlServer;
                config.Server = "db01";
                config.Database = "Clinic";
                config.Username = "ana";
                NorleRen.OdbcCreateDsn(dsn, config);
                NorleRen.OdbcCreateDsnSqlServer(trustedDsn, "db02", "Other", "rui");

                using (var key = Registry.CurrentUser.OpenSubKey(odbcIni + @"\" + dsn))
                {
                    // The SQL Server provider writes the sqlsrv32.dll driver, the server and
                    // database, Trusted_Connection "No" and the user name as LastUser.
                    Assert.EndsWith("sqlsrv32.dll", (string)key.GetValue("Driver"));
                    Assert.Equal("db01", key.GetValue("Server"));
                    Assert.Equal("Clinic", key.GetValue("Database"));
                    Assert.Equal("No", key.GetValue("Trusted_Connection"));
                    Assert.Equal("ana", key.GetValue("LastUser"));
                }
                using (var key = Registry.CurrentUser.OpenSubKey(odbcIni + @"\" + trustedDsn))
                {
                    // The entry made by OdbcCreateDsnSqlServer is trusted and stores no LastUser,
                    // even though a user name was passed.
                    Assert.Equal("Yes", key.GetValue("Trusted_Connection"));
                    Assert.Null(key.GetValue("LastUser"));
                }
                using (var key = Registry.CurrentUser.OpenSubKey(sources))
                    Assert.Equal("SQL Server", key.GetValue(dsn));

                config.DataProvider = eComponentDataProvider.Odbc;
                // The Odbc provider has no DSN writer, so OdbcCreateDsn throws
                // NotImplementedException.
                Assert.Throws<NotImplementedException>(() => NorleRen.OdbcCreateDsn(dsn, config));
            }
            finally
            {
                if (createdRoot != null)
                {
                    // If the test created part of the chain, deleting that root removes everything
                    // beneath it; false tolerates a missing key.
                    Registry.CurrentUser.DeleteSubKeyTree(createdRoot, false);
                }
                else
                {
                    // Otherwise only the test's own DSN keys are removed, and the data-sources key
                    // is deleted only if the test created it.
                    Registry.CurrentUser.DeleteSubKeyTree(odbcIni + @"\" + dsn, false);
                    Registry.CurrentUser.DeleteSubKeyTree(odbcIni + @"\" + trustedDsn, false);
                    if (!sourcesExisted)
                        Registry.CurrentUser.DeleteSubKeyTree(sources, false);
                    else
                        using (var key = Registry.CurrentUser.OpenSubKey(sources, true))
                        {
                            key.DeleteValue(dsn, false);
                            key.DeleteValue(trustedDsn, false);
                        }
                }
            }
        }
    }
}
