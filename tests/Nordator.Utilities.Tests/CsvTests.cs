/*
 * Compares the two table-to-text writers with exact expected strings, using one small table whose
 * second row holds a quote, a tab, a CRLF and a null number. ExportCSV output is read back as raw
 * bytes so the encoding marker can be checked too.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CsvTests
    {
        static DataTable People()
        {
            var t = new DataTable("People");
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Qty", typeof(int));
            t.Rows.Add("Ann", 3);
            // This row covers every escape case: quotes doubled, a tab and a CRLF inside a value,
            // and DBNull written as an empty field.
            t.Rows.Add("say \"hi\"\tnow\r\n", DBNull.Value);
            return t;
        }

        [Fact]
        public void U1_ExportCsvWritesTabSeparatedUtf16WithEscapedStrings()
        {
            string file = Path.Combine(Path.GetTempPath(), "u1-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                CSVHelper.ExportCSV(file, People());
                byte[] bytes = File.ReadAllBytes(file);
                Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
                // ExportCSV uses tabs and CRLF line ends, always quotes strings and never numbers,
                // turns the inner tab into four spaces and turns the inner CRLF into a bare LF.
                Assert.Equal("Name\tQty\r\n\"Ann\"\t3\r\n\"say \"\"hi\"\"    now\n\"\t\r\n",
                    Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2));
            }
            finally { File.Delete(file); }

            Assert.Equal("1,,a", CSVHelper.Concatenate(new object[] { 1, null, "a" }, ","));
            Assert.Equal("", CSVHelper.Concatenate(null, ","));
        }

        [Fact]
        public void U2_WriteToStringWithHeaderQuotingAndSeparator()
        {
            var t = People();
            // The default call uses ';' and writes a header with LF line ends. Only the value
            // holding a quote, a tab and a newline is quoted, and those characters stay as they
            // are inside the quotes.
            Assert.Equal("Name;Qty\nAnn;3\n\"say \"\"hi\"\"\tnow\r\n\";\n", DataTableToCSV.WriteToString(t));
            // Here no header is written and every value is quoted, the number 3 too, with '|'
            // between fields.
            Assert.Equal("\"Ann\"|\"3\"\n", DataTableToCSV.WriteToString(Rows(t, 0), false, true, '|'));

            var w = new StringWriter();
            DataTableToCSV.WriteToStream(w, Rows(t, 0), true, false, "\t");
            Assert.Equal("Name\tQty\nAnn\t3\n", w.ToString());
        }

        // Issue 6 item 6: a value holding the separator in use is quoted, whatever the separator.
        [Fact]
        public void U2_ValueHoldingTheSeparatorInUseIsQuoted()
        {
            var t = new DataTable();
            t.Columns.Add("A", typeof(string));
            t.Columns.Add("B", typeof(string));
            t.Rows.Add("1,5", "x;y");
            Assert.Equal("\"1,5\",x;y\n", DataTableToCSV.WriteToString(t, false, false, ','));
            Assert.Equal("1,5;\"x;y\"\n", DataTableToCSV.WriteToString(t, false, false, ';'));
        }

        static DataTable Rows(DataTable t, params int[] idx)
        {
            // Clone copies only the schema, so ImportRow can copy just the chosen rows into a
            // separate table.
            var c = t.Clone();
            foreach (int i in idx) c.ImportRow(t.Rows[i]);
            return c;
        }
    }
}
