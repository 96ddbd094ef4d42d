/*
 * Exercises the static helpers of NorleRen and its DateTime extension methods, one fact per group
 * of helpers: week bounds, truncation, Easter, strict and tolerant parsing, lenient conversions
 * and enum tables, string tools, the expression evaluator, hashing and Base64, the reversible
 * Encrypt, digit compression and activation keys. Each fact feeds fixed inputs and compares
 * against literal expected values, so a changed rule in NorleRen shows up as a failed equality
 * here.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class NorleRenTests
    {
        [Fact]
        public void U16_WeekBoundsSecondsEasterParsingAndMonths()
        {
            // The sample is a Wednesday with a time of day. The week bounds are the Monday two
            // days earlier and the Sunday four days later, and both keep the time and
            // milliseconds.
            var wed = new DateTime(2024, 5, 15, 10, 20, 30, 500);
            Assert.Equal(new DateTime(2024, 5, 13, 10, 20, 30, 500), NorleRen.Get1stDayOfWeek(wed));
            Assert.Equal(new DateTime(2024, 5, 19, 10, 20, 30, 500), NorleRen.GetLastDayOfWeek(wed));
            // A Sunday input still maps back to the Monday six days before it, so weeks run Monday
            // to Sunday rather than Sunday to Saturday.
            Assert.Equal(new DateTime(2024, 5, 13), NorleRen.Get1stDayOfWeek(new DateTime(2024, 5, 19)));
            Assert.Equal(new DateTime(2024, 5, 19), NorleRen.GetLastDayOfWeek(new DateTime(2024, 5, 19)));
            // RemoveSeconds drops both seconds and milliseconds. Truncate with no argument drops
            // only the milliseconds, and with one hour it cuts down to the whole hour.
            Assert.Equal(new DateTime(2024, 5, 15, 10, 20, 0), NorleRen.RemoveSeconds(wed));
            Assert.Equal(new DateTime(2024, 5, 15, 10, 20, 30), wed.Truncate());
            Assert.Equal(new DateTime(2024, 5, 15, 10, 0, 0), wed.Truncate(TimeSpan.FromHours(1)));
            // Exactly 24 hours later still counts as within 24 hours, 25 hours does not, and an
            // earlier first argument is false rather than being taken as an absolute gap.
            Assert.True(NorleRen.IsLess24h(wed.AddHours(24), wed));
            Assert.False(NorleRen.IsLess24h(wed.AddHours(25), wed));
            Assert.False(NorleRen.IsLess24h(wed.AddHours(-1), wed));
            Assert.Equal(new DateTime(2024, 3, 31), NorleRen.DiaDePascoa(2024));
            Assert.Equal(new DateTime(2000, 4, 23), NorleRen.DiaDePascoa(2000));
            // Counts calendar month steps and ignores the day of month: from month 11 to month 2
            // of the next year is 3, even though the span is barely two months.
            Assert.Equal(3, NorleRen.TotalMonths(new DateTime(2023, 11, 30), new DateTime(2024, 2, 1)));

            // Dot, slash and dash are all accepted as day-month-year separators. A year-first
            // string is rejected with the Portuguese message asked for below.
            Assert.Equal(new DateTime(2024, 5, 15), NorleRen.ParseExactDate("15.05.2024"));
            Assert.Equal(new DateTime(2024, 5, 15), NorleRen.ParseExactDate("15/05/2024"));
            Assert.Equal(new DateTime(2024, 5, 15, 8, 5, 0), NorleRen.ParseExactDateTime("15-05-2024 08:05"));
            Assert.Equal(new TimeSpan(8, 5, 0), NorleRen.ParseExactTime("08:05").TimeOfDay);
            var ex = Assert.Throws<ApplicationException>(() => NorleRen.ParseExactDate("2024-05-15"));
            Assert.Equal("Introduza a data num formato válido: dd.mm.yyyy", ex.Message);
            // The date-time parser needs a time part, and the time parser rejects a letter between
            // hours and minutes.
            Assert.Throws<ApplicationException>(() => NorleRen.ParseExactDateTime("15.05.2024"));
            Assert.Throws<ApplicationException>(() => NorleRen.ParseExactTime("8h05"));
            // The Try forms return false instead of throwing, and 25:00 is out of range for a
            // time.
            Assert.True(NorleRen.TryParseExactDate("15-05-2024", out DateTime d) && d == new DateTime(2024, 5, 15));
            Assert.False(NorleRen.TryParseExactDateTime("15-05-2024", out d));
            Assert.False(NorleRen.TryParseExactTime("25:00", out d));
        }

        // Issue 6 item 11: the two exceptions of Gauss's rule.
        [Fact]
        public void U16_EasterKeepsGaussExceptions()
        {
            // In these years the bare formula lands a week late, and the rule's two exceptions
            // move Easter back by seven days. The last line is an ordinary year for comparison.
            Assert.Equal(new DateTime(1981, 4, 19), NorleRen.DiaDePascoa(1981));
            Assert.Equal(new DateTime(2076, 4, 19), NorleRen.DiaDePascoa(2076));
            Assert.Equal(new DateTime(1954, 4, 18), NorleRen.DiaDePascoa(1954));
            Assert.Equal(new DateTime(2049, 4, 18), NorleRen.DiaDePascoa(2049));
            Assert.Equal(new DateTime(2011, 4, 24), NorleRen.DiaDePascoa(2011));
        }

        // Issue 6 item 13: a negative index gives the caller's null value.
        [Fact]
        public void U17_Null2IntNegativeIndexGivesNullValue()
        {
            var t = new DataTable();
            t.Columns.Add("A", typeof(int));
            var r = t.Rows.Add(DBNull.Value);
            // A null cell at a valid index gives the supplied default as well, so both an index
            // below zero and DBNull return 7.
            Assert.Equal(7, NorleRen.Null2Int(r, -1, 7));
            Assert.Equal(7, NorleRen.Null2Int(r, 0, 7));
        }

        [Fact]
        public void U18_LenientConversionAndEnumUtilities()
        {
            // The lenient checks accept thousands separators and surrounding spaces but reject
            // letters and a fraction where an integer is asked for. Failed conversions give 0 or
            // null rather than throwing, and 300 is null as a byte because it overflows the range.
            Assert.True(NorleRen.IsDate("2024-05-15"));
            Assert.False(NorleRen.IsDate("tomorrow"));
            Assert.True(NorleRen.IsNumeric("1,234.5"));
            Assert.False(NorleRen.IsNumeric("12a"));
            Assert.True(NorleRen.IsInteger(" 42 "));
            Assert.False(NorleRen.IsInteger("4.2"));
            Assert.Equal(42, NorleRen.ToInt(" 42 "));
            Assert.Equal(0, NorleRen.ToInt("x"));
            Assert.Null(NorleRen.ToIntNullable("x"));
            Assert.Null(NorleRen.ToByteNullable(300));
            Assert.Equal(9000000000L, NorleRen.ToLong((object)"9000000000"));
            Assert.Equal(12, NorleRen.ToNullable<int>("12"));
            Assert.Null(NorleRen.ToNullable<int>("x"));

            // The third argument is returned when the conversion fails. The fourth is used for
            // DBNull, so DBNull gives 0 and not -1. A nullable target type receives the boxed
            // underlying value.
            Assert.Equal(12, NorleRen.ConvertType("12", typeof(int)));
            Assert.Equal(-1, NorleRen.ConvertType("x", typeof(int), -1));
            Assert.Equal(0, NorleRen.ConvertType(DBNull.Value, typeof(int), -1, 0));
            Assert.Equal(5, NorleRen.ConvertType(5, typeof(int?)));

            // Matching ignores case by default, and passing false makes it case-sensitive, so
            // lowercase monday then fails.
            Assert.True(NorleRen.EnumTryParse("monday", out DayOfWeek day));
            Assert.Equal(DayOfWeek.Monday, day);
            Assert.False(NorleRen.EnumTryParse("monday", false, out day));
            Assert.False(NorleRen.EnumTryParse("Funday", out day));
            Assert.Equal(8, NorleRen.EnumToList<eTipoDuracao>().Count);
            // A non-enum type argument is rejected with ArgumentException instead of giving an
            // empty list.
            Assert.Throws<ArgumentException>(() => NorleRen.EnumToList<int>());

            // The table has ID and Description columns in declaration order, so the third row
            // carries value 3. Sorting by Description descending puts the alphabetically last name
            // first.
            DataTable t = NorleRen.Enum2DataTable(typeof(eTipoDuracao));
            Assert.Equal(8, t.Rows.Count);
            Assert.Equal(3, t.Rows[2]["ID"]);
            Assert.Equal("Meses", t.Rows[2]["Description"]);
            DataTable sorted = NorleRen.SortDataTable(t, "Description DESC");
            Assert.Equal("Semanas", sorted.Rows[0]["Description"]);
        }

        [Fact]
        public void U19_StringToolkit()
        {
            // By default the symbols are reduced to plain letters as well as the accents. Passing
            // false strips only the accents.
            Assert.Equal("Acao eo", NorleRen.RemoveDiacritics("Ação €º"));
            Assert.Equal("Acao €º", NorleRen.RemoveDiacritics("Ação €º", false));
            Assert.Equal("João Da Silva", NorleRen.TitleCase("JOÃO DA SILVA"));
            Assert.Equal("Abc", NorleRen.CapitalizeFirstLetter("abc"));
            Assert.Equal("a-b+c", NorleRen.ReplaceLastOccurrence("a-b-c", "-", "+"));
            Assert.Equal("a+b-c", NorleRen.ReplaceFirstOccurrence("a-b-c", "-", "+"));
            // Occurrences are counted from 1. Asking for a third dash in a string that has one
            // returns the input unchanged.
            Assert.Equal("a-b+c-d", NorleRen.ReplaceNthOccurrence("a-b-c-d", 2, "-", "+"));
            Assert.Equal("a-b", NorleRen.ReplaceNthOccurrence("a-b", 3, "-", "+"));
            // Four dots reduce to one, so replacement repeats until no match is left. Yet a
            // replacement that contains its own search text is applied once and does not loop.
            Assert.Equal("a.b", NorleRen.ReplaceAllOccurrences("a....b", "..", "."));
            Assert.Equal("baab", NorleRen.ReplaceAllOccurrences("bab", "a", "aa"));
            // Hashtable keys match regardless of case, so both NAME and name are replaced.
            Assert.Equal("Hello Ann, bye Ann", NorleRen.StringReplace("Hello NAME, bye name", new Hashtable { { "Name", "Ann" } }));
            // Returns what lies between the outermost matching pair, keeping the nested pair
            // inside it. An unclosed bracket gives an empty string, and other delimiter characters
            // can be passed in.
            Assert.Equal("a(b)c", NorleRen.GetTextInside("f(a(b)c)d"));
            Assert.Equal("", NorleRen.GetTextInside("f(a(b"));
            Assert.Equal("x", NorleRen.GetTextInside("[x]", '[', ']'));
            // n counts from 1: the second dash is at index 3. Asking for a fourth dash, or for n
            // of 0, gives -1.
            Assert.Equal(3, NorleRen.NthIndexOf("a-b-c-d", "-", 0, 2));
            Assert.Equal(-1, NorleRen.NthIndexOf("a-b-c-d", "-", 0, 4));
            Assert.Equal(-1, NorleRen.NthIndexOf("a-b", "-", 0, 0));
            // Breaks at the last space that fits in width 7, keeping that space before the
            // newline.
            Assert.Equal("aaa bbb " + Environment.NewLine + "ccc", NorleRen.SplitString("aaa bbb ccc", ' ', 7));
            Assert.Equal("ab  ", NorleRen.FillSpaces("ab", 4));
            Assert.Equal("ab", NorleRen.Left("abc", 2));
            Assert.Null(NorleRen.Left(null, 2));
            Assert.True(NorleRen.IsNullOrWhiteSpace(" \t"));

            // Semicolons separate terms, a-b is an inclusive range, * matches anything and !
            // excludes a value. A mask of only exclusions matches every value not excluded, so 4
            // passes !3.
            Assert.True(NorleRen.MatchMaskValue("1;5-7", v => v == 6));
            Assert.False(NorleRen.MatchMaskValue("1;5-7", v => v == 8));
            Assert.True(NorleRen.MatchMaskValue("*;!5", v => v == 4));
            Assert.False(NorleRen.MatchMaskValue("*;!5", v => v == 5));
            Assert.True(NorleRen.MatchMaskValue("!3", v => v == 4));
        }

        [Fact]
        public void U20_EvaluatesMathExpressions()
        {
            // Operator precedence applies, a comma is read as a decimal point, and nested Math
            // calls are evaluated. The Try form returns null when the expression has an unknown
            // name such as x.
            Assert.Equal(14.0, NorleRen.EvaluateMathExpression("2 + 3 * 4"));
            Assert.Equal(1.5, NorleRen.EvaluateMathExpression("1,5"));
            Assert.Equal(5.14, NorleRen.EvaluateMathExpression("Math.Round(2.567, 2) * 2"), 10);
            Assert.Equal(8.0, NorleRen.EvaluateMathExpression("Math.Max(2, Math.Abs(-7)) + 1"));
            Assert.Equal(3.0, NorleRen.TryEvaluateMathExpression("Math.Sqrt(9)"));
            Assert.Null(NorleRen.TryEvaluateMathExpression("2 + x"));
        }

        [Fact]
        public void U23_HashesEncodingsXorAndNumberCompression()
        {
            // The default output is uppercase hex with no separators. With false the same bytes
            // come out as dash-separated pairs.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", NorleRen.GenerateHash("abc"));
            Assert.Equal("A9-99-3E-36-47-06-81-6A-BA-3E-25-71-78-50-C2-6C-9C-D0-D8-9D", NorleRen.GenerateHash("abc", Encoding.ASCII, false));
            Assert.Equal("aGVsbG8=", NorleRen.EncodeTo64("hello"));
            Assert.Equal("hello", NorleRen.DecodeFrom64("aGVsbG8="));
            Assert.Equal("ção", NorleRen.DecodeFrom64(NorleRen.EncodeTo64("ção", Encoding.UTF8), Encoding.UTF8));

            // Encrypt is its own inverse with the same key, and the one-argument overload uses a
            // built-in key, so applying it twice restores the text.
            string x = NorleRen.Encrypt("Hello, world", "key");
            Assert.NotEqual("Hello, world", x);
            Assert.Equal("Hello, world", NorleRen.Encrypt(x, "key"));
            Assert.Equal("Hello", NorleRen.Encrypt(NorleRen.Encrypt("Hello")));

            // Leading zeros are not kept through compression. Any non-digit makes the compressed
            // form an empty string.
            Assert.Equal("12345", NorleRen.UncompressStringNumber(NorleRen.CompressStringNumber("0012345")));
            Assert.Equal(string.Empty, NorleRen.CompressStringNumber("12a"));
        }

        // Issue 6 item 12: numbers longer than 18 digits come back as they went in.
        [Fact]
        public void U23_CompressedNumbersComeBackWithInnerZeros()
        {
            // Covers values past 18 digits with zeros in the middle and at the end, which must
            // survive the round trip exactly.
            foreach (string n in new[] { "1000000000000000000005", "1000000000000000000", "123456789012345678", "1234567890123456789000000000000000000001" })
                Assert.Equal(n, NorleRen.UncompressStringNumber(NorleRen.CompressStringNumber(n)));
        }

        [Fact]
        public void U24_ActivationKeyFromFixedInputs()
        {
            // The expected keys are fixed literals. The later cases show that a null or empty
            // third argument and a dash in the fourth are accepted without throwing.
            Assert.Equal("9191919108109311230", NorleRen.GetSoftwareActivationKey(3, 4, "12", "9876", 5, new DateTime(2030, 12, 31)));
            Assert.Equal("8540982", NorleRen.GetSoftwareActivationKey(0, 5, null, "123"));
            Assert.Equal("0581", NorleRen.GetSoftwareActivationKey(0, 0, "", "AB-12", 0));
        }
    }
}
