/*
 * Groups stateless extension methods over framework types: component-wise arithmetic on Point,
 * PointF, Size and SizeF, LINQ-style helpers, conversion of typed lists into DataTables through
 * TypeDescriptor, string and StringBuilder search, trim and replace helpers, culture-aware date
 * and time formatting, and marshalling of control updates onto the UI thread. No method keeps
 * state between calls, so they can be called in any order. Each one either returns a new value or
 * acts only on the objects passed to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

namespace Nordator.Utilities
{
    /// <summary>
    /// Contains useful extension methods to apply to many different existing classes
    /// </summary>
    public static class ExtensionMethods
    {
        // Point extensions

        /// <summary>Gets the distance between two points.</summary>        
        public static int DistanceTo(this Point p1, Point p2)
        {
            // The Euclidean distance is rounded to the nearest integer by Convert.ToInt32, so
            // (0,0) to (3,4) gives 5 and (0,0) to (1,2) gives sqrt(5)≈2.236, which becomes 2.
            return Convert.ToInt32(Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2)));
        }
        
        /// <summary>Gets the distance between two points.</summary>        
        public static double DistanceTo(this PointF p1, PointF p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>Adds Point values to another Point value</summary>
        public static Point Add(this Point p1, Point p2)
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y);
        }

        /// <summary>Adds Point values to another Point value</summary>
        public static PointF Add(this Point p1, PointF p2)
        {
            // Adding an integer Point to a PointF promotes the coordinates to float, so the result
            // keeps any fractional part of p2.
            return new PointF(p1.X + p2.X, p1.Y + p2.Y);
        }

        /// <summary>Adds Point values to another Point value</summary>
        public static PointF Add(this PointF p1, PointF p2)
        {
            return new PointF(p1.X + p2.X, p1.Y + p2.Y);
        }

        /// <summary>Adds specified coordinates to another Point value</summary>
        public static Point Add(this Point p1, int x, int y)
        {
            return new Point(p1.X + x, p1.Y + y);
        }

        /// <summary>Adds specified coordinates to another Point value</summary>
        public static PointF Add(this PointF p1, float x, float y)
        {
            return new PointF(p1.X + x, p1.Y + y);
        }

        /// <summary>Substract Point values to another Point value</summary>
        public static Point Subtract(this Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>Substract Point values to another Point value</summary>
        public static PointF Subtract(this Point p1, PointF p2)
        {
            return new PointF(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>Substract Point values to another Point value</summary>
        public static PointF Subtract(this PointF p1, PointF p2)
        {
            return new PointF(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>Subtracts specified coordinates to another Point value</summary>
        public static Point Subtract(this Point p1, int x, int y)
        {
            return new Point(p1.X - x, p1.Y - y);
        }

        /// <summary>Subtracts specified coordinates to another Point value</summary>
        public static PointF Subtract(this Point p1, float x, float y)
        {
            // Returns a PointF even though p1 is integral, because the float offsets may carry
            // fractions.
            return new PointF(p1.X - x, p1.Y - y);
        }

        /// <summary>Multiplies Point values</summary>
        public static Point Multiply(this Point p1, Point p2)
        {
            // This is component-wise, not a dot product: (2,3) times (4,5) gives (8,15).
            return new Point(p1.X * p2.X, p1.Y * p2.Y);
        }

        /// <summary>Multiplies Point values</summary>
        public static PointF Multiply(this Point p1, PointF p2)
        {
            return new PointF(p1.X * p2.X, p1.Y * p2.Y);
        }

        /// <summary>Multiplies Point values</summary>
        public static PointF Multiply(this PointF p1, PointF p2)
        {
            return new PointF(p1.X * p2.X, p1.Y * p2.Y);
        }

        /// <summary>Divides Point values</summary>
        public static Point Divide(this Point p1, Point p2)
        {
            // Integer division truncates toward zero per component, so (7,-7) divided by (2,2)
            // gives (3,-3); a zero component in p2 throws DivideByZeroException.
            return new Point(p1.X / p2.X, p1.Y / p2.Y);
        }

        /// <summary>Divides Point values</summary>
        public static PointF Divide(this Point p1, PointF p2)
        {
            // Float division never throws; a zero component in p2 yields infinity or NaN in that
            // coordinate.
            return new PointF(p1.X / p2.X, p1.Y / p2.Y);
        }

        /// <summary>Divides Point values</summary>
        public static PointF Divide(this PointF p1, PointF p2)
        {
            return new PointF(p1.X / p2.X, p1.Y / p2.Y);
        }

        /// <summary>Size multiplication</summary>
        public static Size Multiply(this Size s1, int factor)
        {
            return new Size(s1.Width * factor, s1.Height * factor);
        }

        /// <summary>Size multiplication</summary>
        public static SizeF Multiply(this SizeF s1, float factor)
        {
            return new SizeF(s1.Width * factor, s1.Height * factor);
        }

        /// <summary>Size multiplication</summary>
        public static SizeF Multiply(this Size s1, Size s2)
        {
            // Multiplies width by width and height by height, and returns SizeF even though both
            // inputs are integral.
            return new SizeF(s1.Width * s2.Width, s1.Height * s2.Height);
        }

        /// <summary>Size multiplication</summary>
        public static SizeF Multiply(this SizeF s1, SizeF s2)
        {
            return new SizeF(s1.Width * s2.Width, s1.Height * s2.Height);
        }

        /// <summary>Size division</summary>
        public static SizeF Divide(this Size s1, float factor)
        {
            // Width and height are converted to float before dividing, so Size(5,3) divided by 2
            // gives (2.5,1.5).
            return new SizeF(s1.Width / factor, s1.Height / factor);
        }

        /// <summary>Size division</summary>
        public static SizeF Divide(this SizeF s1, float factor)
        {
            return new SizeF(s1.Width / factor, s1.Height / factor);
        }

        /// <summary>Size division</summary>
        public static SizeF Divide(this Size s1, SizeF s2)
        {
            return new SizeF(s1.Width / s2.Width, s1.Height / s2.Height);
        }

        /// <summary>Size division</summary>
        public static SizeF Divide(this SizeF s1, SizeF s2)
        {
            return new SizeF(s1.Width / s2.Width, s1.Height / s2.Height);
        }

		

        /// <summary>Iterates called <Action> over every object in supplied collection.</summary>
        /// <typeparam name="T">Unknown class</typeparam>
        /// <param name="enumeration">Collection of unknown if not inferred-type objects</param>
        /// <param name="action">Action to perform on each item in the collection</param>
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            // Runs eagerly and in order; an exception thrown by action stops the loop and leaves
            // the remaining items unvisited.
            foreach (T item in enumeration)
            {
                action(item);
            }
        }

        /// <summary>For: IEnumerable<T>.Distinct(keySelectorLambda as Func<item,key>) replacement</summary>        
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Because this is an iterator, nothing runs until the result is enumerated, and each
            // enumeration starts with a fresh set of seen keys.
            var seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // HashSet.Add returns false for a key already seen, so only the first element per
                // key is yielded, in source order, using the default equality comparer for TKey.
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
            }
        }

        /// <summary>
        /// converts a list of elements to a text DataTable with item descriptions (DisplayName attribute value)
        /// </summary>
        public static DataTable ToTextDataTable<T>(this IEnumerable<T> source)
        {
            // The columns are added without a type, so every column is typed as string and each
            // property value is stored as text.
            DataTable dataTable = new DataTable();
            
            // TypeDescriptor reads the declared type T rather than each item's runtime type, so
            // properties that exist only on derived items are ignored.
            var props = TypeDescriptor.GetProperties(typeof(T));

            foreach (PropertyDescriptor prop in props)
            {
                var column = dataTable.Columns.Add(prop.Name);
                // DisplayName falls back to the property name when no DisplayName attribute is
                // present.
                column.Caption = prop.DisplayName;
                column.ReadOnly = prop.IsReadOnly;
            }
            foreach (T item in source)
            {
                var row = dataTable.NewRow();
                foreach (PropertyDescriptor prop in props)
                {   
                    row[prop.Name] = prop.GetValue(item);
                }
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }

        /// <summary>
        /// Converts a list of elements to a real DataTable
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> source)
        {
            DataTable dataTable = new DataTable();
            
            var props = TypeDescriptor.GetProperties(typeof(T));

            foreach (PropertyDescriptor prop in props)
            {
                // Nullable properties are unwrapped to their underlying type because DataColumn
                // does not accept Nullable types; an int? property yields an Int32 column.
                var column = dataTable.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                column.Caption = prop.DisplayName;
                column.ReadOnly = prop.IsReadOnly;
            }
            foreach (T item in source)
            {
                var row = dataTable.NewRow();
                foreach (PropertyDescriptor prop in props)
                {
                    // Null property values become DBNull.Value, the value DataTable uses for
                    // missing data in a typed column.
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }

        /// <summary>Changes the header texts of a given datatable using the first ros as new header texts</summary>
        public static void BuildHeadersFromFirstRow(this DataTable dt)
        {
            // Requires at least one row; on an empty table Rows[0] throws
            // IndexOutOfRangeException.
            DataRow firstRow = dt.Rows[0];
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // An empty cell holds DBNull, whose ToString is empty, so blank or whitespace-only
                // header cells keep the existing column name.
                string newColname = firstRow[i].ToString()?.Trim();
                if (!string.IsNullOrEmpty(newColname))
                {
                    // Renaming to a name another column already has throws DuplicateNameException,
                    // leaving earlier columns renamed and the header row still in place.
                    dt.Columns[i].ColumnName = newColname;
                }
            }
            // The header row is removed only after every column has been renamed.
            dt.Rows.RemoveAt(0);
        }

        /// <summary>Converts Enumeration to Int</summary>
        public static int ToInt(this Enum enumValue)
        {
            // Converts through the enum's underlying value; an underlying value outside the Int32
            // range, such as a large ulong, throws OverflowException.
            return Convert.ToInt32(enumValue);
        }

        /// <summary>Rounds a double value to the defined number of decimal places. The midpoint/average is AwayFromZero by default (midpointRounding value).</summary>
        public static double Round(this double value, int decimalPlaces, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // AwayFromZero makes 2.5 round to 3 at zero places instead of 2; binary doubles can
            // still surprise, since 2.675 is stored slightly below itself and rounds to 2.67.
            return Math.Round(value, decimalPlaces, mode);
        }

        /// <summary>Rounds a decimal value to the defined number of decimal places. The midpoint/average is AwayFromZero by default (midpointRounding value).</summary>
        public static decimal Round(this decimal value, int decimalPlaces, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return Math.Round(value, decimalPlaces, mode);
        }

        /// <summary>Rounds a float value to the defined number of decimal places. The midpoint/average is AwayFromZero by default (midpointRounding value).</summary>
        public static float Round(this float value, int decimalPlaces, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // The float is widened to double for rounding and narrowed back, so the result is the
            // float nearest to the rounded double.
            return (float)Math.Round(value, decimalPlaces, mode);
        }

        // String extensions

        /// <summary>Performs a "null or empty" string check using "string.IsNullOrEmpty()" on a String value</summary>
        public static bool IsEmpty(this string value)
        {
            if (value == null)
                return true;
            // The value is trimmed before the check, so a whitespace-only string such as "  "
            // counts as empty.
            return string.IsNullOrEmpty(value.Trim());
        }

        /// <summary>Performs a conditional evaluation depending on the result of the "null or empty" string check using "string.IsNullOrEmpty()" on a String value</summary>
        /// <param name="value">String to evaluate</param>
        /// <param name="trueValue">Value to return if check returns true</param>
        /// <param name="falseValue">Value to return if check returns false</param>
        public static string IsEmpty(this string value, string trueValue, string falseValue)
        {
            if (value == null)
                return trueValue;
            // Null, empty and whitespace-only input all return trueValue: "  ".IsEmpty("a", "b")
            // gives "a".
            if (string.IsNullOrEmpty(value.Trim()))
                return trueValue;
            else
                return falseValue;
        }

        /// <summary>Converts an empty or null string to NULL.</summary>
        /// <param name="value">String.</param>
        public static string NullIfEmpty(this string value)
        {
            if (value == null)
                return null;
            // Whitespace-only input becomes null, but non-blank input is returned untrimmed, so "
            // x " stays " x ".
            if (string.IsNullOrEmpty(value.Trim()))
                return null;
            return value;
        }

        /// <summary>Removes a string from the beginning of another string.</summary>
        /// <param name="value">Target string</param>
        /// <param name="trimString">String to look for the beginning of the target</param>
        /// <param name="comparisonType">StringComparison type to use during the comparison</param>
        public static string TrimStart(this string value, string trimString, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
        {
            // Null or empty input comes back unchanged, and an empty trimString is rejected here
            // because it would otherwise match at every pass and never end the loop.
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(trimString)) return value;

            string text = value;
            // Every repeated occurrence is removed, not just one: "abab-x".TrimStart("ab") gives
            // "-x"; the default comparison ignores case, so "ABab-x" gives the same.
            while (text.StartsWith(trimString, comparisonType))
            {
                text = text.Remove(0, trimString.Length);
            }
            return text;
        }

        /// <summary>Removes a string from the end of another string.</summary>
        /// <param name="value">Target string</param>
        /// <param name="trimString">String to look for the end of the target</param>
        /// <param name="comparisonType">StringComparison type to use during the comparison</param>
        public static string TrimEnd(this string value, string trimString, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(trimString)) return value;

            string text = value;
            while (text.EndsWith(trimString, comparisonType))
            {
                // Each pass cuts trimString.Length characters from the end, so
                // "x.txt.TXT".TrimEnd(".txt") gives "x".
                text = text.Remove(text.Length - trimString.Length, trimString.Length);
            }
            return text;
        }
        
        /// <summary>Removes a prefix at the beginning of a string.</summary>
        /// <param name="value">Target string</param>
        /// <param name="prefix">String to look for the beginning of the text</param>
        /// <param name="comparisonType">StringComparison type to use during the comparison</param>
        public static string RemovePrefix(this string value, string prefix, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(prefix)) return value;

            // Unlike TrimStart, only one occurrence is removed: "abab".RemovePrefix("ab") gives
            // "ab".
            if (value.StartsWith(prefix, comparisonType))
            {
                return value.Remove(0, prefix.Length);
            }
            else
            {
                return value;
            }
        }

        /// <summary>Removes a suffix at the end of a string.</summary>
        /// <param name="value">Target string</param>
        /// <param name="suffix">String to look for the end of the text</param>
        /// <param name="comparisonType">StringComparison type to use during the comparison</param>
        public static string RemoveSuffix(this string value, string suffix, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(suffix)) return value;

            // Only one trailing occurrence is removed, matched without regard to case by default.
            if (value.EndsWith(suffix, comparisonType))
            {
                return value.Remove(value.Length - suffix.Length, suffix.Length);
            }
            else
            {
                return value;
            }
        }

        /// <summary>Gets the left part of a specified string.</summary>
        /// <param name="value">String.</param>
        /// <param name="length">Length of the part to be get.</param>
        public static string Left(this string value, int length)
        {
            if (value == null) return null;
            // Math.Min clamps the length, so asking for more characters than the string has
            // returns the whole string; a negative length makes Substring throw
            // ArgumentOutOfRangeException.
            return value.Substring(0, Math.Min(value.Length, length));
        }

        /// <summary>Gets the right part of a specified string.</summary>
        /// <param name="value">string.</param>
        /// <param name="length">length of the part to be get.</param>
        public static string Right(this string value, int length)
        {
            if (value == null) return null;
            // A string no longer than length is returned whole; otherwise the last length
            // characters are taken, so "abcdef".Right(2) gives "ef".
            return value.Length <= length ? value : value.Substring(value.Length - length);
        }
        
        /// <summary>Faster String replacement using StringComparison</summary>
        public static string Replace(this string original, string pattern, string replacement, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(original) || string.IsNullOrEmpty(pattern))
            {
                return original;
            }

            int lenPattern = pattern.Length;
            int idxLast = 0;
            // Matches are found with IndexOf using the requested comparison, and the text between
            // matches is copied as it is, so matching can ignore case while unmatched text keeps
            // its own casing.
            int idxPattern = original.IndexOf(pattern, comparisonType);

            // The initial capacity is the original length capped at 4096; the builder grows beyond
            // that when needed.
            StringBuilder result = new StringBuilder(Math.Min(4096, original.Length));

            while (idxPattern >= 0)
            {
                result.Append(original, idxLast, idxPattern - idxLast);
                // A null replacement appends nothing, so every match is simply deleted.
                result.Append(replacement);
                // The search resumes after the end of each match, so matches never overlap and
                // inserted text is never rescanned: replacing "aa" with "b" in "aaa" gives "ba".
                idxLast = idxPattern + lenPattern;
                idxPattern = original.IndexOf(pattern, idxLast, comparisonType);
            }
            // Copies the tail after the last match, or the whole string when there was no match at
            // all.
            result.Append(original, idxLast, original.Length - idxLast);

            return result.ToString();
        }
		
        /// <summary>Checks if string source contains a value using stringComparison</summary>        
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // A null source gives false, because the lifted comparison of null with 0 is false; a
            // null toCheck throws from IndexOf.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>Checks if string source contains any of values from a string collection using stringComparison</summary>        
        public static bool ContainsAny(this string source, IEnumerable<string> toCheck, StringComparison comp)
        {
            // Returns at the first value found; an empty collection or a null source gives false,
            // and an empty string in toCheck matches any non-null source because IndexOf returns 0
            // for it.
            foreach (string valor in toCheck)
            {
                if (source?.IndexOf(valor, comp) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>Counts the number of apparitions of a string inside other string.</summary>
        /// <param name="value">String.</param>
        /// <param name="stringToCount">Counting string.</param>
        public static int Count(this string value, string stringToCount)
        {
            if (value == null) return 0;
            if (string.IsNullOrEmpty(stringToCount)) return 0;
            int iCount = 0;
            // IndexOf(string, int) compares using the current culture, and each search resumes
            // after the previous match, so counts do not overlap: "aaaa".Count("aa") gives 2.
            int iFoundAt = value.IndexOf(stringToCount, 0);
            while (iFoundAt != -1)
            {
                iFoundAt = value.IndexOf(stringToCount, iFoundAt + stringToCount.Length);
                iCount++;
            }
            return iCount;
        }

        /// <summary>Finds a string inside StringBuilder</summary>
        public static int IndexOf(this StringBuilder sb, string value, int startIndex, bool ignoreCase = false)
        {
            // Searches the builder in place, avoiding a ToString copy: at each start position it
            // compares the first character and then extends the match one character at a time.
            int concidencia;
            int lenghtValue = value.Length;
            // This is one past the last start where value still fits: a builder of length 10 and a
            // value of length 3 allow starts 0 to 7, so the bound is 8. value must be non-empty
            // because value[0] is read.
            int lenghtSb = sb.Length - lenghtValue + 1;
            if (ignoreCase)
            {
                for (int i = startIndex; i < lenghtSb; i++)
                {
                    // Case is folded character by character with char.ToLower in the current
                    // culture.
                    if (char.ToLower(sb[i]) == char.ToLower(value[0]))
                    {
                        concidencia = 1;
                        while ((concidencia < lenghtValue) && (char.ToLower(sb[i + concidencia]) == char.ToLower(value[concidencia])))
                        {
                            concidencia++;
                        }

                        // Only a run covering every character of value counts as a hit; a partial
                        // run moves on to the next start position.
                        if (concidencia == lenghtValue)
                        {
                            return i;
                        }
                    }
                }
            }
            else
            {
                for (int i = startIndex; i < lenghtSb; i++)
                {
                    if (sb[i] == value[0])
                    {
                        concidencia = 1;
                        while ((concidencia < lenghtValue) && (sb[i + concidencia] == value[concidencia]))
                        {
                            concidencia++;
                        }

                        if (concidencia == lenghtValue)
                        {
                            return i;
                        }
                    }
                }
            }
            // Also returned when startIndex is at or beyond the last possible start.
            return -1;
        }

        /// <summary>Gets a substring from StringBuilder</summary>
        public static string Substring(this StringBuilder sb, int inicio, int lenght)
        {
            // Copies lenght characters starting at inicio one by one; the whole range must lie
            // inside the builder, or the indexer throws.
            char[] caracteres = new char[lenght];
            for (int i = inicio; i < inicio + lenght; i++)
            {
                caracteres[i - inicio] = sb[i];
            }
            return new string(caracteres);
        }

        /// <summary>Writes a large StringBuilder in chunks, so StreamWriter doesn't crash</summary>
        public static void WriteToFile(this StringBuilder sb, string filepath, System.Text.Encoding encoding)
        {
            // The file is opened with append set to false, so an existing file is overwritten; the
            // using block closes the writer even if a write fails.
            using (var sw = new StreamWriter(filepath, false, encoding))
            {
                // The same buffer is reused for every chunk; CopyTo fills only its first jump
                // characters, and only those are written.
                char[] buffer = new char[10000];
                for (int i = 0; i < sb.Length; i += 10000)
                {
                    // The last chunk is shorter: 25000 characters are written as 10000, 10000 and
                    // 5000.
                    int jump = Math.Min(10000, sb.Length - i);
                    sb.CopyTo(i, buffer, 0, jump);
                    sw.Write(buffer, 0, jump);
                }
            }
        }

        /// <summary> Returns a localized version of the time of day. </summary>
        public static string ToShortTimeString(this DateTime dateTime, CultureInfo culture = null)
        {
            // Without a culture, CurrentUICulture is used rather than CurrentCulture. DateTime has
            // its own parameterless ToShortTimeString, ToLongTimeString, ToShortDateString and
            // ToLongDateString, and instance methods take precedence, so these extensions run only
            // when a culture argument is passed.
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;
            return dateTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture);
        }

        /// <summary> Returns a localized version of the time of day. </summary>
        public static string ToLongTimeString(this DateTime dateTime, CultureInfo culture = null)
        {
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;
            return dateTime.ToString(culture.DateTimeFormat.LongTimePattern, culture);
        }

        /// <summary> Returns a localized version of the date. </summary>
        public static string ToShortDateString(this DateTime dateTime, CultureInfo culture = null)
        {
            if(culture == null)
                culture = CultureInfo.CurrentUICulture;            
            return dateTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
        }

        /// <summary>Gets the long version of a date in the current culture</summary>
        public static string ToLongDateString(this DateTime dateTime, CultureInfo culture = null)
        {
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;
            return dateTime.ToString(culture.DateTimeFormat.LongDatePattern, culture);
        }

        /// <summary>Gets the long version of the date, without weekday, in the current culture</summary>
        public static string ToLongDateStringWithoutWeekday(this DateTime dateTime, CultureInfo culture = null)
        {
            if (culture == null)
                culture = CultureInfo.CurrentUICulture;
            // Removes the weekday token and then trims leading and trailing commas and spaces, so
            // the en-US pattern "dddd, MMMM d, yyyy" becomes "MMMM d, yyyy".
            string format = culture.DateTimeFormat.LongDatePattern.Replace("dddd", string.Empty).Trim(new char[] { ',', ' ' });
            return dateTime.ToString(format, culture);
        }

        /// <summary>Sets a property of a control using the invoke method to avoid crossthread validation exceptions</summary>
        public static void SetControlPropertyThreadSafe(this Control control, string propertyName, object propertyValue)
        {
            // InvokeRequired is true off the thread that created the control; the method then
            // re-enters itself through Invoke on the UI thread and blocks until the property is
            // set.
            if (control.InvokeRequired)
            {
                control.Invoke(new SetControlPropertyThreadSafeDelegate(SetControlPropertyThreadSafe), new object[] { control, propertyName, propertyValue });
            }
            else
            {
                // Sets the property by name through reflection on the control's runtime type; an
                // unknown name or a value of the wrong type throws here.
                control.GetType().InvokeMember(propertyName, BindingFlags.SetProperty, null, control, new object[] { propertyValue });
            }
        }
        /// <summary>
        /// Matches the signature of SetControlPropertyThreadSafe, because Control.Invoke takes a
        /// Delegate rather than a method group.
        /// </summary>
        private delegate void SetControlPropertyThreadSafeDelegate(Control control, string propertyName, object propertyValue);

        /// <summary>Invokes an action in the supplied control using the invoke method to avoid crossthread validation exceptions</summary>
        public static void UpdateControlThreadSafe(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks the calling thread until action has finished on the UI thread, and
                // an exception thrown by action is rethrown to the caller.
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Gets the row index of a given matrix element given a reference col index and value</summary>
        public static int RowIndex<T>(this T[,] matrix, int colIndex, T value)
        {
            // Scans dimension 0 within the given column and returns the first row whose element
            // Equals value, or -1; a colIndex outside dimension 1 throws IndexOutOfRangeException,
            // and a null element throws when it is reached.
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                if (matrix[i, colIndex].Equals(value))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
