/*
 * Checks the extension methods, each against a concrete input. They cover point and size
 * arithmetic, DistinctBy and ToDataTable over plain objects, string and StringBuilder helpers,
 * rounding, and culture-specific date formats. They also cover setting control properties from a
 * worker thread while the UI thread pumps messages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ExtensionMethodsTests
    {
        public class Item
        {
            [DisplayName("Nome")]
            public string Name { get; set; }
            public int? Qty { get; set; }
        }

        [Fact]
        public void U26_GeometryTablesStringsDatesRoundingAndThreadSafeUpdates()
        {
            // A 3-4-5 triangle gives a distance of 5.
            Assert.Equal(5, new Point(0, 0).DistanceTo(new Point(3, 4)));
            Assert.Equal(new Point(4, 6), new Point(1, 2).Add(new Point(3, 4)));
            // Division is per component: 3/2 = 1.5 and 4/2 = 2.
            Assert.Equal(new PointF(1.5f, 2f), new Point(3, 4).Divide(new PointF(2f, 2f)));
            Assert.Equal(new SizeF(2.5f, 1.5f), new Size(5, 3).Divide(2f));

            var items = new[] { new Item { Name = "a", Qty = 1 }, new Item { Name = "a", Qty = 2 }, new Item { Name = "b" } };
            // The first item per key is kept: "a" keeps Qty 1, and "b" keeps its null Qty.
            Assert.Equal(new[] { 1, (int?)null }, items.DistinctBy(i => i.Name).Select(i => i.Qty));
            DataTable dt = items.ToDataTable();
            // A nullable int property becomes an int column; below, the null value is stored as
            // DBNull.
            Assert.Equal(typeof(int), dt.Columns["Qty"].DataType);
            // The column caption comes from the DisplayName attribute, while ColumnName stays the
            // property name.
            Assert.Equal("Nome", dt.Columns["Name"].Caption);
            Assert.Equal(DBNull.Value, dt.Rows[2]["Qty"]);

            // Both occurrences are replaced, whatever their case.
            Assert.Equal("bye and bye", "Hello and HELLO".Replace("hello", "bye", StringComparison.OrdinalIgnoreCase));
            // Midpoints round away from zero (2.5 to 3, 2.675 to 2.68), not to the even neighbour.
            Assert.Equal(3.0, 2.5.Round(0));
            Assert.Equal(2.68m, 2.675m.Round(2));
            var date = new DateTime(2024, 3, 5, 14, 7, 0);
            Assert.Equal("05/03/2024", date.ToShortDateString(CultureInfo.GetCultureInfo("pt-PT")));
            // The en-US long date format without the weekday gives "March 5, 2024".
            Assert.Equal("March 5, 2024", date.ToLongDateStringWithoutWeekday(CultureInfo.GetCultureInfo("en-US")));

            using (var form = new Form())
            {
                var label = new Label();
                form.Controls.Add(label);
                form.Show();
                // The worker sets Text by property name and then runs a delegate that records the
                // current thread's id.
                var worker = new Thread(() =>
                {
                    label.SetControlPropertyThreadSafe("Text", "set from worker");
                    label.UpdateControlThreadSafe(() => label.Tag = Thread.CurrentThread.ManagedThreadId);
                });
                worker.Start();
                // Joining with a short timeout while pumping messages lets calls marshalled to the
                // UI thread run while the test waits for the worker.
                while (!worker.Join(10))
                    Application.DoEvents();
                Assert.Equal("set from worker", label.Text);
                // Tag holds the UI thread's id, so the delegate ran on the UI thread, not on the
                // worker.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, label.Tag);
                form.Close();
            }
        }

        [Fact]
        public void U26_StringAndStringBuilderRules()
        {
            // TrimStart removes the prefix repeatedly and ignores case ("ab" then "AB"), while
            // RemovePrefix removes one exact occurrence.
            Assert.Equal("-x", "abAB-x".TrimStart("ab"));
            Assert.Equal("AB-x", "abAB-x".RemovePrefix("ab"));
            // TrimEnd likewise strips ".TXT" and then ".txt", while RemoveSuffix finds no exact
            // ".txt" at the end and keeps "x.txt".
            Assert.Equal("x", "x.txt.TXT".TrimEnd(".txt"));
            Assert.Equal("x.txt", "x.txt.TXT".RemoveSuffix(".txt"));
            // Asking for more characters than exist returns the whole string.
            Assert.Equal("ab", "ab".Left(5));
            Assert.Equal("ef", "abcdef".Right(2));
            // Matches are counted without overlap: "aaaa" holds two "aa".
            Assert.Equal(2, "aaaa".Count("aa"));
            // Whitespace-only text counts as empty, and NullIfEmpty maps it to null.
            Assert.True("  ".IsEmpty());
            Assert.Null(" ".NullIfEmpty());
            // A null receiver yields false rather than throwing.
            Assert.False(((string)null).Contains("a", StringComparison.Ordinal));
            Assert.True("Relatorio".ContainsAny(new[] { "x", "TORIO" }, StringComparison.OrdinalIgnoreCase));

            var sb = new StringBuilder("one Two two");
            // The default search is case-sensitive, so it skips "Two" and finds "two" at 8.
            // Passing true ignores case and finds "Two" at 4. Starting at 9 is past the last
            // match, which gives -1.
            Assert.Equal(8, sb.IndexOf("two", 0));
            Assert.Equal(4, sb.IndexOf("two", 0, true));
            Assert.Equal(-1, sb.IndexOf("two", 9));
            Assert.Equal("Two", sb.Substring(4, 3));

            var dt = new DataTable();
            dt.Columns.Add("c1");
            dt.Columns.Add("c2");
            dt.Rows.Add("Name", " ");
            dt.Rows.Add("ana", "x");
            // The first row becomes the column names and is removed. Its blank cell keeps the old
            // name c2.
            dt.BuildHeadersFromFirstRow();
            Assert.Equal(new[] { "Name", "c2" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(1, dt.Rows.Count);
        }
    }
}
