/*
 * Exercises SearchCondition end to end: conditions, nested groups and raw text are added, the
 * built filter text is compared with the expected string, and the same filter is run through
 * DataTable.Select on a small in-memory table. Running it there checks that the generated text is
 * a valid filter expression, not only that it looks right. The tests also cover the operators that
 * handle nulls and bits, joining single words into a search, flattening of groups, copying, lookup
 * and removal by field name.
 */
using System;
using System.Data;
using System.Linq;
using Nordator.Utilities;
using Nordator.Utilities.Configuration;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class SearchConditionTests
    {
        /// <summary>
        /// Five rows cover each column type and include a null Born (row 4) and a null Qty (row 5);
        /// the two "Smart" rows are told apart by Qty.
        /// </summary>
        static DataTable People()
        {
            var t = new DataTable();
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Qty", typeof(int));
            t.Columns.Add("Born", typeof(DateTime));
            t.Columns.Add("Active", typeof(bool));
            t.Rows.Add("Smith", 1, new DateTime(1990, 5, 1), true);
            t.Rows.Add("Smart", 20, new DateTime(2001, 2, 3), false);
            t.Rows.Add("Smart", 5, new DateTime(2005, 1, 1), true);
            t.Rows.Add("Jones red car", 2, DBNull.Value, true);
            t.Rows.Add("Carl Redd", DBNull.Value, new DateTime(2010, 1, 1), false);
            return t;
        }

        /// <summary>
        /// Build with false, like Build(false) below, leaves out the " WHERE " prefix, because
        /// DataTable.Select expects a bare filter. Each row becomes "Name/Qty", and a DBNull Qty
        /// prints as nothing ("Carl Redd/"). Ordinal sorting keeps the assertions independent of
        /// row order.
        /// </summary>
        static string[] Select(DataTable t, SearchCondition sc)
        {
            return t.Select(sc.Build(new CommandBuilder(eComponentDataProvider.ADO_NET), false))
                .Select(r => r["Name"] + "/" + r["Qty"]).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void U4_NestedGroupWithInBuildsWhereAndRunsInDataTableSelect()
        {
            var sc = new SearchCondition();
            // The "*" wildcard is written out as "%", so "Sm*" builds LIKE 'Sm%'.
            sc.Add(eSearchFieldType.String, "Name", eSearchByOperator.Like, "Sm*");
            var g = new SearchCondition();
            g.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.In, new[] { 1, 2 });
            g.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Greater, 10, eSearchByConditionJoiner.OR);
            // A nested group is wrapped in its own parentheses and joined to the parent with AND.
            // Its own second entry uses OR.
            sc.Add(g);

            Assert.Equal(" WHERE  (Name LIKE 'Sm%')  AND  ( (Qty IN (1,2))  OR  (Qty > 10) ) ", sc.Build());
            // Smith (Qty 1 is in the list) and Smart/20 (Qty above 10) pass. Smart/5 matches the
            // name but fails both Qty tests.
            Assert.Equal(new[] { "Smart/20", "Smith/1" }, Select(People(), sc));
        }

        [Fact]
        public void U4_DatesBooleansNullsAndBitTestsRunInDataTableSelect()
        {
            var t = People();
            var sc = new SearchCondition();
            // Smart/20, born exactly on the bound and inactive, passes. Carl Redd (2010, inactive)
            // passes too, while the active rows fail the Active test.
            sc.Add(eSearchFieldType.Date, "Born", eSearchByOperator.GreaterEqual, new DateTime(2001, 2, 3));
            sc.Add(eSearchFieldType.Boolean, "Active", eSearchByOperator.Equal, false);
            Assert.Equal(new[] { "Carl Redd/", "Smart/20" }, Select(t, sc));

            sc = new SearchCondition();
            // EqualOrNULL adds the null Qty row (Carl Redd) to the row whose Qty equals 5.
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.EqualOrNULL, 5);
            Assert.Equal(new[] { "Carl Redd/", "Smart/5" }, Select(t, sc));
            sc = new SearchCondition();
            // A null value leaves only the rows whose Qty is null.
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.EqualOrNULL, null);
            Assert.Equal(new[] { "Carl Redd/" }, Select(t, sc));
            sc = new SearchCondition();
            // No row has Qty 0 and the null row is counted as different, so all five rows pass.
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.DifferentOrNULL, 0);
            Assert.Equal(5, Select(t, sc).Length);
            sc = new SearchCondition();
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Undefined, 20);
            // Jones is the only name matching "J*", and its Qty 2 also fails the first test, so it
            // is the one row dropped.
            sc.Add(eSearchFieldType.String, "Name", eSearchByOperator.NotLike, "J*", eSearchByConditionJoiner.OR);
            Assert.Equal(new[] { "Carl Redd/", "Smart/20", "Smart/5", "Smith/1" }, Select(t, sc));

            sc = new SearchCondition();
            // And is a bit test: 5 and 20 both have the 4 bit set, but the raw "Qty < 10" text,
            // joined with AND, keeps only 5.
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.And, 4);
            sc.Add("Qty < 10");
            Assert.Equal(new[] { "Smart/5" }, Select(t, sc));
        }

        [Fact]
        public void U4_CombinatorialSearchSingleEntryGroupsAndFieldLookup()
        {
            // Surrounding and repeated spaces are dropped, giving two LIKE '%word%' entries joined
            // with AND.
            var words = SearchCondition.GetStringCombinatorialSearch("Name", "  red  car ");
            Assert.Equal(2, words.Count);
            // DataTable LIKE ignores case by default here, so "Carl Redd" matches through "Carl"
            // and "Redd" alongside "Jones red car".
            Assert.Equal(new[] { "Carl Redd/", "Jones red car/2" }, Select(People(), words));
            // Input of only spaces yields no entries, and an empty condition builds no text at
            // all, not even " WHERE ".
            Assert.Equal(string.Empty, SearchCondition.GetStringCombinatorialSearch("Name", "   ").Build());

            var sc = new SearchCondition();
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Equal, 1);
            var one = new SearchCondition { Joiner = eSearchByConditionJoiner.OR };
            one.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Equal, 2);
            sc.Add(one);
            // The one-entry group is flattened into the parent with its OR joiner, the empty group
            // adds nothing, and the two-word group stays a group. That gives the count of 3.
            sc.Add(new SearchCondition());
            sc.Add(words);
            Assert.Equal(3, sc.Count);
            Assert.IsType<SearchConditionItem>(sc[1]);
            Assert.Equal(" (Qty = 1)  OR  (Qty = 2)  AND  ( (Name LIKE '%red%')  AND  (Name LIKE '%car%') ) ", sc.Build(false));

            var copy = new SearchCondition();
            copy.CopyFrom(sc);
            Assert.Equal(sc.Build(), copy.Build());

            Assert.True(sc.Contains("Name"));
            // Get also reaches into nested groups and returns the values as converted for the
            // query, wildcards included.
            Assert.Equal(new object[] { "%red%", "%car%" }, sc.Get("Name").ToArray());
            sc.Remove("Name");
            Assert.False(sc.Contains("Name"));
            Assert.Equal(new object[] { 1, 2 }, sc.Get("Qty").ToArray());
        }

        [Fact]
        public void U4_DefaultBitOperatorAndGroupEmptiedByRemoveBuildValidText()
        {
            var sc = new SearchCondition();
            // With the Undefined operator the item falls back to its DefaultOperator. Here that is
            // a bit test on 4: 20 and 5 pass, while 1, 2 and the null Qty fail.
            sc.Add(new SearchConditionItem(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Undefined, 4) { DefaultOperator = eSearchByOperator.And });
            Assert.Equal(new[] { "Smart/20", "Smart/5" }, Select(People(), sc));

            sc = new SearchCondition();
            sc.Add(eSearchFieldType.Numeric, "Qty", eSearchByOperator.Equal, 1);
            var g = new SearchCondition();
            g.Add(eSearchFieldType.String, "Name", eSearchByOperator.Like, "Sm*");
            g.Add(eSearchFieldType.String, "Name", eSearchByOperator.Like, "J*", eSearchByConditionJoiner.OR);
            sc.Add(g);
            // Removing both Name entries empties the group, and the empty group is left out of the
            // text rather than written as "()".
            sc.Remove("Name");
            Assert.Equal(" WHERE  (Qty = 1) ", sc.Build());
        }

        // Issue 13 item 1: a string's default is null, so NULL text must still count as different.
        [Fact]
        public void U4_DifferentOrNullOnTextSelectsTheNullRows()
        {
            var t = new DataTable();
            t.Columns.Add("Categoria", typeof(string));
            t.Rows.Add("Analgésico");
            t.Rows.Add(DBNull.Value);
            t.Rows.Add("Antibiótico");
            var sc = new SearchCondition();
            sc.Add(eSearchFieldType.String, "Categoria", eSearchByOperator.DifferentOrNULL, "Analgésico");
            // No sort is applied here, so the expected values follow the table's row order, with
            // DBNull standing for the null row.
            Assert.Equal(new object[] { DBNull.Value, "Antibiótico" },
                t.Select(sc.Build(new CommandBuilder(eComponentDataProvider.ADO_NET), false)).Select(r => r[0]).ToArray());
        }
    }
}
