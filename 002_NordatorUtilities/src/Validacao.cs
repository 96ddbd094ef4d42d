/*
 * Checks Portuguese identifiers and some international numbers, mostly by weighted-sum check
 * digits. ToInt turns the input into an array of digits, skipping non-digit characters. Each check
 * then weights those digits, and SumLists gives the weighted sums for NISS and NIB. NIF and
 * citizen-card numbers share CheckNifCC's modulo-11 rule. The driving-licence and postal-code
 * checks are plain regular expressions.
 */
using System;
using System.Text.RegularExpressions;

namespace Nordator.Utilities
{
    public class Validacao
    {
        #region Variáveis membro
        /// <summary>
        /// Expected digit counts. LEN_NISS also serves as the modulus 11 in the NIF and
        /// citizen-card check digits.
        /// </summary>
        private const int LEN_NBI      = 8;
        private const int LEN_NIF      = 9;
        private const int LEN_NISS     = 11;
        private const int LEN_NIB      = 21;
        private const int LEN_ISBN     = 10;
        private const int MINLEN_CCred = 7;
        private const int MAXLEN_CCred = 19;
        #endregion

        /// <summary>
        /// Copies each digit of str into num and returns how many were stored, ignoring other
        /// characters. For example, "123-45" stores 1,2,3,4,5 and returns 5. With acceptx, x or X
        /// stores 10. Returns -1 as soon as more than strSize digits appear.
        /// </summary>
        protected static int ToInt(string str, int[] num, int strSize, bool acceptx=false)
        {
            int pos = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (Int32.TryParse(str.Substring(i, 1), out int pr))
                {
                    if (pos == strSize)
                        return -1;
                    num[pos] = pr;
                    pos++;
                }
                else if (acceptx && ((str.Substring(i, 1) == "x") || (str.Substring(i, 1) == "X")))
                {
                    if (pos == strSize)
                        return -1;
                    num[pos] = 10;
                    pos++;
                }
            }
            return pos;
        }

        [Obsolete("ValBI_NIF is deprecated, please use CheckNIF or CheckCC instead.")]
        public static bool ValBI_NIF(string strnum)
        {
            int nsoma = 0;
            int[] num = new int[9];

            if (ToInt(strnum, num, 9, false) != 9) return false;

            for (int i = 0; i < 8; i++)
                nsoma += num[i] * (9 - i);

            // Check digit = (11 − sum mod 11) mod 10, with remainders 0 and 1 giving 0. Example
            // 123456789: the sum is 9+16+21+24+25+24+21+16 = 156, and 156 mod 11 = 2. Then 11 − 2
            // = 9, which matches the last digit.
            nsoma = nsoma % LEN_NISS > 1 ? ((LEN_NISS - (nsoma % LEN_NISS)) % 10) : 0;
            return nsoma == num[8];
        }

        public static bool ValNumCartaConducao(string strnum)
        {
            // One or two uppercase letters, a hyphen and 1 to 9 digits, such as "L-123456".
            return Regex.IsMatch(strnum, "^[A-Z]{1,2}-[0-9]{1,9}$");
        }

        public static bool CheckCodPostal(string codPostal)
        {
            // Accepts "1234-567", "1234-___" or "1234" alone.
            return Regex.IsMatch(codPostal, @"^(\d{4}-\d{3}|\d{4}-_{3}|\d{4})$");
        }

        /// <summary>
        /// Unlike ToInt, any non-digit makes the check fail. Weights are 9 − i, so nine characters
        /// get 9..2 and the last character is the check digit. Empty input gives sum 0 and check 0
        /// and passes, so callers check the length first.
        /// </summary>
        protected static bool CheckNifCC(string num)
        {
            int current;
            int ncurr;
            int soma = 0;
            int check = 0;

            for (int i = 0; i < num.Length;i++)
            {
                if (!Int32.TryParse(num[i].ToString(), out current))
                    return false;
                if (i < num.Length - 1)
                    soma += current * (9 - i);
                else
                    check = current;
            }

            ncurr = soma % LEN_NISS > 1 ? ((LEN_NISS - (soma % LEN_NISS)) % 10) : 0;
            return ncurr == check;
        }


        /// <summary>
        /// Checks the NIF of the specified string asserting that it is valid for Portugal.
        /// </summary>
        /// <param name="nif">The nif.</param>
        public static bool CheckNIF(string nif)
        {
            nif = nif?.Trim();
            if (nif == null || nif.Length != LEN_NIF) return false;

            return CheckNifCC(nif);
        }

