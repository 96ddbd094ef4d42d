/*
 * Checks the SQL text CommandBuilder produces for each data provider family. It covers INSERT,
 * UPDATE and DELETE built from a DataRow, the literal form of dates, booleans, numbers and
 * strings, search operators and values, and bit tests. The row helper gives one table whose
 * statements exercise every literal form at once. Expected strings are compared exactly, including
 * doubled spaces.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Nordator.Utilities;
using Nordator.Utilities.Configuration;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CommandBuilderTests
    {
        static DataRow Row()
        {
            // Id is auto-increment and the primary key, so INSERT leaves it out and UPDATE and
            // DELETE use it in WHERE; the name holds a quote to test escaping.
            var t = new DataTable("T");
            var id = t.Columns.Add("Id", typeof(int));
            id.AutoIncrement = true;
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("When", typeof(DateTime));
            t.Columns.Add("Active", typeof(bool));
            t.Columns.Add("Amount", typeof(decimal));
            t.PrimaryKey = new[] { id };
            return t.Rows.Add(5, "O'Brien", new DateTime(2020, 1, 2, 3, 4, 5), true, 1.5m);
        }

        [Fact]
        public void U3_InsertUpdateDeleteFromRowForSqlServer()
        {
            var cb = new CommandBuilder(eComponentDataProvider.SqlServer);
            var r = Row();
            // SQL Server gets bracketed names, an OUTPUT INSERTED clause returning the generated
            // Id, the quote doubled, dates as quoted yyyy/MM/dd text and true as 1.
            Assert.Equal("INSERT INTO T ([Name], [When], [Active], [Amount]) OUTPUT INSERTED.[Id] VALUES ('O''Brien', '2020/01/02 03:04:05', 1, 1.5)", cb.GetInsertStatement(r));
            Assert.Equal("UPDATE T SET [Name] = 'O''Brien', [When] = '2020/01/02 03:04:05', [Active] = 1, [Amount] = 1.5 WHERE [Id] = 5", cb.GetUpdateStatement(r));
            Assert.Equal("DELETE FROM T WHERE [Id] = 5", cb.GetDeleteStatement(r));
        }

        [Fact]
        public void U3_InsertWithAutoIncrementOutsideSqlServerHasNoOutputClause()
        {
            // The default builder writes #...# dates and true for booleans, and adds no OUTPUT
            // clause.
            Assert.Equal("INSERT INTO T ([Name], [When], [Active], [Amount]) VALUES ('O''Brien', #2020/01/02 03:04:05#, true, 1.5)", new CommandBuilder().GetInsertStatement(Row()));
        }

        [Fact]
        public void U3_QuotingDatesAndBooleansPerProviderFamily()
        {
            var d = new DateTime(2020, 1, 2, 3, 4, 5);
            var r = Row();
            // A DBNull value must become NULL in the generated SET list.
            r["Name"] = DBNull.Value;

            var ce = new CommandBuilder(eComponentDataProvider.SqlServerCe);
            // SQL Server CE quotes names with double quotes and keeps the quoted date and 0/1
            // booleans.
            Assert.Equal("DELETE FROM T WHERE \"Id\" = 5", ce.GetDeleteStatement(r));
            Assert.Equal("'2020/01/02 03:04:05'", ce.FixDate(d));
            Assert.Equal("0", ce.FixBool(false));

            var fb = new CommandBuilder(eComponentDataProvider.OdbcFireBird);
            // The ODBC Firebird builder puts spaces around names instead of quotes and writes only
            // the date, month first.
            Assert.Equal("UPDATE T SET  Name  = NULL,  When  = '01-02-2020',  Active  = 1,  Amount  = 1.5 WHERE  Id  = 5", fb.GetUpdateStatement(r));

            var dd = new CommandBuilder(eComponentDataProvider.OdbcDataDirect);
            // DataDirect writes dates in braces, month first, and true as -1.
            Assert.Equal("{01/02/2020 03:04:05}", dd.FixDate(d));
            Assert.Equal("-1", dd.FixBool(true));

            var ora = new CommandBuilder(eComponentDataProvider.OleDbOracle);
            // Oracle dates go through to_Date with the day first and an explicit format mask.
            Assert.Equal("to_Date('02-01-2020 03:04:05','DD-MM-YYYY HH24:MI:SS')", ora.FixDate(d));
            Assert.Equal("true", ora.FixBool(true));

            var ole = new CommandBuilder();
            Assert.Equal("#2020/01/02 03:04:05#", ole.FixDate(d));
            Assert.Equal("NULL", ole.FixDate(null));
            Assert.Equal("NULL", ole.FixBool(null));
            // NoBitOp differs between the default builder and SQL Server CE.
            Assert.True(ole.NoBitOp);
            Assert.False(ce.NoBitOp);
        }

        [Fact]
        public void U3_FixValAndFixStrRules()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            try
            {
                // pt-PT uses a comma as its decimal separator, yet FixVal must still write a dot;
                // the finally restores the culture for later tests.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-PT");
                Assert.Equal("1234.5", CommandBuilder.FixVal(1234.5));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
            // NaN, infinity and null have no SQL number form and become NULL.
            Assert.Equal("NULL", CommandBuilder.FixVal(double.NaN));
            Assert.Equal("NULL", CommandBuilder.FixVal(float.PositiveInfinity));
            Assert.Equal("NULL", CommandBuilder.FixVal(null));
            // With the like flag * becomes the SQL % wildcard, without it * stays; the quote is
            // doubled either way.
            Assert.Equal("'a%''b'", CommandBuilder.FixStr("a*'b", true));
            Assert.Equal("'a*''b'", CommandBuilder.FixStr("a*'b"));
            Assert.Equal("NULL", CommandBuilder.FixStr(null));
        }

        [Fact]
        public void U3_OperatorsValuesAndTheirErrors()
        {
            var cb = new CommandBuilder(eComponentDataProvider.SqlServer);
            // Against DBNull or null, Equal turns into IS and Greater into IS NOT.
            Assert.Equal(" IS ", cb.GetOperator(eSearchByOperator.Equal, DBNull.Value));
            Assert.Equal(" IS NOT ", cb.GetOperator(eSearchByOperator.Greater, null));
            // Like gives LIKE only when the value holds a * wildcard; otherwise it falls back to
            // =.
            Assert.Equal(" LIKE ", cb.GetOperator(eSearchByOperator.Like, "Sm*"));
            Assert.Equal(" = ", cb.GetOperator(eSearchByOperator.Like, "Smith"));
            Assert.Equal(" NOT IN ", cb.GetOperator(eSearchByOperator.NotIn, new[] { 1 }));
            // And is a bit operator, not a comparison, so GetOperator rejects it.
            Assert.Throws<ApplicationException>(() => cb.GetOperator(eSearchByOperator.And, 1));

            // An array with the list flag becomes a parenthesised, comma-separated list; string
            // items are quoted and, with the like flag, * turns into %.
            Assert.Equal("(1,2,3)", cb.GetValue(eSearchFieldType.Numeric, new[] { 1, 2, 3 }, false, true));
            Assert.Equal("('a','b%')", cb.GetValue(eSearchFieldType.String, new[] { "a", "b*" }, true, true));
            // A string passed for a Date field gives NULL instead of being parsed.
            Assert.Equal("NULL", cb.GetValue(eSearchFieldType.Date, "2020-01-01"));
            Assert.Equal("1", cb.GetValue(eSearchFieldType.Boolean, true));
            // A scalar with the list flag set is refused, and so is a field type outside the enum.
            Assert.Throws<ArgumentException>(() => cb.GetValue(eSearchFieldType.Numeric, 5, false, true));
            Assert.Throws<ApplicationException>(() => cb.GetValue((eSearchFieldType)9, 5));

            var t = new DataTable("T");
            t.Columns.Add("X", typeof(TimeSpan));
            t.Rows.Add(TimeSpan.Zero);
            // A TimeSpan column has no literal form, so building an INSERT throws; Assert.Throws
            // demands exactly System.Exception.
            Assert.Throws<Exception>(() => cb.GetInsertStatement(t.Rows[0]));
        }

        [Fact]
        public void U3_BitCompareTextPerProvider()
        {
            // SQL Server tests the bit with &, while OleDb divides by the mask and takes MOD 2. A
            // mask of 0 compares the whole field to 0, and Equal is refused as a bit operator.
            Assert.Equal("((Flags & 4) <>  0)", new CommandBuilder(eComponentDataProvider.SqlServer).GetBitCompare("Flags", eSearchByOperator.And, 4));
            Assert.Equal("(((Flags \\ 4) MOD 2) =  0)", new CommandBuilder(eComponentDataProvider.OleDb).GetBitCompare("Flags", eSearchByOperator.NotAnd, 4));
            Assert.Equal("(Flags =  0)", new CommandBuilder(eComponentDataProvider.SqlServer).GetBitCompare("Flags", eSearchByOperator.And, 0));
            Assert.Throws<ApplicationException>(() => new CommandBuilder().GetBitCompare("Flags", eSearchByOperator.Equal, 4));
        }

        // Issue 6 item 4: the ADO_NET bit test runs in DataTable.Select and picks the rows with the bit set.
        [Fact]
        public void U3_AdoNetBitTestSelectsRowsWithTheBitSet()
        {
            var t = new DataTable();
            t.Columns.Add("Flags", typeof(int));
            // Values 0 to 15 cover every pattern of the low four bits.
            for (int i = 0; i < 16; i++) t.Rows.Add(i);
            var cb = new CommandBuilder(eComponentDataProvider.ADO_NET);

            int[] set = t.Select(cb.GetBitCompare("Flags", eSearchByOperator.And, 4)).Select(r => (int)r[0]).OrderBy(i => i).ToArray();
            // Bit value 4 is set in 4 to 7 and 12 to 15; bit value 2 is clear in 0, 1, 4, 5, 8, 9,
            // 12 and 13.
            Assert.Equal(new[] { 4, 5, 6, 7, 12, 13, 14, 15 }, set);
            int[] clear = t.Select(cb.GetBitCompare("Flags", eSearchByOperator.NotAnd, 2)).Select(r => (int)r[0]).OrderBy(i => i).ToArray();
            Assert.Equal(new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, clear);
        }
    }
}
