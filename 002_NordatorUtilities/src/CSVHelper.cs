/*
 * Writes a DataTable as tab-separated UTF-16 text: a header line of column captions, then one line
 * per row. Fields are separated by a tab and lines end with CRLF. Tabs inside values become four
 * spaces so they can't split a field. String cells are also wrapped in double quotes, with inner
 * quotes doubled and carriage returns removed. Concatenate is a separate general-purpose join.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Nordator.Utilities
{
    public class CSVHelper
    {
        #region CSV Format

        // CSV Separator
        private const string CSVSeparator = "\t";

        // CSV Separator replacement
        private const string CSVSepReplaced = "    ";
        
        /// CSV NULL value representation
        private const string CSVNull = "(null)";

        #endregion

        /// <summary>
        /// Concatenación de los elementos de una colección de objetos en un string separados por el caractér indicado
        /// </summary>
        /// <param name="col">Colleción de objetos a concatenar</param>
        /// <param name="sep">Separador que aparecerá entre los objetos concatenados</param>
        /// <returns>Cadena de texto con todos los elementos de <c>col</c> separados por <c>sep</c></returns>
        public static string Concatenate(IEnumerable col, string sep)
        {
            // A null collection gives an empty string and null items give empty entries, so 1,
            // null, "a" joined with "," give "1,,a".
            if (col == null)
                return "";

            List<string> _strList = new List<string>();

            foreach (object _item in col)
            {
                if (_item == null)
                    _strList.Add("");
                else
                    _strList.Add(_item.ToString());
            }
            return string.Join(sep, _strList.ToArray());

        }

        /// <summary>
        /// Cambia el carácter de separación CSV por un carácter de separación diferente para poder escribir el fichero CSV.
        /// </summary>
        /// <param name="input">Texto que aparecerá en un campo CSV</param>
        /// <returns>El texto con el carácter de separación cambiado</returns>
        private static string FixCSV(string input)
        {
            // Captions are written without quotes; a null caption becomes the "(null)" marker.
            if (input == null)
                return CSVNull; // Si no aparece nada ponemos palabra reservada para null
            return input.Replace(CSVSeparator, CSVSepReplaced);
        }

        /// <summary>
        /// Cambia el carácter de separación CSV por un carácter de separación diferente para poder escribir el fichero CSV.
        /// Elimina el carácter de retorno de carro y duplica las comillas dobles.
        /// </summary>
        /// <param name="dt">DataTable a grabar</param>
        /// <param name="row">Fila de <c>dt</c> a escribir</param>
        /// <param name="col">Columna de <c>dt</c> a escribir</param>
        /// <returns>El texto con el carácter de separación cambiado y el carácter de retorno de carro eliminado</returns>
        private static string FixCSV(DataTable dt, int row, int col)
        {
            // DBNull cells give an empty string from ToString and are written as an empty,
            // unquoted field.
            string input = dt.Rows[row][col].ToString();

            if (input == null)
                return CSVNull; // Si no aparece nada ponemos palabra reservada para null
            // A string cell holding say "hi", a tab, now and CRLF is written as "say ""hi""
            // now" followed by a bare LF inside the quotes. Numbers and dates use their
            // current-culture ToString and are not quoted.
            input = input.Replace(CSVSeparator, CSVSepReplaced).Replace("\r", "").Replace("\"", "\"\"");
            if (dt.Rows[row][col].GetType() == typeof(string))
                input = "\"" + input + "\"";

            return input;
        }

        /// <summary>
        /// Guarda los datos de un <c>DataTable</c> en un fichero CSV
        /// </summary>
        /// <param name="filename">Ruta completa y nombre del fichero a grabar</param>
        /// <param name="dtSource">DataTable con los datos</param>
        public static void ExportCSV(string filename, DataTable dtSource)
        {
            if (dtSource != null)
            {
                // A null table writes nothing and creates no file. Otherwise any existing file is
                // overwritten, and Encoding.Unicode starts it with a UTF-16 byte order mark.
                using (StreamWriter wStream = new StreamWriter(filename, false, Encoding.Unicode))
                {
                    // Primero escribimos los nombres de las columnas
                    for (int j = 0; j < dtSource.Columns.Count; ++j)
                        wStream.Write(FixCSV(dtSource.Columns[j].Caption) +
                            ((j < dtSource.Columns.Count - 1) ? CSVSeparator : "\r\n"));
                    // Ahora los datos
                    for (int i = 0; i < dtSource.Rows.Count; ++i)
                        for (int j = 0; j < dtSource.Columns.Count; ++j)
                            wStream.Write(FixCSV(dtSource, i, j) +
                                ((j < dtSource.Columns.Count - 1) ? CSVSeparator : "\r\n"));
                }
            }
        }
    }
}