        /// <summary>
        /// Checks the citizen card number of the specified string asserting that it is
        /// valid for Portugal.
        /// </summary>
        /// <param name="numCC">The Number.</param>
        public static bool CheckCartaoCidadao(string numCC)
        {
            // A seven-digit number gets a leading zero. The zero adds nothing to the sum but moves
            // the remaining digits to weights 8..3.
            if (numCC.Length == 7) numCC = "0" + numCC;
            else if (numCC.Length != 8) return false; //pode ter 8 digitos.

            return CheckNifCC(numCC);
        }

        [Obsolete("CheckBI is deprecated, please use CheckCartaoCidadao instead.")]
        public static bool CheckBI(string nbi, string control)
        {
            // Appends the control digit, padding seven-digit numbers with a zero, and checks the
            // nine digits with ValBI_NIF.
            string snum = "";
            if (nbi.Length == 8)
            {
                snum = nbi + control;
            }
            else if (nbi.Length==7)
            {
                snum = "0"+nbi + control;
            }
            else
                return false;

            return ValBI_NIF(snum);
        }

        /// <summary>
        /// Sum of a[i] × b[i] over the first size elements.
        /// </summary>
        protected static int SumLists(int[] a,int[]b,int size)
        {
            int sum=0;
            for (int i=0;i<size;i++)
            {
                sum += (a[i]*b[i]);
            }
            return sum;
        }

        public static bool CheckNISS(string strniss)
        {
            int[] nniss = new int[LEN_NISS];
            int[] ch = new int[]{ 29, 23, 19, 17, 13, 11, 7, 5, 3, 2 };
            // The first character is tested before digits are extracted, so a leading space or
            // separator fails.
            if (strniss.Length == 0 || strniss[0] != '1' && strniss[0] != '2') return false;           
            if (ToInt(strniss, nniss, LEN_NISS, false) != LEN_NISS) return false;

            // Check digit = 9 − (weighted sum of the first ten digits mod 10), using the weights
            // 29..2.
            return nniss[10] == 9 - (SumLists(nniss,ch,10) % 10);
        }

        public static bool CheckNIB(string strnib)
        {
            int[] n = new int[LEN_NIB];
            int[] ch = new int[] { 73, 17, 89, 38, 62, 45, 53, 15, 50, 5, 49, 34, 81, 76, 27, 90, 9, 30, 3 };

            if (ToInt(strnib, n, LEN_NIB, false) != LEN_NIB) return false;
            // The last two digits must equal 98 − (weighted sum of the first 19 mod 97), so valid
            // check values run from 02 to 98.
            return (n[19] * 10 + n[20]) == 98 - (SumLists(n,ch,19) % 97);
        }

        public static bool CheckIBAN(string iban)
        {
            // Drops "PT" and the next two characters and checks the rest as a NIB. Any string not
            // starting with "PT" returns true without checks.
            if (iban.StartsWith("PT")) return CheckNIB(iban.Remove(0, 4)); 
            return true;
        }

        public static bool CheckCreditCard(string strncc)
        {
            int sum = 0;
            // Luhn check. altern is flipped before use, so the rightmost digit is not doubled, the
            // next one is, and so on. A doubled value over 9 loses 9. Example 79927398713 sums to
            // 70 and passes.
            bool altern = true;

            int size;
            int[] ns = new int[MAXLEN_CCred];

            size = ToInt(strncc, ns, MAXLEN_CCred, false);
            // ToInt's -1 for more than 19 digits is also caught by the minimum test.
            if (size < MINLEN_CCred || size > MAXLEN_CCred) return false;
            
            size--;
            for (; size >= 0; size--)
            {
                altern = !altern;
                if (altern)
                {
                    ns[size] *= 2;
                    if (ns[size] > 9)
                        ns[size] -= 9;                    
                }
                sum = sum + ns[size];
            }

            return (sum % 10) == 0;
        }

        public static bool CheckISBN(string strisbn)
        {
            int sum = 0;
            int[] n = new int[LEN_ISBN];

            // ISBN-10. X counts as 10 anywhere in the string. The first nine digits are weighted
            // 1..9, and the sum mod 11 must equal the tenth. Example 0306406152: the sum is 145,
            // and 145 mod 11 = 2.
            if (ToInt(strisbn, n, LEN_ISBN, true) != LEN_ISBN) return false;
            
            for (int i = 0; i < 9; i++)
            {
                sum += (i + 1) * n[i];
            }

            return (sum % 11) == n[9];
        }
    }
}
