/*
 * Holds two separate helpers. DummyWaitForm implements IWaitDisplay with members that do nothing,
 * so code that expects a wait display can run with none shown. Money2Extenso spells decimal
 * amounts as Portuguese euros and cents and turns month numbers into month names. EscreveExtenso
 * splits an amount into whole euros and two digits of cents, NumExtenso spells the whole part by
 * recursing on groups of thousands and millions, and small lookup helpers return the words for
 * units, tens and hundreds.
 */
using System;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// Every member is a no-op: getters return null or false, and only TopMost and Stop keep what
    /// is assigned to them.
    /// </summary>
    public class DummyWaitForm : IWaitDisplay
    {
        public void Reset() { }
        public void Show() { }
        public void Close() { }
        public void Hide() { }
                 
        public string InfoText { get { return null; } set { } }
        public bool ShowChildProgress { get { return false; } set { } }
        public void HideTitle()
        {

        }
        public void ShowTitle(string titleText)
        {

        }

        public void ResetProgress(WaitProgress pgb, int Max)
        {

        }
        /// <summary>
        /// Explicit interface members can be reached only through an IWaitDisplay reference, not
        /// through a DummyWaitForm variable.
        /// </summary>
        void IWaitDisplay.ResetProgress(int Max)
        {

        }
        void IWaitDisplay.ResetProgress()
        {

        }


        public void SetProgress(int val)
        {

        }

        void IWaitDisplay.SetProgress(WaitProgress pgb, int val)
        {

        }

        public void IncreaseProgress()
        {

        }


        void IWaitDisplay.IncreaseProgress(WaitProgress pgb)
        {

        }

        public void HideProgress()
        {

        }

        void IWaitDisplay.HideProgress(WaitProgress pgb)
        {

        }


        public bool TopMost { get; set; }
        public bool Stop { get; set; }
        public void Refresh()
        {

        }


    }


    public class Money2Extenso
    {
        static public string EscreveExtenso(decimal numero)
        {
            
            string euro = string.Empty;
            string centavos = string.Empty;
            string extenso = string.Empty;

            if (numero < 0)
            {
                extenso += "menos ";
                numero = Math.Abs(numero);
            }

            // Floor runs after the sign is removed, so the whole part never rounds up: 12.99 gives
            // 12.
            long inteiro = decimal.ToInt64(decimal.Floor(numero));

            // Only an exact 1 gets the singular. Zero produces no euro part, so 0.50 reads
            // "cinquenta cêntimos" and 0 gives an empty string.
            if (inteiro == 1)
            {
                euro = "um euro";
            }
            else if (inteiro > 0)
            {
                euro = NumExtenso(inteiro) + " euros";
            }

            // Cents are the fraction times 100, truncated toward zero, so digits past the second
            // are dropped: 0.999 gives 99, never 100.
            long cent = decimal.ToInt64((numero - decimal.Floor(numero)) * 100);

            if (cent == 1)
            {
                centavos = "um cêntimo";
            }
            else if (cent > 0)
            {
                centavos = DecimalExtenso(cent) + " cêntimos";
            }
            extenso += euro;

            // " e " is added only when both parts exist. Example: 1234.56 gives "mil e duzentos e
            // trinta e quatro euros e cinquenta e seis cêntimos".
            if (euro.Length > 0 && centavos.Length > 0)
            {
                extenso += " e ";
            }

            if (centavos.Length > 0)
            {
                extenso += centavos;
            }
            return extenso;
        }

        /// <summary>
        /// Spells only 0 to 99, which covers every cents value; 0 and values of 100 or more give an
        /// empty string.
        /// </summary>
        static private string DecimalExtenso(long num)
        {
            if (num < 20)
            {
                return Num2Texto(num);
            }
            else if (num < 100)
            {
                // The tens word comes from the first digit and the rest follows after " e ": 56
                // gives "cinquenta e seis", and 50 gives "cinquenta".
                var slDecimalText = Dez2Texto(num / 10);
                num -= (num / 10) * 10;
                if (num > 0)
                {
                    return slDecimalText + " e " + DecimalExtenso(num);
                }
                else
                {
                    return slDecimalText;
                }
            }
            return "";
        }

        /// <summary>
        /// Spells values from 1 up to 999,999,999; 0 and anything larger give an empty string. Each
        /// range branch splits off its leading group, spells it, and recurses on the remainder.
        /// </summary>
        public static string NumExtenso(long num)
        {
            // Simple processing
            if (num < 20)
            {
                return Num2Texto(num);
            }
            // more complex stuff
            else
            {
                // DEZENAS
                String slText;

                // handles numbers below 100

                if (num < 100)
                {
                    slText = Dez2Texto(num / 10);
                    num -= (num / 10) * 10;

                    if (num > 0)
                    {
                        return slText + " e " + Num2Texto(num);
                    }
                    else
                    {
                        return slText;
                    }
                }
                else if (num < 1000)
                {
                    if (num == 100)
                        return "cem";
                    // Exactly 100 is "cem". Other hundreds use the word from Cem2Texto, so 150
                    // gives "cento e cinquenta".
                    slText = Cem2Texto(num / 100);
                    num -= (num / 100) * 100;
                    if (num > 0)
                    {
                        return slText + " e " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                else if (num < 20000)
                {
                    // Below 20,000 the thousands count is 1 to 19; Mil2Texto spells it and the
                    // rest follows after " e ". For example, 15,300 gives "quinze mil e
                    // trezentos".
                    slText = Mil2Texto(num / 1000);
                    num -= (num / 1000) * 1000;
                    if (num > 0)
                    {
                        return slText + " e " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                else if (num < 100000)
                {
                    // From 20,000 up, the thousands count is spelled recursively and the remainder
                    // follows a comma instead: 25,300 gives "vinte e cinco mil, trezentos".
                    slText = NumExtenso(num / 1000) + " mil";
                    num -= (num / 1000) * 1000;
                    if (num > 0)
                    {
                        return slText + ", " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                else if (num < 1000000)
                {
                    if (num == 100000)
                        return "cem mil";

                    slText = NumExtenso(num / 1000) + " mil";

                    num -= (num / 1000) * 1000;
                    if (num > 0)
                    {
                        return slText + ", " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                else if (num < 100000000)
                {
                    // A millions count of exactly one gives the singular "um milhão". For example,
                    // 2,500,000 gives "dois milhões, quinhentos mil".
                    if (num / 1000000 == 1)
                    {
                        slText = "um milhão";
                    }
                    else
                    {
                        slText = NumExtenso(num / 1000000) + " milhões";
                    }

                    num -= (num / 1000000) * 1000000;
                    if (num > 0)
                    {
                        return slText + ", " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                else if (num < 1000000000)
                {
                    // From 100 million up, the millions count is at least 100, so the plural is
                    // always used.
                    slText = NumExtenso(num / 1000000) + " milhões";

                    num -= (num / 1000000) * 1000000;
                    if (num > 0)
                    {
                        return slText + ", " + NumExtenso(num);
                    }
                    else
                        return slText;
                }
                // Reached for values of 1,000,000,000 and above, which give an empty string.
                return String.Empty;
            }
        }


        /// <summary>
        /// Gives words for 1 to 19 only; any other value, including 0 and negatives, gives an empty
        /// string.
        /// </summary>
        static private string Num2Texto(long num)
        {

            switch (num)
            {
                case 1: return "um";
                case 2: return "dois";
                case 3: return "três";
                case 4: return "quatro";
                case 5: return "cinco";
                case 6: return "seis";
                case 7: return "sete";
                case 8: return "oito";
                case 9: return "nove";
                case 10: return "dez";
                case 11: return "onze";
                case 12: return "doze";
                case 13: return "treze";
                case 14: return "catorze";
                case 15: return "quinze";
                case 16: return "dezasseis";
                case 17: return "dezassete";
                case 18: return "dezoito";
                case 19: return "dezanove";
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Turns a tens digit from 1 to 9 into its word; callers pass num / 10.
        /// </summary>
        static protected string Dez2Texto(long num)
        {


            switch (num)
            {
                case 1: return "dez";

                case 2: return "vinte";

                case 3: return "trinta";

                case 4: return "quarenta";
                case 5: return "cinquenta";
                case 6: return "sessenta";
                case 7: return "setenta";
                case 8: return "oitenta";
                case 9: return "noventa";
                default: return String.Empty;
            }
        }


        /// <summary>
        /// Turns a hundreds digit into its word. For 4 and 6 to 9 the word is the unit word plus
        /// "centos", so 4 gives "quatrocentos"; 1, 2, 3 and 5 have their own forms.
        /// </summary>
        static protected string Cem2Texto(long num)
        {
            switch (num)
            {
                case 1: return "cento";
                case 2: return "duzentos";
                case 3: return "trezentos";
                case 5: return "quinhentos";
                case 4:
                case 6:
                case 7:
                case 8:
                case 9: return Num2Texto(num) + "centos";
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Spells a count of thousands. Num2Texto supplies the number word, so only counts up to 19
        /// produce one.
        /// </summary>
        static protected string Mil2Texto(long num)
        {
            if (num == 1) return "mil";
            return Num2Texto(num) + " mil";
        }
        /// <summary>
        /// Follows the same pattern for millions, with the singular "um milhão" for 1.
        /// </summary>
        static protected string Milhao2Texto(long num)
        {
            if (num == 1) return "um milhão";
            return Num2Texto(num) + " milhões";

        }
        /// <summary>
        /// Turns a month number from 1 to 12 into its capitalised Portuguese name; any other value
        /// gives an empty string.
        /// </summary>
        static public string Mes2Texto(long num)
        {
            switch (num)
            {
                case 1: return "Janeiro";
                case 2: return "Fevereiro";
                case 3: return "Março";
                case 4: return "Abril";
                case 5: return "Maio";
                case 6: return "Junho";
                case 7: return "Julho";
                case 8: return "Agosto";
                case 9: return "Setembro";
                case 10: return "Outubro";
                case 11: return "Novembro";
                case 12: return "Dezembro";
                default: return String.Empty;
            }
        }
    }

}
