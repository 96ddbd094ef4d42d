/*
 * Checks the search-condition text built by the numeric and date range controls. Each bound that
 * is set adds one comparison, and the comparisons are joined with AND after WHERE. A bound left
 * empty, or holding unfinished text, adds nothing. The date range drops the time of day and turns
 * the end into a strict less-than against the following day; with the integer field type it writes
 * that bound as ticks.
 */
using System;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class IntervalTests
    {
        [Fact]
        public void U73_RangesGiveTheSearchConditionText()
        {
            using (var form = new Form())
            {
                var numbers = new Interval();
                var dates = new IntervalDateTime();
                form.Controls.Add(numbers);
                form.Controls.Add(dates);
                form.Show();

                numbers.ValStart = 10;
                numbers.ValEnd = 500;
                Assert.Equal(" WHERE  (Price >= 10)  AND  (Price <= 500) ", numbers.GetSearchCondition("Price").Build());
                numbers.ValStart = null;
                // With the start cleared, only the upper bound remains.
                Assert.Equal(" WHERE  (Price <= 500) ", numbers.GetSearchCondition("Price").Build());

                // Unchecked pickers add nothing; the end day is taken whole.
                Assert.Equal("", dates.GetSearchCondition("Day").Build());
                dates.ValStart = new DateTime(2025, 4, 1, 15, 30, 0);
                dates.ValEnd = new DateTime(2025, 4, 30, 9, 0, 0);
                // Times are dropped: the start becomes midnight of its day, and the end becomes a
                // strict bound at midnight of the next day, so the whole end day is included.
                Assert.Equal(" WHERE  (Day >= #2025/04/01 00:00:00#)  AND  (Day < #2025/05/01 00:00:00#) ",
                    dates.GetSearchCondition("Day").Build());
                dates.ValStart = null;
                // For the integer field type, the same next-day bound is written as its tick count
                // instead of a # date literal.
                Assert.Equal(" WHERE  (Day < " + new DateTime(2025, 5, 1).Ticks + ") ",
                    dates.GetSearchCondition(eSearchFieldType.Integer, "Day").Build());
                form.Close();
            }
        }

        [Fact]
        public void U73_NumberNotFinishedAddsNoBorder()
        {
            using (var form = new Form())
            {
                var numbers = new Interval();
                form.Controls.Add(numbers);
                form.Show();

                // A lone minus sign is not a number, so the start adds no condition.
                numbers.Start.Text = "-";
                numbers.ValEnd = 500;
                Assert.Equal(" WHERE  (Price <= 500) ", numbers.GetSearchCondition("Price").Build());
                numbers.ValStart = 10;
                numbers.End.Text = "-";
                Assert.Equal(" WHERE  (Price >= 10) ", numbers.GetSearchCondition("Price").Build());
                form.Close();
            }
        }
    }
}
