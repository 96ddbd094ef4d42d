/*
 * Shortens and capitalises personal names. GetNomeApelidos keeps a chosen number of leading and
 * trailing words from a space-separated name, and NormalizeName title-cases only the words that
 * are long enough. Casing follows CurrentCulture, applied through Sentence.FormatCapital1stLetters
 * or TextInfo.ToTitleCase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordator.Utilities
{
    public static class NameUtil
    {
        public static string GetNomeApelidos(string nomes, string apelidos, int numApelidos, int numFirstNames = 1, int minLetrasNome = 0)
        {
            // Joins the two parts with a space, so both counts apply to the combined word list.
            return GetNomeApelidos(nomes + " " + apelidos, numApelidos, numFirstNames, minLetrasNome);
        }

        public static string GetNomeApelidos(string nome, int numApelidos, int numFirstNames = 1, int minLetrasNome = 0)
        {
            // When both counts are negative, every word is kept and only the capitalisation
            // changes.
            if(numFirstNames < 0 && numApelidos < 0)
                return Sentence.FormatCapital1stLetters(nome);

            var sl = new List<string>();
            var fnames = nome.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < fnames.Length; i++)
            {
                // Words shorter than minLetrasNome are kept but do not use up the first-name
                // count.
                if (numFirstNames <= 0)
                    break;
                sl.Add(fnames[i]);
                if (fnames[i].Length >= minLetrasNome)
                    numFirstNames--;
            }
            var startIdx = sl.Count;
            // Walks back from the end and inserts each word at startIdx so the original order is
            // kept; it never revisits words already taken as first names. It stops only at a
            // long-enough word once the count is used up, so trailing short words survive. For
            // example, "joão silva jr" with one surname and minLetrasNome 3 keeps "jr" uncounted,
            // then "silva", giving "João Silva Jr".
            for (var i = fnames.Length - 1; i >= startIdx; i--)
            {
                if (numApelidos <= 0 && fnames[i].Length >= minLetrasNome)
                    break;
                sl.Insert(startIdx, fnames[i]);
                if (fnames[i].Length >= minLetrasNome)
                    numApelidos--;
            }

            return Sentence.FormatCapital1stLetters(string.Join(" ", sl.ToArray()));
        }

        public static string NormalizeName(string nome, int minLengthToCapitalizeFirstLetter = 3)
        {
            // Null or empty input is returned unchanged.
            if(string.IsNullOrEmpty(nome))
                return nome;
            // Short words such as particles keep their case as typed. TextInfo.ToTitleCase leaves
            // all-uppercase words unchanged, so "SILVA" also stays as typed.
            string[] wds =
                nome.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n =>
                    n.Length < minLengthToCapitalizeFirstLetter
                    ? n
                    : System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(n)
                ).ToArray();
            return string.Join(" ", wds);
        }
    }
}
