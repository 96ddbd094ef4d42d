/*
 * Checks NorleRen's DBNull-safe readers and converters against one filled row and one all-DBNull
 * row of a typed DataTable. Each reader returns the stored value or, for DBNull, a default unless
 * one is passed. Those defaults are an empty string, -1 for ints, MinDate, 0, false, or null for
 * the nullable forms. The converters turn null or empty strings into DBNull, and a DataRowVersion
 * argument chooses between current and original values.
 */
using System;
using System.Data;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class NorleRenNullTests
    {
        [Fact]
        public void U17_DBNullSafeReads()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            table.Columns.Add("Born", typeof(DateTime));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("Flag", typeof(bool));
            DataRow row = table.Rows.Add("Ann", 42, new DateTime(1980, 5, 6), 1.5m, true);
            DataRow empty = table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

            Assert.Equal("Ann", row.Null2String("Name"));
            Assert.Equal("?", empty.Null2String("Name", "?"));
            // When reading by column index 0, the default is the empty string.
            Assert.Equal("", NorleRen.Null2String(empty, 0));
            Assert.Equal(42, NorleRen.Null2Int(row, "Age"));
            // Without an explicit default, an int column reads as -1, not 0.
            Assert.Equal(-1, NorleRen.Null2Int(empty, "Age"));
            Assert.Equal(0, NorleRen.Null2Int(empty, "Age", 0));
            Assert.Null(NorleRen.Null2IntNullable(empty, "Age"));
            Assert.Equal(new DateTime(1980, 5, 6), NorleRen.Null2Date(row, "Born"));
            Assert.Equal(NorleRen.MinDate, NorleRen.Null2Date(empty, "Born"));
            Assert.Equal(1.5m, NorleRen.Null2Decimal(row, "Amount"));
            Assert.Equal(0m, NorleRen.Null2Decimal(empty, "Amount"));
            Assert.True(NorleRen.Null2Bool(row, "Flag"));
            Assert.False(NorleRen.Null2Bool(empty, "Flag"));

            Assert.Equal(42, NorleRen.DBNull2Value<int>(row, "Age"));
            Assert.Equal(7, NorleRen.DBNull2Value<int>(empty, "Age", 7));
            Assert.Equal(7, NorleRen.DBNull2Value<int>(DBNull.Value, 7));
            Assert.Null(NorleRen.DBNull2Nullable<int>(empty, "Age"));
            Assert.Equal(DBNull.Value, NorleRen.Nullable2DBNull<int>(null));
            Assert.Equal(5, NorleRen.Nullable2DBNull<int>(5));
            Assert.Equal(DBNull.Value, NorleRen.String2DBNull(""));
            Assert.Equal("x", NorleRen.String2DBNull("x"));

            // The version picks the value before or after an edit.
            table.AcceptChanges();
            row["Name"] = DBNull.Value;
            Assert.Equal("-", row.Null2String("Name", "-"));
            Assert.Equal("Ann", row.Null2String("Name", "-", DataRowVersion.Original));
        }
    }
}
