/*
 * Serializes a DataTable to delimited text. The string-returning method and the char-separator
 * overload both pass their work to the string-separator WriteToStream. That method writes an
 * optional header row of column captions, then one line per row, and sends each field through
 * WriteItem for quoting. Fields are joined by the separator, and every line ends with a bare '\n'.
 */
using System;
using System.Data;
using System.IO;

namespace Nordator.Utilities
{
    /// <summary>
    /// Utilitário para escrita de "DataTable"s para ficheiros .CSV
    /// </summary>
    public class DataTableToCSV
    {
        /// <summary>
        /// Converter "<see cref="DataTable"/>" para "<see cref="string"/>" em formato CSV
        /// </summary>
        /// <param name="table">Fonte dos dados em formato <see cref="DataTable"/></param>
        /// <param name="header">Incluir linha de títulos (Cabeçalho)?</param>
        /// <param name="quoteall">Aspas em todos os valores (<see cref="DataRow"/>)?</param>
        /// <param name="separator">Caractere usado como separador de campos</param>
        /// <returns>"<see cref="string"/>" no formato CSV</returns>
        public  static string WriteToString(DataTable table, bool header = true, bool quoteall = false, char separator = ';')
        {
            // The writer is read through ToString before the using block disposes it, so the whole
            // CSV is built in memory.
            using ( StringWriter writer = new StringWriter() )
            {
                // This resolves to the char-separator overload, which converts the separator to a
                // string and writes into the StringWriter.
                WriteToStream( writer, table, header, quoteall, separator );
                return writer.ToString();
            }
        }

        /// <summary>
        /// Escrever dados no "<see cref="TextWriter"/>"
        /// </summary>
        /// <param name="stream">Destino dos dados (<see cref="TextWriter"/>)</param>
        /// <param name="table">Fonte dos dados em formato <see cref="DataTable"/></param>
        /// <param name="header">Incluir linha de títulos (Cabeçalho)?</param>
        /// <param name="quoteall">Aspas em todos os valores (<see cref="DataRow"/>)?</param>
        /// <param name="separator">Caractere usado como separador de campos</param>
        public static void WriteToStream(TextWriter stream, DataTable table, bool header, bool quoteall, string separator)
        {
            // Header captions go through the same quoting as data, so a caption containing a quote
            // or the separator is quoted too. A table with no columns writes nothing at all, not even
            // line breaks.
            if ( header )
            {
                // Título
                for ( int i = 0; i < table.Columns.Count; ++i )
                {
                    WriteItem( stream, table.Columns[i].Caption, quoteall, separator );
                    // Every column except the last is followed by the separator, and the last by
                    // '\n'; for example, three columns give a;b;c\n.
                    if ( i < table.Columns.Count - 1 )
                    {
                        stream.Write( separator );
                    }
                    else
                    {
                        stream.Write( '\n' );
                    }
                }
            }

            // Dados
            foreach ( DataRow row in table.Rows )
            {
                for ( int i = 0; i < table.Columns.Count; i++ )
                {
                    // Fields are read by column index, which keeps them in the same order as the
                    // header captions.
                    WriteItem( stream, row[i], quoteall, separator );
                    if ( i < table.Columns.Count - 1 )
                    {
                        stream.Write( separator );
                    }
                    else
                    {
                        stream.Write( '\n' );
                    }
                }
            }
        }

        /// <inheritdoc cref="WriteToStream(TextWriter, DataTable, bool, bool, string)"/>
        public static void WriteToStream(TextWriter stream, DataTable table, bool header = true, bool quoteall = false, char separator = ';')
        {
            WriteToStream( stream, table, header, quoteall, separator.ToString() );
        }

        /// <summary>
        /// Escrever um item no "<see cref="TextWriter"/>". Verifica as necessidades de aspas e troca de carateristicas
        /// </summary>
        /// <param name="stream">Destino do dado (<see cref="TextWriter"/>)</param>
        /// <param name="item">Dado</param>
        /// <param name="quoteall">Aspas em todos os valores (<see cref="DataRow"/>)?</param>
        private  static void WriteItem(TextWriter stream, object item, bool quoteall, string separator)
        {
            // A null item writes nothing, which leaves an empty field between the separators.
            if ( item == null )
                return;

            string str = item.ToString();
            // Quoting applies when it is requested, or when the text holds a double quote, the
            // separator, a carriage return or a newline. Inner quotes are doubled, so He said "hi"
            // becomes "He said ""hi""".
            if ( quoteall || str.IndexOfAny( ( "\"\n\r" + separator ).ToCharArray() ) > -1 )
                stream.Write( '"' + str.Replace( "\"", "\"\"" ) + '"' );
            else
                stream.Write( str );
        }
    }
}
