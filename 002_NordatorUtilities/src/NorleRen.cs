/*
 * Gathers static helpers used across the application. They cover null-safe conversion of DataRow
 * and DBNull values to typed results with fallback defaults, exact and lenient parsing of dates,
 * numbers and enums, and string rewriting. They also cover a reversible XOR cipher, a digit-only
 * key encoder fed by GetSoftwareActivationKey, SHA-1 hashing, Base64 packing of long digit
 * strings, per-user ODBC DSN registration, Windows Forms control search, layout and disposal, and
 * math-expression evaluation through DataTable.Compute. Most DataRow readers follow one path:
 * check IsNull for the requested column and row version, then hand the raw value to a private
 * object-level converter that maps null and DBNull to the caller's default. The Null2Date family
 * shares the public, writable MinDate field as its default and null sentinel, so reassigning it
 * changes what those methods return and what the nullable date readers treat as missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Nordator.Utilities.Configuration;

namespace Nordator.Utilities
{
	public static class NorleRen
	{
		#region Nested Types

		/// <summary>
		/// Supplies the description text for each enum value when Enum2DataTable fills its
		/// description column.
		/// </summary>
		public delegate string GetStringEnumDelegate(Enum e);
		/// <summary>
		/// Predicate that MatchMaskValue calls once for every integer covered by a mask segment.
		/// </summary>
		public delegate bool ValueMatch(int value);
        #endregion Nested Types


        #region Fields

		/// <summary>
		/// Default and null sentinel for the Null2Date family. Null2Date moves earlier values onto
		/// this date, and Null2DateNullable returns null for a value equal to it. The field is not
		/// readonly, so assigning it changes those results everywhere.
		/// </summary>
		public static DateTime MinDate = new DateTime(1900, 1, 1);
		public static DateTime MaxDate = new DateTime(2999, 12, 31, 23, 59, 59);

		/// <summary>
		/// Combined with the Windows system folder in OdbcCreateDsnSqlServer to form the full
		/// driver path written to the DSN.
		/// </summary>
		private const string OdbcSqlServerDriverFilename = "sqlsrv32.dll";

		/// <summary>
		/// Default key used by the one-argument Encrypt overload. Being a const, its value is
		/// compiled into calling code, so changing it requires those callers to be rebuilt.
		/// </summary>
		public const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

		/// <summary>
		/// Symbols that RemoveDiacritics swaps for ASCII look-alikes when bRemoveExtraNonAsciiChars
		/// is true; the lookup runs before the non-spacing-mark test, so these characters never
		/// reach that test.
		/// </summary>
		private static readonly Dictionary<char, char> charConvertTable =
			new Dictionary<char, char>
			{
				{ '€', 'e' },
				{ '£', 'L' },
				{ '§', '&' },
				{ '«', '<' },
				{ '»', '>' },
				{ '´', '\'' },
				{ '`', '\'' },
				{ 'º', 'o' },
				{ 'ª', 'a' },
				{ '¨', '~' }
			};

		#endregion Fields


		#region Methods

		#region ASCII

		/// <summary>
		/// ASCIIEncoding maps any character above 127 to '?', so this returns 63 for every
		/// non-ASCII character; the first byte is the only byte because ASCII encodes one byte per
		/// char.
		/// </summary>
		public static int Asc(char character)
		{
			return new System.Text.ASCIIEncoding().GetBytes(character.ToString())[0];
		}

		/// <summary>
		/// Accepts exactly one character; empty or longer strings throw ApplicationException, which
		/// makes Encrypt fail on any input it cannot slice into single characters.
		/// </summary>
		public static int Asc(string character)
		{
			if (character.Length == 1)
			{
				return Asc(character[0]);
			}

			throw new System.ApplicationException("Character is not valid.");
		} // end Asc

		/// <summary>
		/// Codes 0–127 come back as that character, while 128–255 pass the range check but
		/// ASCIIEncoding decodes them to "?"; anything outside 0–255 throws ApplicationException.
		/// </summary>
		public static string Chr(int asciiCode)
		{
			if ((asciiCode >= 0) && (asciiCode <= 255))
			{
				System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
				byte[] byteArray = new byte[] { (byte)asciiCode };
				return asciiEncoding.GetString(byteArray, 0, byteArray.Length);
			}
			
			throw new System.ApplicationException("ASCII Code is not valid.");
		} // end Chr

		#endregion ASCII

		#region DateTime

		/// <summary>
		/// Treats Monday as day 1 and Sunday as day 7, so the result is the Monday of the same week
		/// with the time of day kept: a Wednesday (3) moves back 2 days, a Sunday moves back 6.
		/// </summary>
		public static DateTime Get1stDayOfWeek(DateTime data)
		{
			return data.AddDays(1 - (int)((data.DayOfWeek == DayOfWeek.Sunday) ? (DayOfWeek)7 : data.DayOfWeek));
		}

		/// <summary>
		/// Same Monday-based numbering as Get1stDayOfWeek, moving forward to Sunday: a Wednesday
		/// (3) adds 4 days, and a Sunday adds 0 and is returned unchanged.
		/// </summary>
		public static DateTime GetLastDayOfWeek(DateTime data)
		{
			return data.AddDays(7 - (int)((data.DayOfWeek == DayOfWeek.Sunday) ? (DayOfWeek)7 : data.DayOfWeek));
		}

		/// <summary>
		/// Keeps the calendar date and rebuilds the time from hours and minutes only, so seconds
		/// and the fractional part are both dropped: 14:37:59.900 becomes 14:37:00.
		/// </summary>
		public static DateTime RemoveSeconds(DateTime data)
		{
			return data.Date.Add(RemoveSeconds(data.TimeOfDay));
		}

		public static TimeSpan RemoveSeconds(TimeSpan time)
		{
			// Rebuilding from Days, Hours and Minutes discards seconds, milliseconds and leftover
			// ticks while keeping whole days of a span longer than 24 hours.
			return new TimeSpan(time.Days, time.Hours, time.Minutes, 0);
		}

		/// <summary>
		/// Rounds down to the whole second through the TimeSpan overload, e.g. 10:15:42.750 becomes
		/// 10:15:42.
		/// </summary>
		public static DateTime Truncate(this DateTime dateTime)
		{
			return dateTime.Truncate(TimeSpan.FromSeconds(1));
		}

		public static DateTime Truncate(this DateTime dateTime, TimeSpan timeSpan)
		{
			// A zero span would make the modulo below divide by zero, so it returns the input
			// unchanged; a zero-tick value is already aligned to every span.
			if (timeSpan == TimeSpan.Zero || dateTime.Ticks == 0)
				return dateTime;

			// Subtracting Ticks modulo the span rounds down to the previous multiple of the span
			// counted from tick zero; with a 15-minute span, 10:22 becomes 10:15.
			return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
		}

		/// <summary>
		/// True only when date lies in the closed window from toCompareDate to toCompareDate plus
		/// 24 hours: after 24 hours are subtracted, date must not be later than toCompareDate. A
		/// date before toCompareDate is always false.
		/// </summary>
		public static bool IsLess24h(DateTime date, DateTime toCompareDate)
		{
			TimeSpan hours = new TimeSpan(24, 0, 0);
			// Date is greater or equal toComparerdate
			if (date.CompareTo(toCompareDate) >= 0)
			{
				date = date.Subtract(hours);
				// less or equal 24hours
				return (date.CompareTo(toCompareDate) <= 0);
			}
			else
				return false;
		}

		// Retorna o dia da páscoa para o ano solicitado.
		public static DateTime DiaDePascoa(int ano)
		{
			// Computes the Gregorian Easter Sunday with Gauss's algorithm, where M and N are the
			// century-dependent constants chosen below.
			int M, N;

			// Only 2100–2199 and 2200–2299 get their own constants; every other year, earlier ones
			// included, uses 24 and 5.
			if (ano >= 2100 & ano <= 2199)
			{
				M = 24;
				N = 6;
			}
			else if (ano >= 2200 & ano <= 2299)
			{
				M = 25;
				N = 7;
			}
			else
			{
				M = 24;
				N = 5;
			}

			// A, B and C are the year's remainders in the 19-year lunar cycle and the 4-year and
			// 7-year cycles; D places the paschal full moon, and E finds the following Sunday.
			int A = ano % 19;
			int B = ano % 4;
			int C = ano % 7;
			int D = (19 * A + M) % 30;
			int E = (2 * B + 4 * C + 6 * D + N) % 7;

			int dia, mes;
			// D + E counts days from 22 March: with D = 4 and E = 5 the sum is 9, which is not
			// above 9, so the result is 22 + 9 = 31 March; a sum of 12 would give 3 April.
			if (D + E > 9)
			{
				dia = D + E - 9;
				mes = 4;
				// Gauss's two exceptions: a computed 26 April becomes 19 April, and 25 April
				// becomes 18 April under the stated D and M condition.
				if (dia == 26 || (dia == 25 && D == 28 && (11 * M + 11) % 30 < 19))
					dia -= 7;
			}
			else
			{
				dia = D + E + 22;
				mes = 3;
			}
			return new DateTime(ano, mes, dia);
		}

		/// <summary>
		/// Accepts only day.month.year with '.', '-' or '/' as separator under the invariant
		/// culture. Any failure, null input included, is rethrown as ApplicationException with a
		/// user-facing Portuguese message, and the original exception is discarded.
		/// </summary>
		public static DateTime ParseExactDate(string text)
		{
			try
			{
				return DateTime.ParseExact(text, new string[] { "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
			}
			catch
			{
				throw new ApplicationException("Introduza a data num formato válido: dd.mm.yyyy");
			}
		}

		/// <summary>
		/// Same separators as ParseExactDate, followed by a 24-hour HH:mm time; seconds are not
		/// accepted.
		/// </summary>
		public static DateTime ParseExactDateTime(string text)
		{
			try
			{
				return DateTime.ParseExact(text, new string[] { "dd.MM.yyyy HH:mm", "dd-MM-yyyy HH:mm", "dd/MM/yyyy HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
			}
			catch
			{
				throw new ApplicationException("Introduza a data num formato válido: dd.mm.yyyy HH:mm");
			}
		}

		/// <summary>
		/// The pattern has no date part, so DateTimeStyles.None fills in the current date and only
		/// the time of the result is meaningful.
		/// </summary>
		public static DateTime ParseExactTime(string text)
		{
			try
			{
				return DateTime.ParseExact(text, new string[] { "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
			}
			catch
			{
				throw new ApplicationException("Introduza a hora num formato válido: HH:mm");
			}
		}

		/// <summary>
		/// Non-throwing counterpart of ParseExactDate with the same three patterns; on failure it
		/// returns false and time is DateTime.MinValue.
		/// </summary>
		public static bool TryParseExactDate(string text, out DateTime time)
		{
			return DateTime.TryParseExact(text, new string[] { "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
		}

		public static bool TryParseExactTime(string text, out DateTime time)
		{
			return DateTime.TryParseExact(text, new string[] { "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
		}

		public static bool TryParseExactDateTime(string text, out DateTime time)
		{
			return DateTime.TryParseExact(text, new string[] { "dd.MM.yyyy HH:mm", "dd-MM-yyyy HH:mm", "dd/MM/yyyy HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
		}
        #endregion DateTime

        #region Encryption

        /// <summary>
        /// Builds one string from the machine key, the combined software and module code, the
        /// version and the seat count, then encodes it with EncryptNum. EncryptNum keeps only
        /// digits, so letters in machineKey or versionCode do not reach the output, although they
        /// still shift the positions of later digits.
        /// </summary>
        public static string GetSoftwareActivationKey(int softwareCode, int modulesCode, string versionCode, string machineKey, int? numPostos = null, DateTime? dataLimite = null)
        {
            string strData = machineKey;
            if (softwareCode > 0)
            {
                int iData = softwareCode;
                // Modules are merged with a bitwise OR rather than added: software code 4 with
                // modules 3 gives 7, but 4 with 6 gives 6.
                if (modulesCode > 0)
                    iData |= modulesCode;

                strData += iData.ToString();
            }

            if (!string.IsNullOrEmpty(versionCode))
                strData += versionCode;

            if (numPostos != null && numPostos > 0)
            {
                strData += numPostos.ToString();
            }

            // The encoding depends on each digit's position in strData, so changing the order of
            // the parts above changes every key already issued.
            string definitiveKey = EncryptNum(strData);
            if (dataLimite != null)
            {
                // The limit date is appended in plain ddMMyy form after encoding, so the last six
                // characters of a dated key are that date and not encoded digits.
                definitiveKey += dataLimite.Value.ToString("ddMMyy");
            }

            return definitiveKey;
        }

        /// <summary>
        /// Walks the string and, for each digit, adds its value to its index (non-digits still
        /// count as positions), then folds the sum with x / 11 + x % 10 and appends a fixed
        /// fragment chosen by the result. Example: '7' at index 5 gives 12, folded to 1 + 2 = 3.
        /// Results of 8, or above 9, append nothing.
        /// </summary>
        internal static string EncryptNum(string buf)
        {
            string retBuf = "";
            for (byte i = 0; i < buf.Length; i++)
            {
                char c = buf[i];
                if (c >= '0' && c <= '9')
                {
                    int x = c - '0' + i;
                    x = x / 11 + x % 10; /* Use this to reduce bits in key */
                    switch (x)
                    {
                        case 0:
                            retBuf += "34";
                            break;
                        case 1:
                            retBuf += "854";
                            break;
                        case 2:
                            retBuf += "0";
                            break;
                        case 3:
                            retBuf += "09";
                            break;
                        case 4:
                            retBuf += "05";
                            break;
                        case 5:
                            retBuf += "82";
                            break;
                        case 6:
                            retBuf += "81";
                            break;
                        case 7:
                            retBuf += "924";
                            break;
                        case 8:
                            break;
                        case 9:
                            retBuf += "91";
                            break;
                        default:
                            break;
                    }
                }
            }
            return retBuf;
        }

        /// <summary>
        /// Uses the built-in EncryptionKey; applying the same call to the output restores the input
        /// as long as every character is ASCII.
        /// </summary>
        public static string Encrypt(string strInput)
        {
            return Encrypt(strInput, EncryptionKey);
        }
        // Encrypt the source string using an XOR algorithm
        public static string Encrypt(string strInput, string strKey)
        {
            // Each character is XORed with the key character at position j, and j wraps back to 0
            // at the key's end, so short keys repeat. Example: 'A' (65) with key 'C' (67) gives
            // code 2, and XORing 2 with 'C' again returns 'A'.
            int j = 0;
            int iAsc, iAsc1, iXOr;
            string strEncrypted = "";

            for (int i = 0; i < strInput.Length; i++)
            {
                iAsc = Asc(strInput.Substring(i, 1));
                iAsc1 = Asc(strKey.Substring(j, 1));
                iXOr = iAsc ^ iAsc1;
                // A zero XOR means the character equals its key character; the original is emitted
                // instead of a NUL, and decrypting hits the same zero case, so the round trip
                // still holds.
                if (iXOr == 0)
                    strEncrypted = strEncrypted + Chr(iAsc);
                else
                    strEncrypted = strEncrypted + Chr(iXOr);
                j = (j + 1) % strKey.Length;
            }
            return strEncrypted;
        }

        /// <summary>
        /// Shortcut for UTF-8 input with dashes removed, giving 40 uppercase hexadecimal
        /// characters.
        /// </summary>
        public static string GenerateHash(string value)
        {
            return GenerateHash(value, Encoding.UTF8, true);
        }

        public static string GenerateHash(string value, Encoding enc, bool removeSeparators)
        {
            using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider()) {
                byte[] bytes = enc.GetBytes(value);
                // BitConverter.ToString renders the 20 SHA-1 bytes as uppercase pairs joined by
                // '-', e.g. "A9-4A-…".
                string hash = BitConverter.ToString(sha.ComputeHash(bytes));
                if (removeSeparators)
                    hash = hash.Replace("-", "");

                return hash;
            }
        }
        #endregion Encryption

        #region Encryption - Extensão para encriptar números grandes (inteiros com mais de 64 bits)

        /// <summary>
        /// Packs a decimal digit string into Base64 by cutting it into 18-digit blocks; every
        /// 18-digit value fits in a long. Each block becomes 8 bytes in machine byte order, most
        /// significant block first. UncompressStringNumber reverses this.
        /// </summary>
        public static string CompressStringNumber(string number)
        {
            List<long> parts = new List<long>();
            // Leading spaces and zeros are dropped, so "000123" and "123" encode the same way and
            // the zeros are not restored on decoding; an all-zero or empty input encodes to an
            // empty string.
            number = number.TrimStart(' ', '0');
            // Left-pads to the next multiple of 18 so every block is full: 20 digits become 36,
            // giving two blocks, the first holding the top 2 digits.
            number = number.PadLeft((number.Length + 17) / 18 * 18, '0');
            for (int i = 0; i < number.Length; i += 18)
            {
                long numtemp;
                // Any block that is not a plain integer, such as one containing letters, makes the
                // whole result an empty string.
                if (!long.TryParse(number.Substring(i, Math.Min(number.Length - i, 18)), out numtemp))
                    return string.Empty;

                parts.Add(numtemp);
            }
            List<byte> bytes = parts.SelectMany(n => BitConverter.GetBytes(n)).ToList();
            // Trailing zero bytes are cut, but never more than 7, so only the last block can
            // shrink and keeps at least one byte. Example: "123" becomes one block whose bytes are
            // 123 followed by seven zeros, and only the single byte 123 is encoded.
            int lengthToTake = Math.Max(bytes.FindLastIndex(n => n != 0) + 1, bytes.Count - 7);
			return Convert.ToBase64String(bytes.ToArray(), 0, lengthToTake);
        }

        public static string UncompressStringNumber(string encodedNumber)
        {
			List<long> parts = new List<long>();
			byte[] bytes = Convert.FromBase64String(encodedNumber);
			for (int i = 0; i < bytes.Length; i += 8)
			{
				// Restores bytes trimmed by CompressStringNumber: a short final block is
				// zero-filled up to 8 bytes before it is read as a long.
				if (bytes.Length < i + 8)
					Array.Resize<byte>(ref bytes, i + 8);

				parts.Add(BitConverter.ToInt64(bytes, i));
			}

			string sRet = string.Empty;
			// The first block is written without padding and later blocks are zero-padded to 18
			// digits, so blocks 12 and 5 rebuild as "12000000000000000005".
			parts.ForEach(n => sRet += sRet.Length == 0 ? n.ToString() : n.ToString("D18"));
            return sRet;
        }
        #endregion Encryption - Extensão para encriptar números grandes (inteiros com mais de 64 bits)

        #region Base64 Encoding/Decoding

        /// <summary>
        /// ASCII encoding replaces every non-ASCII character with '?' before Base64, so accented
        /// text does not survive the round trip; use the Encoding overload for it.
        /// </summary>
        public static string EncodeTo64(string toEncode)
		{
			byte[] toEncodeAsBytes = System.Text.Encoding.ASCII.GetBytes(toEncode);
			string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
			return returnValue;
		}

		/// <summary>
		/// Bytes above 127 decode to '?' under ASCII, and malformed Base64 throws FormatException.
		/// </summary>
		public static string DecodeFrom64(string encodedData)
		{
			byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
			string returnValue = System.Text.Encoding.ASCII.GetString(encodedDataAsBytes);
			return returnValue;
		}

		public static string EncodeTo64(string toEncode, Encoding encoding)
		{
			byte[] toEncodeAsBytes = encoding.GetBytes(toEncode);
			string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
			return returnValue;
		}

		public static string DecodeFrom64(string encodedData, Encoding encoding)
		{
			byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
			string returnValue = encoding.GetString(encodedDataAsBytes);
			return returnValue;
		}
		#endregion Base64 Encoding/Decoding

		#region Conversões de Valores

		#region Null2Object

		/// <summary>
		/// Collapses both C# null and DBNull.Value to the caller's fallback, which lets the typed
		/// Null2 converters treat them alike.
		/// </summary>
		public static object Null2Object(object val, object nullVal)
		{
			return (val == null || val == System.DBNull.Value) ? nullVal : val;
		}

		/// <summary>
		/// DataRow.IsNull answers first, so the inner Null2Object call only sees non-null cell
		/// values.
		/// </summary>
		private static object Null2Object(DataRow dr, string colName, object nullVal)
		{
			return dr.IsNull(colName) ? nullVal : Null2Object(dr[colName], nullVal);
		}
		#endregion Null2Object

		#region Null2String

		/// <summary>
		/// Null or DBNull becomes nullVal; any other value goes through Convert.ToString, so
		/// numbers and dates are formatted in the current culture.
		/// </summary>
		private static string Null2String(object val, string nullVal)
		{
			return Convert.ToString(Null2Object(val, nullVal));
		}

		public static string Null2String(string val, string nullVal = "")
		{
			return (val != null ? val : nullVal);
		}

		/// <summary>
		/// The IsNull check reads the same row version as the value read, so a Deleted row can be
		/// read with DataRowVersion.Original.
		/// </summary>
		public static string Null2String(this DataRow dr, string colName, string nullVal = "", DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2String(dr[colName, version], nullVal) : nullVal);
		}

		public static string Null2String(DataRow dr, int idx, string nullVal = "", DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2String(dr[idx, version], nullVal) : nullVal);
		}


		/// <summary>
		/// Formats with the current culture, so 1.5 may come out as "1,5".
		/// </summary>
		public static string Null2String(double? val, string defaultVal = "")
		{
			return (val.HasValue ? val.Value.ToString() : defaultVal);
		}
		#endregion Null2String

		#region Null2Date

		private static DateTime Null2Date(object val)
		{
			return Null2Date(val, MinDate);
		}

		/// <summary>
		/// Handles TimeSpan cells, out-of-range dates and unconvertible values without throwing;
		/// every failure returns nullVal.
		/// </summary>
		private static DateTime Null2Date(object val, DateTime nullVal)
		{
			try
			{
				object objVal = Null2Object(val, nullVal);
				// A TimeSpan cell, such as a SQL time column, is measured from MinDate rather than
				// from today, so 08:30 becomes 1900-01-01 08:30.
				if (objVal.GetType() == typeof(TimeSpan))
					// TimeSpans são calculadas em relação à data mínima (e não à meia-noite daquele dia)
					return MinDate.Add((TimeSpan)objVal);

				// Strings are parsed in the current culture. A result earlier than nullVal keeps
				// only its time, moved onto nullVal's date: 0001-01-01 14:30 with the default
				// becomes 1900-01-01 14:30.
				var dt = Convert.ToDateTime(objVal);

				// se a data não estiver no intervalo aceitável, mas a hora for, usa a data mínima (MinDate) para a data
				return dt < nullVal
					? nullVal.Add(dt.TimeOfDay)
					: dt;
			}
			catch
			{
				// Any conversion failure, for example unparseable text, returns nullVal instead of
				// throwing.
				return nullVal;
			}
		}

		/// <summary>
		/// A missing value becomes MinDate, the same sentinel the Null2Date family uses elsewhere.
		/// </summary>
		public static DateTime Null2Date(DateTime? dt)
		{
			return dt.HasValue ? dt.Value : MinDate;
		}

		public static DateTime Null2Date(DataRow dr, string colName)
		{
			return Null2Date(dr, colName, MinDate);
		}

		public static DateTime Null2Date(DataRow dr, string colName, DateTime nullVal, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Date(dr[colName, version], nullVal) : nullVal);
		}

		public static DateTime Null2Date(DataRow dr, int idx)
		{
			return Null2Date(dr, idx, MinDate);
		}

		public static DateTime Null2Date(DataRow dr, int idx, DateTime nullVal, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Date(dr[idx, version], nullVal) : nullVal);
		}

		/// <summary>
		/// The cast to object is required so the call goes to the private object overload instead
		/// of calling this method again.
		/// </summary>
		public static DateTime Null2Date(string val, DateTime nullVal)
		{
			return Null2Date((object)val, nullVal);
		}
		#endregion Null2Date

		#region Null2Long

		private static long Null2Long(object val, long nullVal)
		{
			return Convert.ToInt64(Null2Object(val, nullVal));
		}

		/// <summary>
		/// Each typed DataRow reader follows the same rule: a null cell in the requested version
		/// returns nullVal, otherwise the value goes through Convert. A value that cannot convert,
		/// such as text in a numeric read, throws instead of returning nullVal.
		/// </summary>
		public static long Null2Long(DataRow dr, string colName, long nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Long(dr[colName, version], nullVal) : nullVal);
		}
		#endregion Null2Long

		#region Null2Int

		private static int Null2Int(object val, int nullVal)
		{
			return Convert.ToInt32(Null2Object(val, nullVal));
		}

		/// <summary>
		/// Null yields nullVal, but any non-null string goes to Convert.ToInt32, so empty or
		/// non-numeric text throws FormatException; use Null2IntNullable(string) or ToInt for
		/// lenient parsing.
		/// </summary>
		public static int Null2Int(string sVal, int nullVal = -1)
		{
			return Convert.ToInt32(Null2Object(sVal, nullVal));
		}

		/// <summary>
		/// A negative index is treated as an absent column and returns nullVal. There is no IsNull
		/// check here because Null2Object already maps DBNull to nullVal.
		/// </summary>
		public static int Null2Int(DataRow dr, int index, int nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			if (index < 0)
				return nullVal;

			return Null2Int(dr[index, version], nullVal);
		}

		public static int Null2Int(DataRow dr, string colName, int nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Int(dr[colName, version], nullVal) : nullVal);
		}
		#endregion Null2Int

		#region Null2Double

		private static double Null2Dbl(object val, double nullVal)
		{
			return Convert.ToDouble(Null2Object(val, nullVal));
		}

		public static double Null2Dbl(DataRow dr, string colName, double nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Dbl(dr[colName, version], nullVal) : nullVal);
		}

		public static double Null2Dbl(DataRow dr, int idx, double nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Dbl(dr[idx, version], nullVal) : nullVal);
		}
		#endregion Null2Double

		#region Null2Float

		private static float Null2Float(object val, float nullVal)
		{
			return Convert.ToSingle(Null2Object(val, nullVal));
		}

		public static float Null2Float(DataRow dr, string colName, float nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Float(dr[colName, version], nullVal) : nullVal);
		}

		public static float Null2Float(DataRow dr, int idx, float nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Float(dr[idx, version], nullVal) : nullVal);
		}
		#endregion Null2Float

		#region Null2Short

		private static short Null2Short(object val, short nullVal)
		{
			return Convert.ToInt16(Null2Object(val, nullVal));
		}

		public static short Null2Short(DataRow dr, string colName, short nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Short(dr[colName, version], nullVal) : nullVal);
		}

		public static short Null2Short(DataRow dr, int idx, short nullVal = -1, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Short(dr[idx, version], nullVal) : nullVal);
		}

		public static short Null2Short(string sVal, short nullVal)
		{
			return Convert.ToInt16(Null2Object(sVal, nullVal));
		}
		#endregion Null2Short

		#region Null2Byte

		private static byte Null2Byte(object val)
		{
			return Null2Byte(val, 0);
		}

		/// <summary>
		/// Converts through Null2Int first, so a cell outside 0–255 makes Convert.ToByte throw
		/// OverflowException.
		/// </summary>
		private static byte Null2Byte(object val, byte nullVal)
		{
			return Convert.ToByte(Null2Int(val, nullVal));
		}

		public static byte Null2Byte(DataRow dr, string colName, byte nullVal = 0, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Byte(dr[colName, version], nullVal) : nullVal);
		}

		public static byte Null2Byte(DataRow dr, int idx, byte nullVal = 0, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Byte(dr[idx, version], nullVal) : nullVal);
		}
		#endregion Null2Byte

		#region Null2Decimal

		public static decimal Null2Decimal(object val)
		{
			return Null2Decimal(val, decimal.Zero);
		}

		/// <summary>
		/// Converts through text: the value and nullVal are both formatted and re-parsed in the
		/// current culture, so the culture must be the same at both steps.
		/// </summary>
		public static decimal Null2Decimal(object val, decimal nullVal)
		{
			return Convert.ToDecimal(Null2String(val, nullVal.ToString()));
		}

		public static decimal Null2Decimal(DataRow dr, string colName, decimal nullVal = 0, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Decimal(dr[colName, version], nullVal) : nullVal);
		}

		public static decimal Null2Decimal(DataRow dr, int idx, decimal nullVal = 0, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Decimal(dr[idx, version], nullVal) : nullVal);
		}
		#endregion Null2Decimal

		#region Null2Bool

		/// <summary>
		/// Only text that bool.TryParse accepts, "True" or "false" in any case, counts; a numeric 1
		/// or 0 cell returns nullVal. The public overloads rule out DBNull before calling this.
		/// </summary>
		private static bool Null2Bool(object val, bool nullVal)
		{
			bool result;
			if (bool.TryParse(val.ToString(), out result))
				return result;

			return nullVal;
		}

		public static bool Null2Bool(DataRow dr, string colName, bool nullVal = false, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Bool(dr[colName, version], nullVal) : nullVal);
		}

		public static bool Null2Bool(DataRow dr, int idx, bool nullVal = false, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[idx], version) ? Null2Bool(dr[idx, version], nullVal) : nullVal);
		}
		#endregion Null2Bool

		#region Null2Enum

		public static Enum Null2Enum(DataRow dr, string colName, Type type, Enum nullVal, DataRowVersion version = DataRowVersion.Default)
		{
			return (!dr.IsNull(dr.Table.Columns[colName], version) ? Null2Enum(dr[colName, version], type, nullVal) : nullVal);
		}

		/// <summary>
		/// Enum.Parse accepts either a member name or its numeric text; a name that is not defined
		/// throws ArgumentException.
		/// </summary>
		private static Enum Null2Enum(object val, Type type, Enum nullVal)
		{
			return (val != null) ? (Enum)Enum.Parse(type, val.ToString()) : nullVal;
		}
		#endregion Null2Enum

		#region Null2xxxNullable

		/// <summary>
		/// The nullable readers return nullVal for a null cell but plain null when the text does
		/// not parse, so a non-null nullVal does not replace unparseable values.
		/// </summary>
		public static long? Null2LongNullable(DataRow dr, string colName, long? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			long longVal;
			return (long.TryParse(dr[colName, version].ToString(), out longVal) ? longVal : (long?)null);
		}

		public static int? Null2IntNullable(DataRow dr, string colName, int? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			int intValue;
			return (int.TryParse(dr[colName, version].ToString(), out intValue) ? intValue : (int?)null);
		}

		/// <summary>
		/// Blank or whitespace-only text returns null, and so does text that int.TryParse rejects
		/// under the current culture.
		/// </summary>
		public static int? Null2IntNullable(string sVal)
		{
			int intValue;
			if (sVal != null && sVal.Trim().Length > 0 && int.TryParse(sVal, out intValue))
				return intValue;

			return null;
		}

		public static short? Null2ShortNullable(DataRow dr, string colName, short? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			short shortValue;
			return (short.TryParse(dr[colName, version].ToString(), out shortValue) ? shortValue : (short?)null);
		}

		public static byte? Null2ByteNullable(DataRow dr, string colName, byte? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			byte byteValue;
			return (byte.TryParse(dr[colName, version].ToString(), out byteValue) ? byteValue : (byte?)null);
		}

		public static decimal? Null2DecimalNullable(DataRow dr, string colName, decimal? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			decimal decimalValue;
			return (decimal.TryParse(dr[colName, version].ToString(), out decimalValue) ? decimalValue : (decimal?)null);
		}

		public static double? Null2DblNullable(DataRow dr, string colName, double? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			double doubleValue;
			return (double.TryParse(dr[colName, version].ToString(), out doubleValue) ? doubleValue : (double?)null);
		}

		public static float? Null2FloatNullable(DataRow dr, string colName, float? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			float floatValue;
			return (float.TryParse(dr[colName, version].ToString(), out floatValue) ? floatValue : (float?)null);
		}

		public static bool? Null2BoolNullable(DataRow dr, string colName, bool? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			bool boolValue;
			return (bool.TryParse(dr[colName, version].ToString(), out boolValue) ? boolValue : (bool?)null);
		}

		/// <summary>
		/// Reads through Null2Date with MinDate, then reports MinDate itself as null, so a stored
		/// 1900-01-01 00:00 and an unconvertible value both come back null.
		/// </summary>
		public static DateTime? Null2DateNullable(DataRow dr, string colName, DateTime? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[colName], version))
				return nullVal;

			DateTime date = Null2Date(dr, colName, MinDate, version);
			return (date != MinDate ? date : (DateTime?)null);
		}

		public static DateTime? Null2DateNullable(DataRow dr, int idx, DateTime? nullVal = null, DataRowVersion version = DataRowVersion.Default)
		{
			if (dr.IsNull(dr.Table.Columns[idx], version))
				return nullVal;

			DateTime date = Null2Date(dr, idx, MinDate, version);
			return (date != MinDate ? date : (DateTime?)null);
		}
		#endregion Null2xxxNullable

		#region Strings Relacionadas

		/// <summary>
		/// Turns null and "" into null; whitespace-only strings are kept.
		/// </summary>
		public static string String2Null(string strBuf)
		{
			return (strBuf == null) ? null : (strBuf.Length == 0 ? null : strBuf);
		}

		/// <summary>
		/// A length greater than the string returns the whole string; a null string stays null.
		/// </summary>
		public static string Left(string str, int length)
		{
			if (null == str)
				return null;

			return str.Substring(0, Math.Min(str.Length, length));
		}

		/// <summary>
		/// Parses with the current culture, so "31/12/2020" succeeds or fails depending on it.
		/// </summary>
		public static bool IsDate(object expression)
		{
			DateTime result;
			return DateTime.TryParse(Convert.ToString(expression), out result);
		}

		/// <summary>
		/// Uses the invariant culture with NumberStyles.Any, so thousand separators, a currency
		/// symbol and exponents are allowed, while ',' is a thousands separator rather than a
		/// decimal point.
		/// </summary>
		public static bool IsNumeric(object expression)
		{
			double d;
			return double.TryParse(Convert.ToString(expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out d);
		}

		/// <summary>
		/// Uses int.TryParse with the current culture and no decimals allowed, so "3.0" is false.
		/// </summary>
		public static bool IsInteger(object expression)
		{
			int result;
			return int.TryParse(Convert.ToString(expression), out result);
		}

		/// <summary>
		/// The To* converters return the type's zero on failure because TryParse sets result to
		/// default; a genuine 0 and bad input cannot be told apart, while the matching Nullable
		/// versions return null instead.
		/// </summary>
		public static decimal ToDecimal(object expression)
		{
			decimal result;
			decimal.TryParse(Convert.ToString(expression), out result);
			return result;
		}

		public static decimal? ToDecimalNullable(object expression)
		{
			decimal result;
			if (decimal.TryParse(Convert.ToString(expression), out result))
				return result;

			return null;
		}

		public static double ToDouble(object expression)
		{
			double result;
			double.TryParse(Convert.ToString(expression), out result);
			return result;
		}

		public static double? ToDoubleNullable(object expression)
		{
			double result;
			if (double.TryParse(Convert.ToString(expression), out result))
				return result;

			return null;
		}

		public static float ToFloat(object expression)
		{
			float result;
			float.TryParse(Convert.ToString(expression), out result);
			return result;
		}

		public static float? ToFloatNullable(object expression)
		{
			float result;
			if (float.TryParse(Convert.ToString(expression), out result))
				return result;

			return null;
		}

		/// <summary>
		/// Null becomes an empty string through Convert.ToString, which fails to parse and gives 0.
		/// </summary>
		public static int ToInt(object expression)
		{
			return ToInt(Convert.ToString(expression));
		}

		public static int ToInt(string expression)
		{
			int iValue;
			int.TryParse(expression, out iValue);
			return iValue;
		}

		public static long ToLong(object expression)
		{
			return ToLong(Convert.ToString(expression));
		}

		public static long ToLong(string expression)
		{
			long iValue;
			long.TryParse(expression, out iValue);
			return iValue;
		}

		public static int? ToIntNullable(object expression)
		{
			return ToIntNullable(Convert.ToString(expression));
		}

		public static int? ToIntNullable(string expression)
		{
			int iValue;
			if (int.TryParse(expression, out iValue))
				return iValue;

			return null;
		}

		public static short ToShort(object expression)
		{
			short result;
			short.TryParse(Convert.ToString(expression), out result);
			return result;
		}

		public static short? ToShortNullable(object expression)
		{
			short result;
			if (short.TryParse(Convert.ToString(expression), out result))
				return result;

			return null;
		}

		public static byte ToByte(object expression)
		{
			byte result;
			byte.TryParse(Convert.ToString(expression), out result);
			return result;
		}

		public static byte? ToByteNullable(object expression)
		{
			byte result;
			if (byte.TryParse(Convert.ToString(expression), out result))
				return result;

			return null;
		}
		#endregion Strings Relacionadas

		#region Funções com Nullable Generic ie Nullable<int> / int?

		/// <summary>
		/// The cast below is an unboxing cast, so valor must already hold exactly T: a boxed int
		/// read as long throws InvalidCastException instead of converting.
		/// </summary>
		public static T DBNull2Value<T>(object valor, T? nullval = null) where T : struct
		{
			if (valor == System.DBNull.Value || valor == null)
			{
				if (nullval == null)
					return default(T);

				return nullval.Value;
			}

			// Reached only when valor is neither null nor DBNull.
			return (T)valor;
		}

		/// <summary>
		/// Null cells in the requested version give nullval, or default(T) when nullval is itself
		/// null.
		/// </summary>
		public static T DBNull2Value<T>(DataRow dr, string colName, T? nullval = null, DataRowVersion version = DataRowVersion.Default) where T : struct
		{
			DataColumn col = dr.Table.Columns[colName];
			if (!dr.IsNull(col, version))
				return (T)dr[col, version];

			if (nullval == null)
				return default(T);
			
			return nullval.Value;
		}

		/// <summary>
		/// Null or DBNull gives nullval, which is null unless the caller supplies one.
		/// </summary>
		public static T? DBNull2Nullable<T>(object valor, T? nullval = null) where T : struct
		{
			return (valor == System.DBNull.Value || valor == null) ? nullval : (T?)valor;
		}

		public static T? DBNull2Nullable<T>(DataRow dr, string colName, T? nullval = null, DataRowVersion version = DataRowVersion.Default) where T : struct
		{
			DataColumn col = dr.Table.Columns[colName];
			return (!dr.IsNull(col, version) ? (T)dr[col, version] : nullval);
		}

		/// <summary>
		/// Inverse of DBNull2Nullable, for filling command parameters: an empty Nullable becomes
		/// DBNull.Value.
		/// </summary>
		public static object Nullable2DBNull<T>(Nullable<T> value) where T : struct
		{
			return (!value.HasValue) ? System.DBNull.Value : (object)value.Value;
		}

		/// <summary>
		/// Both null and "" are written as DBNull.Value, so an empty string cannot be stored
		/// through this method.
		/// </summary>
		public static object String2DBNull(string value)
		{
			return string.IsNullOrEmpty(value) ? System.DBNull.Value : (object)value;
		}
		#endregion Funções com Nullable Generic ie Nullable<int> / int?
		#endregion Conversões de Valores

		#region Diversos

		#region double/float

		/// <summary>
		/// True for every ordinary number, zero included; NaN and both infinities are false.
		/// </summary>
		public static bool IsFinite(float value)
		{
			return !(float.IsNaN(value) || float.IsInfinity(value));
		}

		public static bool IsFinite(double value)
		{
			return !(double.IsNaN(value) || double.IsInfinity(value));
		}
		#endregion double/float

		#region OdbcCreateDsn
		/// <summary>
		/// Only the SqlServer provider is handled; any other provider throws
		/// NotImplementedException naming the provider.
		/// </summary>
		public static void OdbcCreateDsn(string dsnName, ComponentConfiguration config)
		{
			if (config.DataProvider == eComponentDataProvider.SqlServer)
				OdbcCreateDsnSqlServer(dsnName, config.Server, config.Database, config.Username, config.IntegratedAuthentication);
			else
				throw new NotImplementedException(string.Format("Not implemented for the selected provider '{0}'", config.DataProvider));
		}

		/// <summary>
		/// Registers a per-user DSN under HKEY_CURRENT_USER, so no administrator rights are needed
		/// and the DSN is visible only to the current Windows user.
		/// </summary>
		public static void OdbcCreateDsnSqlServer(string dsnName, string serverName, string databaseName, string username = null, bool trustedConn = true)
		{
			string sqlSrvDriver = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), OdbcSqlServerDriverFilename);
			// CreateSubKey opens the key if it already exists, so calling again with the same name
			// overwrites the values.
			string keyName = @"Software\ODBC\ODBC.INI\" + dsnName;
			
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(keyName))
			{
				regKey.SetValue("Driver", sqlSrvDriver);				
				regKey.SetValue("Server", serverName);
				regKey.SetValue("Database", databaseName);
				regKey.SetValue("Trusted_Connection", trustedConn ? "Yes" : "No");
				// A username is stored as LastUser only for SQL authentication; with a trusted
				// connection it is ignored.
				if (!string.IsNullOrEmpty(username) && !trustedConn)
					regKey.SetValue("LastUser", username);
			}
			// The DSN must also be listed under ODBC Data Sources, mapped to the driver's display
			// name, or ODBC tools will not show it.
			keyName = @"Software\ODBC\ODBC.INI\ODBC Data Sources";
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(keyName))
			{
				regKey.SetValue(dsnName, "SQL Server");
			}
		}
		#endregion OdbcCreateDsn


		#region NorleRen e Software

		/// <summary>
		/// Lists the messages of the inner exceptions only, outermost first, followed by the stack
		/// traces with the innermost first and the top-level exception's trace last.
		/// </summary>
		public static string GetExceptionDetail(Exception ex)
		{
			string innerException = "";
			string innerStack = "\r\n==> EXCEPTION:\r\n" + ex.StackTrace;
			Exception ex1 = ex;
			while (ex1.InnerException != null)
			{
				ex1 = ex1.InnerException;
				innerException += "==> " + ex1.Message + "\r\n";
				// Prepending each inner trace builds the stack text from the innermost exception
				// outward.
				innerStack = "\r\n==> INNER EXCEPTION:\r\n" + ex1.StackTrace + innerStack;
			}
			innerException += "\r\n==> STACK TRACE\r\n " + innerStack;
			return innerException;
		}

		/// <summary>
		/// Devolve a data/hora do número de versão [MajorVersion.MinorVersion.Build.x] onde
		/// o Build está a base 2000 com o nº de dias passados desde Jan 1, 2000
		/// e x está a base 2000 com o nº de segundos a dividir por 2 desde as 0h do dia
		/// </summary>
		public static string GetVersionDate(Assembly asm)
		{
			if (asm == null)
				return "Versão indeterminada";

			Version ver = asm.GetName().Version;
			return GetVersionDate(ver);
		}

		/// <summary>
		/// Version.ToString omits components that are not set, so anything other than a four-part
		/// version returns an empty string.
		/// </summary>
		public static string GetVersionDate(Version version)
		{
			string strBuf = string.Empty;

			// Example: 1.2.31.1800 adds 31 days and 3600 seconds to 1 January 2000, giving "
			// 01.02.2000 01:00" with the leading space.
			string[] verStrings = version.ToString().Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (verStrings.Length == 4)
			{
				DateTime data = new DateTime(2000, 1, 1);
				data = data.AddDays(Convert.ToInt32(verStrings[2]));
				data = data.AddSeconds((Convert.ToDouble(verStrings[3]) * 2));
				strBuf += (" " + data.ToString("dd.MM.yyyy HH:mm"));
			}
			return strBuf;
		}
		#endregion NorleRen e Software

		#region UC_Groupbox

		/// <summary>
		/// Copies the grid's visual and behaviour settings into a table style, so a custom style
		/// added to the grid looks like the grid's defaults.
		/// </summary>
		public static void CopyDefaultTableStyle(DataGrid datagrid, DataGridTableStyle ts)
		{
			ts.AllowSorting = datagrid.AllowSorting;
			ts.AlternatingBackColor = datagrid.AlternatingBackColor;
			ts.BackColor = datagrid.BackColor;
			ts.ColumnHeadersVisible = datagrid.ColumnHeadersVisible;
			ts.ForeColor = datagrid.ForeColor;
			ts.GridLineColor = datagrid.GridLineColor;
			ts.GridLineStyle = datagrid.GridLineStyle;
			ts.HeaderBackColor = datagrid.HeaderBackColor;
			ts.HeaderFont = datagrid.HeaderFont;
			ts.HeaderForeColor = datagrid.HeaderForeColor;
			ts.LinkColor = datagrid.LinkColor;
			ts.PreferredColumnWidth = datagrid.PreferredColumnWidth;
			ts.PreferredRowHeight = datagrid.PreferredRowHeight;
			ts.ReadOnly = datagrid.ReadOnly;
			ts.RowHeadersVisible = datagrid.RowHeadersVisible;
			ts.RowHeaderWidth = datagrid.RowHeaderWidth;
			ts.SelectionBackColor = datagrid.SelectionBackColor;
			ts.SelectionForeColor = datagrid.SelectionForeColor;
		}

		/// <summary>
		/// Only DataGrids that are direct children are affected, and the first two child controls
		/// of each are hidden; nested grids are left alone.
		/// </summary>
		public static void DisableGridScroll(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is DataGrid)
				{
					// Don't care about the scrollbars
					c.Controls[0].Visible = false;
					c.Controls[1].Visible = false;
				}
			}
		}

		/// <summary>
		/// Stacks the panel's controls top to bottom at full panel width with a 2-pixel gap, in
		/// collection order or in comparer order when sortControls is true and a comparer is given.
		/// </summary>
		public static void LineUpPanelContent(Panel p, bool sortControls = false, IComparer<Control> controlComparer = null)
		{
			// Lets pending messages, such as size changes of the child controls, be processed
			// before their heights are read.
			Application.DoEvents();

			List<Control> controlsCollection = new List<Control>(p.Controls.Count);
			foreach (Control c in p.Controls)
			{
				controlsCollection.Add(c);
			}

			if (sortControls && controlComparer != null)
				controlsCollection.Sort(controlComparer);

			// AutoScrollPosition is read as negative offsets but must be set as positive ones,
			// hence Math.Abs before it is restored below.
			Point apos = p.AutoScrollPosition;
			bool autoscroll = p.AutoScroll;
			apos = new Point(Math.Abs(apos.X), Math.Abs(apos.Y));
			
			// Turning scrolling off resets the scroll offset, so the Top values assigned below are
			// measured from the panel's unscrolled origin.
			p.AutoScroll = false;
			Application.DoEvents();

			p.SuspendLayout();

			int offset = 0;
			foreach (Control c in controlsCollection)
			{
				c.Top = offset;
				c.Width = p.Width;

				// Example: heights 20 and 30 place controls at 0 and 22, and the next one at 54.
				offset += c.Height + 2;
			}

			// Scrolling is turned back on before the saved position is restored, because the
			// position can only be set while AutoScroll is on.
			p.AutoScroll = autoscroll;
			p.AutoScrollPosition = apos;
			p.Invalidate();
			p.ResumeLayout(false);
			p.PerformLayout();
		}
		#endregion UC_Groupbox


		/// <summary>
		/// Semicolon-separated segments are single values "n", ranges "a-b" or negations "!…". A
		/// positive segment returns true at the first value that matches, and a negated one returns
		/// false at the first that matches. Segments are checked left to right, so order matters.
		/// </summary>
		public static bool MatchMaskValue(string mask, ValueMatch matchFunction)
		{
			mask = Null2String(mask, "").Trim();
			// A '*' anywhere in the mask makes true the result when no segment decides it.
			bool bResult = mask.Contains("*");
			foreach (string s in mask.Split(';'))
			{
				if (s.Trim().Length == 0 || s == "*")
					continue;

				bool bNot = false;
				string sSubString = s;
				// A segment whose values all fail to match still sets the result to true, so "!5"
				// matches any value except 5.
				if (sSubString.StartsWith("!"))
				{
					sSubString = s.Substring(1);
					bNot = true;
				}
				// '-' always separates a range, so negative values cannot be written, and
				// non-numeric text makes int.Parse throw FormatException.
				string[] strRange = sSubString.Split('-');
                int valStart = int.Parse(strRange[0]);
                int valEnd = strRange.Length > 1 ? int.Parse(strRange[1]) : valStart;
                for (int val = valStart; val <= valEnd; val++)
                {
                    bool bMatch = matchFunction(val);
                    if (bNot)
                    {
                        if (bMatch)
                            return false;
                        else
                            bResult = true;
                    }
                    else
                    {
                        if (bMatch)
                            return true;
                    }
                }
            }
            return bResult;
        }

		/// <summary>
		/// Reads the leading number from loose text: spaces are removed, both '.' and ',' become
		/// the current decimal separator, and the numeric prefix is parsed. Text with no leading
		/// number gives 0.
		/// </summary>
		public static double Strip(string value)
		{
			value = Regex.Replace(value, "[\\s]", ""); // remove spaces first            
			// Example with '.' as decimal separator: "1 234,5kg" becomes "1234.5kg" and yields
			// 1234.5, while "1.234,5" becomes "1.234.5" and yields only 1.234.
			value = Regex.Replace(value, "[\\.\\,]", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
			// The separator is escaped with a backslash so it matches a literal '.' or ',' and not
			// any character.
			Match m = Regex.Match(value, @"^[\+\-]?\d*\" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "?\\d+"); // take what is left in the beginging                   
			if (m.Value != "")
			{
				double ret = Convert.ToDouble(m.Value);
				return ret;
			}
			return 0;
		}

		/// <summary>
		/// Decomposes to FormD so each accent becomes a separate non-spacing mark, drops those
		/// marks and recomposes: "ção" becomes "cao".
		/// </summary>
		public static string RemoveDiacritics(string stIn, bool bRemoveExtraNonAsciiChars = true)
		{
			string stFormD = stIn.Normalize(NormalizationForm.FormD);
			StringBuilder sb = new StringBuilder();

			for (int ich = 0; ich < stFormD.Length; ich++)
			{
				UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(stFormD[ich]);
				if (bRemoveExtraNonAsciiChars && charConvertTable.ContainsKey(stFormD[ich]))
					sb.Append(charConvertTable[stFormD[ich]]);
				else if (uc != UnicodeCategory.NonSpacingMark)
					sb.Append(stFormD[ich]);
			}

			// Recomposing to FormC rejoins characters that remain decomposed, such as Hangul
			// syllables, into their usual form.
			return (sb.ToString().Normalize(NormalizationForm.FormC));
		}


		#region String Functions
		/// <summary>
		/// Lower-cases first because ToTitleCase leaves words written in all capitals unchanged, so
		/// "JOÃO SILVA" becomes "João Silva".
		/// </summary>
		public static string TitleCase(string sBuf)
		{
			return string.IsNullOrEmpty(sBuf)
				? string.Empty
				: System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(sBuf.ToLower());
		}


		/// <summary>
		/// Only the first character changes; the rest keep their case.
		/// </summary>
		public static string CapitalizeFirstLetter(string sBuf)
		{
			if (string.IsNullOrEmpty(sBuf))
				return string.Empty;

			char[] letters = sBuf.ToCharArray();
			letters[0] = char.ToUpper(letters[0]);
			return new string(letters);

		}

        /// <summary>
        /// Breaks text at separators into lines of about maxLineLen, keeping each separator at the
        /// end of its piece; a single piece longer than the limit is never cut.
        /// </summary>
        public static string SplitString(string sBuf, char sSeparator, int maxLineLen)
		{
			var sBufOut = new StringBuilder();

			if (sBuf.Length > maxLineLen)
			{
				string[] arBuf = sBuf.Split(new char[] { sSeparator });
				string tempLine = "";

				for (int i = 0; i < arBuf.Length; ++i)
				{
					// The length test counts the separator already at the end of tempLine but not
					// the one after the new piece. Example: "aa bb cc" with ' ' and 5 gives "aa bb
					// " and then "cc".
					if ((tempLine.Length + arBuf[i].Length) > maxLineLen)
					{
						sBufOut.Append(tempLine);
						sBufOut.AppendLine();
						tempLine = "";
					}
					tempLine += arBuf[i] + ((i < arBuf.Length - 1) ? sSeparator.ToString() : "");
				}
				if (tempLine.Length > 0)
					sBufOut.Append(tempLine);
			}
			else
				sBufOut.Append(sBuf);

			return sBufOut.ToString();
		}

		/// <summary>
		/// Pads on the right with spaces up to stringLen; longer strings are returned unchanged and
		/// never cut.
		/// </summary>
		public static string FillSpaces(string sBuf, int stringLen)
		{
			return (sBuf.Length >= stringLen
				? sBuf
				: sBuf + new string(' ', stringLen - Math.Min(sBuf.Length, stringLen)));
		}

		public static string StringReplace(string sBuf, StringDictionary fieldsToReplace)
		{
			if (fieldsToReplace != null)
			{
				string sBufTemp = sBuf;
				// Replacements run in the dictionary's enumeration order, each on the previous
				// result, so a replacement text containing a later key is replaced too; keys match
				// case-insensitively.
				foreach (string key in fieldsToReplace.Keys)
					sBufTemp = sBufTemp.Replace(key, fieldsToReplace[key], StringComparison.InvariantCultureIgnoreCase);
				return sBufTemp;
			}
			return sBuf;
		}

		public static string StringReplace(string sBuf, IDictionary fieldsToReplace)
		{
			if (fieldsToReplace != null)
			{
				string sBufTemp = sBuf;
				foreach (object key in fieldsToReplace.Keys)
					sBufTemp = sBufTemp.Replace(key.ToString(), fieldsToReplace[key].ToString(), StringComparison.InvariantCultureIgnoreCase);
				return sBufTemp;
			}
			return sBuf;
		}

		/// <summary>
		/// The search is culture-sensitive and ordinal case rules don't apply; with no occurrence
		/// the string is returned unchanged.
		/// </summary>
		public static string ReplaceLastOccurrence(string sBuf, string oldValue, string newValue)
		{
			int pos = sBuf.LastIndexOf(oldValue);
			if (pos >= 0)
				return sBuf.Remove(pos, oldValue.Length).Insert(pos, newValue);

			return sBuf;
		}

		public static string ReplaceFirstOccurrence(string sBuf, string oldValue, string newValue)
		{
			return ReplaceNthOccurrence(sBuf, 1, oldValue, newValue);
		}

		/// <summary>
		/// Searches resume after the end of the previous match, so occurrences never overlap:
		/// "aaaa" with "aa" has only two. An nth of 1 or less replaces the first, and fewer than
		/// nth occurrences leave the string unchanged.
		/// </summary>
		public static string ReplaceNthOccurrence(string sBuf, int nth, string oldValue, string newValue)
		{
			int count = 1;
			int pos = sBuf.IndexOf(oldValue);
			// Example with nth 2: count starts at 1, the first test passes and moves pos to the
			// second occurrence, and the next test fails because count is then 2.
			while (count++ < nth && pos >= 0)
				pos = sBuf.IndexOf(oldValue, pos + oldValue.Length);

			if (pos >= 0)
				return sBuf.Remove(pos, oldValue.Length).Insert(pos, newValue);

			return sBuf;
		}

		public static string ReplaceAllOccurrences(string sBuf, string oldValue, string newValue)
		{
			int pos = sBuf.IndexOf(oldValue);
			if (pos < 0)
				return sBuf;

			// A replacement holding the searched value would bring it back on every pass.
			if (newValue != null && newValue.Contains(oldValue))
				return sBuf.Replace(oldValue, newValue);

			// Repeats until no occurrence remains, which also catches occurrences formed by a
			// replacement: "xxyy" with "xy" removed becomes "xy" and then "".
			return ReplaceAllOccurrences(sBuf.Replace(oldValue, newValue), oldValue, newValue);
		}

		/// <summary>
		/// Round-trips through destEncoding, so characters it cannot represent come back as that
		/// encoding's replacement, often '?'.
		/// </summary>
		public static string StringConvert(string sUnicode, Encoding destEncoding)
		{
			byte[] unicodeBytes = Encoding.Unicode.GetBytes(sUnicode);
			byte[] destBytes = Encoding.Convert(Encoding.Unicode, destEncoding, unicodeBytes);
			return destEncoding.GetString(destBytes);
		}

		/// <summary>
		/// Empty strings count as whitespace too, because the loop does not run.
		/// </summary>
		public static bool IsNullOrWhiteSpace(string value)
		{
			if (value == null)
				return true;

			for (int i = 0; i < value.Length; i++)
			{
				if (!char.IsWhiteSpace(value[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the start index of the nth non-overlapping match at or after startIndex, or -1.
		/// Example: "a,b,c" with "," from 0 and n 2 finds 1 and then 3, returning 3.
		/// </summary>
		public static int NthIndexOf(string s, string value, int startIndex, int n, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
		{
			if (n <= 0)
				return -1;

			if (startIndex > s.Length)
				return -1;

			int index = startIndex;
			for (int i = 0; i < n; i++)
			{
				index = s.IndexOf(value, index, comparisonType);
				if (index < 0)
					return -1;

				// Moving past the whole match is what keeps matches from overlapping; the return
				// value undoes the last move.
				index += value.Length;
			}

			return (index - value.Length);
		}

		/// <summary>
		/// Retorna o conteúdo de uma expressão dentro de ), já tendo em conta possíveis (.)
		/// </summary>
		public static string GetTextInside(string expression, char open = '(', char close = ')')
		{
			// Returns the text between the first opening bracket and its matching close, nesting
			// included: "f(a(b)c)d" gives "a(b)c". Without a balanced pair it returns an empty
			// string.
			int iLevel = 0;
			int start = 0;
			for (int i = 0; i < expression.Length; i++)
			{
				// Only the first opening bracket sets start; deeper ones just raise the level.
				if (expression[i] == open)
					if (iLevel++ == 0)
					{
						start = i + 1;
						continue;
					}
				// A closing bracket seen before any opening one is ignored, because the level is
				// still 0.
				if (expression[i] == close && iLevel > 0)
					if (--iLevel == 0)
						return expression.Substring(start, i - start);
			}
			return string.Empty;
		}

        /// <summary>
        /// Any failure, such as bad syntax or an unknown column name, returns null instead of
        /// throwing.
        /// </summary>
        public static double? TryEvaluateMathExpression(string expression)
        {
            try
            {
                return EvaluateMathExpression(expression);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Plain numbers take the fast path with ',' read as the decimal point. Otherwise each
        /// Math.Func(...) call is replaced by its value and DataTable.Compute evaluates the rest.
        /// Example: "Math.Max(1, Math.Abs(-3)) * 2" becomes "3 * 2" and then 6.
        /// </summary>
        public static double EvaluateMathExpression(string expression)
        {
            double retVal;
            if (double.TryParse(expression.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out retVal))
                return retVal;

            using (DataTable dt = new DataTable())
            {
                // Each pass replaces one Math call, and the loop ends when none remain.
                while (EvaluateMathExpressionInternal(ref expression, dt))
                {
                    // Calcular o valor de qualquer função, substituindo-o na expressão
                }
                return Convert.ToDouble(dt.Compute(expression, null));
            }
        }

        /// <summary>
        /// Finds the first Math.Func( call, evaluates the Math calls inside its arguments first,
        /// then substitutes the result as invariant-culture text. It returns whether a call was
        /// found, so callers can loop.
        /// </summary>
        private static bool EvaluateMathExpressionInternal(ref string expression, DataTable dt)
        {
            // The lazy args group stops at the first ')', which is wrong for nested calls, so only
            // the match position and function name are used here.
            Match m = Regex.Match(expression, @"(?<math>Math)\.(?<func>.*?)\((?<args>.*?)\)");
            if (m.Success)
            {
                var func = m.Groups["func"];
                // GetTextInside, starting at the '(' after the function name, returns the full
                // balanced argument text, nested calls included.
                string args = GetTextInside(expression.Substring(func.Index + func.Length), '(', ')');
                string match = string.Format("{0}.{1}({2})", m.Groups[1].Value, m.Groups[2].Value, args);
                // The text to replace is captured before the arguments are simplified, so the
                // original call text can still be found in expression.
                while (EvaluateMathExpressionInternal(ref args, dt))
                { }
                double ret = EvaluateMathFunction(func.Value, args, dt);
                // Invariant formatting keeps '.' as the decimal point, which DataTable.Compute
                // expects.
                expression = expression.Replace(match, ret.ToString(CultureInfo.InvariantCulture));
            }
            return m.Success;
        }

        /// <summary>
        /// Each comma-separated argument is evaluated on its own by DataTable.Compute and converted
        /// to double. Nested Math calls have already been replaced, so commas split only this
        /// function's arguments.
        /// </summary>
        private static double EvaluateMathFunction(string funcName, string sArgs, DataTable dt)
        {
            object[] margs = sArgs.Split(',').Select(s => (object)Convert.ToDouble(dt.Compute(s, null))).ToArray();
            // The digits argument becomes an int so reflection finds Math.Round(double, int);
            // without this it would find Round(double, double), which doesn't exist.
            if ((funcName == "Round") && (margs.Length == 2))
                margs[1] = Convert.ToInt32(margs[1]);

            Type[] typed = margs.Select(a => a.GetType()).ToArray();

            try
            {
                // The overload is chosen by name and by all-double argument types; a missing
                // method or a failed call returns 0 instead of throwing.
                return Convert.ToDouble(typeof(System.Math).GetMethod(funcName, typed).Invoke(null, margs));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts month boundaries crossed and ignores days: 31 January to 1 February is 1, and a
        /// later day in the same month is 0.
        /// </summary>
        public static int TotalMonths(DateTime dtInicial, DateTime dtFinal)
        {
            return dtFinal.Month - dtInicial.Month + 12 * (dtFinal.Year - dtInicial.Year);
        }
        #endregion String Functions


        #region Colors Functions
        /// <summary>
        /// Adds delta to each channel with a ceiling of 255. Color.FromArgb(r, g, b) makes the
        /// result fully opaque, so the source alpha is lost.
        /// </summary>
        public static Color MakeBrighter(Color cor, int delta)
        {
            int r = Math.Min(cor.R + delta, 255);
            int g = Math.Min(cor.G + delta, 255);
            int b = Math.Min(cor.B + delta, 255);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// percent is a multiplier rather than an amount added: 1.5 raises each channel by half,
        /// capped at 255, and values below 1 darken. Negative values are clamped to 0, giving
        /// black.
        /// </summary>
        public static Color MakeBrighterPercent(Color cor, float percent)
        {
            if (percent < 0f)
                percent = 0f;

            int r = (int)Math.Min(cor.R * percent, 255);
            int g = (int)Math.Min(cor.G * percent, 255);
            int b = (int)Math.Min(cor.B * percent, 255);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Subtracts delta with a floor of 0; as with the other colour helpers the result is
        /// opaque.
        /// </summary>
        public static Color MakeDarker(Color cor, int delta)
        {
            int r = Math.Max(cor.R - delta, 0);
            int g = Math.Max(cor.G - delta, 0);
            int b = Math.Max(cor.B - delta, 0);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Clamped to 0–1 so it can only darken: a red channel of 200 with 0.5 becomes 100.
        /// </summary>
        public static Color MakeDarkerPercent(Color cor, float percent)
        {
            if (percent < 0f)
                percent = 0f;
            else if (percent > 1f)
                percent = 1f;

            return Color.FromArgb((int)(cor.R * percent), (int)(cor.G * percent), (int)(cor.B * percent));
        }
        #endregion Colors Functions


        #region Controls Functions
        /// <summary>
        /// Lazily yields the matching direct children first, then the matches inside each child
        /// depth-first; the controls are read only when enumerated.
        /// </summary>
        public static IEnumerable<T> FindControls<T>(Control parent)
        {
            IEnumerable<Control> controls = parent.Controls.Cast<Control>();
            return controls.OfType<T>().Concat(controls.SelectMany(ctrl => FindControls<T>(ctrl)));
        }

        /// <summary>
        /// Depth-first search in which a child's name is checked before its descendants; the first
        /// exact, case-sensitive name match wins, or null.
        /// </summary>
        public static Control FindControl(Control parent, string ctlName)
        {
            if (parent != null && parent.Controls != null && !string.IsNullOrEmpty(ctlName))
            {
                foreach (Control c in parent.Controls)
                {
                    if (c.Name == ctlName)
                        return c;

                    Control ctl = FindControl(c, ctlName);
                    if (ctl != null)
                        return ctl;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts at the parent, so ctrl itself is never returned even when it is a T; it returns
        /// null when no ancestor is a T.
        /// </summary>
        public static T FindParentControl<T>(Control ctrl) where T : class
        {
            // Capta o primeiro controle do tipo T
            T t = null;
            while (t == null && ctrl.Parent != null)
            {
                t = ctrl.Parent as T;
                ctrl = ctrl.Parent;
            }
            return t;
        }

        /// <summary>
        /// Maps the control's top-left corner through screen coordinates into the form's client
        /// coordinates, whatever containers lie between them.
        /// </summary>
        public static Point LocationInForm(System.Windows.Forms.Form frm, System.Windows.Forms.Control ctrl)
        {
            return (frm.PointToClient(ctrl.PointToScreen(new Point(0, 0))));
        }

        /// <summary>
        /// Follows ActiveControl down through nested containers, such as user controls, to the
        /// innermost focused control.
        /// </summary>
        public static Control FindActiveControl(IContainerControl container)
        {
            if (container == null)
                return null;

            var activeContainer = container.ActiveControl as IContainerControl;
            return activeContainer != null
                ? FindActiveControl(activeContainer)
                : container.ActiveControl;
        }

        /// <summary>
        /// Adds up Location values, each relative to its parent's client area, walking up until
        /// parent is reached. With parent null the sum goes up to the top-level control.
        /// </summary>
        public static Point ControlAbsoluteLocation(Control child, Control parent = null)
        {
            Point result = Point.Empty;
            for (; child != parent && child != null; child = child.Parent)
            {
                result.X += child.Location.X;
                result.Y += child.Location.Y;
            }

            // If parent isn't an ancestor the walk ends at null, which differs from parent, so
            // Point.Empty is returned.
            return child == parent ? result : Point.Empty;
        }

        /// <summary>
        /// Trata de fazer Control.Dispose() para todos os controlos da collection, a não ser que o controlo
        /// esteja na lista de excepções.
        /// </summary>
        public static void DisposeControls(IList ctrlCollection, params IDisposable[] exceptions)
		{
			// Walks backwards so RemoveAt doesn't shift items not yet visited. Each item is
			// removed before it is disposed, and items that are not IDisposable stay in the list.
			for (int i = ctrlCollection.Count - 1; i >= 0; i--)
			{
				IDisposable disposable = ctrlCollection[i] as IDisposable;
				if (disposable != null)
				{
					if (exceptions == null || exceptions.Length == 0 || Array.IndexOf(exceptions, disposable) == -1)
					{
						ctrlCollection.RemoveAt(i);
						disposable.Dispose();
					}
				}
			}
		}

        /// <summary>
        /// Already disposed or null entries are skipped, and each control is taken off its parent
        /// before Dispose.
        /// </summary>
        public static void DisposeControls(params Control[] controlsToDispose)
        {
            foreach (var c in controlsToDispose)
            {
                if (c != null && !c.IsDisposed)
                {
                    if(c.Parent != null)
                        c.Parent.Controls.Remove(c);
                    
                    c.Dispose();
                }
            }
        }
        #endregion Controls Funtions


        #region Enums

        /// <summary>
        /// Enum.GetValues returns an array typed as the enum, which implements
        /// IEnumerable&lt;T&gt;, so the as cast succeeds for enum types.
        /// </summary>
        public static List<T> EnumToList<T>()
        {
            Type enumType = typeof(T);

            // Can't use type constraints on value types, so have to do check like this
            if (enumType.BaseType != typeof(System.Enum))
                throw new ArgumentException("T must be of type System.Enum");

            return new List<T>(Enum.GetValues(enumType) as IEnumerable<T>);
        }
        #endregion Enums

        #region Arrays

        /// <summary>
        /// A separator is added only once the builder holds text, so leading empty or null items
        /// add nothing: "", "a" and "b" with "," give "a,b".
        /// </summary>
        public static string ArrayJoin(string separator, Array arrValues)
		{
			StringBuilder strList = new StringBuilder();
			for (int i = 0; i < arrValues.Length; i++)
			{
				if (strList.Length > 0)
					strList.Append(separator);
				strList.Append(Convert.ToString(arrValues.GetValue(i)));
			}
			return strList.ToString();
		}
        #endregion Arrays

        #region Conversão de tipos
        /// <summary>
        /// True only for constructed Nullable&lt;T&gt; types such as int?.
        /// </summary>
        public static bool IsNullableType(Type type)
		{
			return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>));
		}

		public static Type GetUnderlyingType(Type nullableType)
		{
			NullableConverter nc = new NullableConverter(nullableType);
			return nc.UnderlyingType;
		}

        /// <summary>
        /// Converte o objeto value para o destinationType, devolvendo o defaultValue caso o objeto for nullo
		/// é devolvido o nullValue
        /// </summary>
        public static object ConvertType(object value, Type destinationType, object defaultValue = null, object nullValue = null)
		{
			// Null or DBNull gives nullValue, and any conversion failure gives defaultValue, so
			// this never throws; a nullable target with a plain value goes through
			// NullableConverter.
			try
			{
				if (value == null || value == DBNull.Value)
					return nullValue;

				if (IsNullableType(destinationType)
					&& !IsNullableType(value.GetType()))
				{
					NullableConverter nc = new System.ComponentModel.NullableConverter(destinationType);
					Type fromType = GetUnderlyingType(destinationType);
					return nc.ConvertTo(value, fromType);
				}
				return Convert.ChangeType(value, destinationType);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Reference types give null; value types give their zero-filled default through Activator,
		/// matching default(T).
		/// </summary>
		public static object GetDefaultValue(Type type)
		{
			if (!type.IsValueType)
				return null;

			return Activator.CreateInstance(type);
		}

		#endregion Conversão de tipos

		#region DataTabel

		/// <summary>
		/// The sort uses DataView syntax, e.g. "Name DESC, Id"; the result is a new table and the
		/// source is left in its original order.
		/// </summary>
		public static DataTable SortDataTable(DataTable dtSource, string sortColumn)
		{
			DataView dw = new DataView(dtSource);
			dw.Sort = sortColumn;
			return dw.ToTable();
		}

		public static DataTable Enum2DataTable(Type enumType)
		{
			return Enum2DataTable(enumType, s => EnumDescription.GetDescription(s), typeof(System.Int32), "ID", "Description");
		}

		public static DataTable Enum2DataTable(Type enumType, GetStringEnumDelegate GetStringEnum)
		{
			return Enum2DataTable(enumType, GetStringEnum, typeof(System.Int32), "ID", "Description");
		}

		/// <summary>
		/// Builds one row per enum member, with the integer value under sColID and GetStringEnum's
		/// text under sColDescription. Convert.ToInt32 is used whatever keyType is, so the key
		/// column must accept an int.
		/// </summary>
		public static DataTable Enum2DataTable(Type enumType, GetStringEnumDelegate GetStringEnum, Type keyType, string sColID, string sColDescription)
		{
			DataTable dtEnum = new DataTable(enumType.ToString());
			
			dtEnum.Columns.Add(sColID, keyType);
			dtEnum.Columns.Add(sColDescription, typeof(System.String));			

			foreach (Enum enumVal in Enum.GetValues(enumType))
			{
				DataRow dr = dtEnum.NewRow();
				
				dr[sColID] = Convert.ToInt32(enumVal);
				dr[sColDescription] = GetStringEnum(enumVal);
				dtEnum.Rows.Add(dr);
			}
			return dtEnum;
		}
		#endregion DataTabel


		#region Acesso a ficheiros via byte[]

		public static byte[] FileToByteArray(string sFileName)
		{
			byte[] buffer = null;
			// FileShare.ReadWrite allows reading a file that another process holds open for
			// writing.
			using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, 
														System.IO.FileShare.ReadWrite))
			{
				using (BinaryReader br = new BinaryReader(fs))
				{
					// The size comes from FileInfo before reading; if the file shrinks, ReadBytes
					// returns fewer bytes.
					long numBytes = new FileInfo(sFileName).Length;
					buffer = br.ReadBytes((int)numBytes);
				}
			}
			return buffer;
		}

		/// <summary>
		/// Escreve num ficheiro os bytes do array
		/// </summary>
		public static void ByteArrayToFile(byte[] buffer, string sFileName, bool bOverwrite)
		{
			// With bOverwrite false, FileMode.CreateNew throws IOException when the file already
			// exists; with true, any existing file is truncated.
			using (FileStream fs = (new FileStream(sFileName, 
												(bOverwrite ? FileMode.Create : FileMode.CreateNew),
												FileAccess.Write)))
			{
				using (BinaryWriter bw = new BinaryWriter(fs))
				{					
					bw.Write(buffer);
				}
			}
		}

		/// <summary>
		/// ImageConverter turns the image into a byte array in its stored format; any failure
		/// returns null.
		/// </summary>
		public static byte[] ImageToByteArray(System.Drawing.Image image)
		{
			try
			{
				ImageConverter _imageConverter = new ImageConverter();
				return (byte[])_imageConverter.ConvertTo(image, typeof(byte[]));
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Unreadable or null input returns null instead of throwing.
		/// </summary>
		public static System.Drawing.Image ByteArrayToImage(byte[] byteArrayIn)
		{
			try
			{
				ImageConverter _imageConverter = new ImageConverter();
				return (System.Drawing.Image)_imageConverter.ConvertFrom(byteArrayIn);
			}
			catch
			{
				return null;
			}
		}
		#endregion Acesso a ficheiros via byte[]


		#region Diversos
		/// <summary>
		/// With ignoreCase (the default), value.ToString() is compared with member names only, so a
		/// numeric value such as 1 is false even when defined. The case-sensitive branch uses
		/// Enum.IsDefined, which accepts a name or a value of the underlying type.
		/// </summary>
		public static bool EnumIsDefined(Type enumType, object value, bool ignoreCase = true)
		{
			if (ignoreCase)
			{
				var values = Enum.GetNames(enumType);
				return values.Any(e => e.Equals(value.ToString(), StringComparison.InvariantCultureIgnoreCase));
			}

			return Enum.IsDefined(enumType, value);
		}

		public static bool EnumTryParse<T>(string value, out T ret)
		{
			return EnumTryParse(value, true, out ret);
		}

		/// <summary>
		/// Enum.Parse also accepts numeric text, so "99" succeeds even when no member has that
		/// value; on failure ret is default(T).
		/// </summary>
		public static bool EnumTryParse<T>(string value, bool ignoreCase, out T ret)
		{
			try
			{
				ret = (T)Enum.Parse(typeof(T), value, ignoreCase);
				return true;
			}
			catch
			{
				ret = default(T);
				return false;
			}
		}

		/// <summary>
		/// size / 2 is integer division, so odd sizes lose a pixel: size 5 draws arms 2 pixels long
		/// on each side of the centre.
		/// </summary>
		public static void DrawPlusSign(Graphics g, Pen pen, PointF pt, int size)
		{
			int delta = size / 2;
			g.DrawLine(pen, pt.X - delta, pt.Y, pt.X + delta, pt.Y);
			g.DrawLine(pen, pt.X, pt.Y - delta, pt.X, pt.Y + delta);
		}

		/// <summary>
		/// Same half-size rule as DrawPlusSign, drawing the two diagonals through pt.
		/// </summary>
		public static void DrawCross(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.PointF pt, int size)
		{
			int delta = size / 2;
			g.DrawLine(pen, (pt.X - delta), (pt.Y - delta), (pt.X + delta), (pt.Y + delta));
			g.DrawLine(pen, (pt.X - delta), (pt.Y + delta), (pt.X + delta), (pt.Y - delta));
		}

		/// <summary>
		/// Blank or whitespace-only text, a type without a converter, or text the converter rejects
		/// all give null.
		/// </summary>
		public static T? ToNullable<T>(string sBuf) where T : struct
		{
			T? retVal = null;

		    if ((sBuf != null) && (sBuf.Trim().Length > 0))
		    {
		        TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));
		        if (tc != null)
		        {
		            try
		            {
		                retVal = (T)tc.ConvertFromString(sBuf);
		            }
		            catch
		            {
		            }
		        }
		    }

            return retVal;
		}

		/// <summary>
		/// Reference types, strings included, give null. A boxed value goes through
		/// Convert.ChangeType, which throws for values it cannot convert to T.
		/// </summary>
		public static T? ToNullable<T>(object obj) where T : struct
		{
			if ((obj == null) || (obj.GetType().IsValueType == false))   // testa se o bicho é umnullable ou valor directo 
				return null;

			// caso exista então faz a conversão para o tipo T que lhe é indicado.  
			return (T)Convert.ChangeType(obj, typeof(T)); 
		}
		#endregion Diversos
		#endregion Diversos

		#endregion Methods
    }
}
