/*
 * Turns values, DataRows and search conditions into SQL text for the engine chosen at
 * construction. The provider type picks the column-name quoting, date and boolean literal syntax,
 * and bit-test expression. GetInsertStatement, GetUpdateStatement and GetDeleteStatement walk the
 * table's columns and primary key and render each cell through GetCellValue. GetCellValue
 * dispatches on column type to FixStr, FixVal, FixDate or FixBool. GetOperator and GetValue build
 * the operator and literal halves of search conditions, and GetBitCompare builds a single-bit
 * test.
 */
using System;
using System.Data;
using System.Text;
using Nordator.Utilities.Configuration;
using System.Collections;
using System.Globalization;


namespace Nordator.Utilities
{
    /// <summary>
    /// Funciones para constuir sentencias SQL estándar y específicas de cada servidor de datos
    /// </summary>
    public class CommandBuilder
    {
        /// <summary>
        /// These are written around every column name in the INSERT, UPDATE and DELETE text; table
        /// names are written bare. They are readonly, so the quoting is fixed once the instance is
        /// built.
        /// </summary>
        public readonly char COMMAND_BUILDER_COLUMN_NAME_PREFIX;
        public readonly char COMMAND_BUILDER_COLUMN_NAME_SUFIX;

        public CommandBuilder() : this(eComponentDataProvider.OleDb) { }

        eComponentDataProvider providerType = eComponentDataProvider.OleDb;
        public CommandBuilder(eComponentDataProvider _providerType)
        {
            providerType = _providerType;
            // SqlServerCe gives "Name", OdbcFireBird gives the name padded with spaces and
            // otherwise unquoted, and every other provider gives [Name].
            if (providerType == eComponentDataProvider.SqlServerCe)
            {
                COMMAND_BUILDER_COLUMN_NAME_PREFIX = '"';
                COMMAND_BUILDER_COLUMN_NAME_SUFIX = '"';
            }
            else if (providerType == eComponentDataProvider.OdbcFireBird)
            {
                COMMAND_BUILDER_COLUMN_NAME_PREFIX = ' ';
                COMMAND_BUILDER_COLUMN_NAME_SUFIX = ' ';
            }
            else
            {
                COMMAND_BUILDER_COLUMN_NAME_PREFIX = '[';
                COMMAND_BUILDER_COLUMN_NAME_SUFIX = ']';
            }
        }

        public string GetOperator(eSearchByOperator op, object val)
        {
            // A null or DBNull value compares with IS for Equal, Like and EqualOrNULL, and with IS
            // NOT for every other operator, Greater and In included. GetValue renders such a value
            // as NULL.
            if (val is DBNull || val == null)
                return (op == eSearchByOperator.Equal ||
                        op == eSearchByOperator.Like ||
                        op == eSearchByOperator.EqualOrNULL) ? " IS " : " IS NOT ";

            switch (op)
            {
                case eSearchByOperator.Equal:               return " = ";
                case eSearchByOperator.EqualOrNULL:         return " = ";
                case eSearchByOperator.Different:           return " <> ";
                case eSearchByOperator.DifferentOrNULL:     return " <> ";
                case eSearchByOperator.Greater:             return " > ";
                case eSearchByOperator.GreaterEqual:        return " >= ";
                case eSearchByOperator.Lower:               return " < ";
                case eSearchByOperator.LowerEqual:          return " <= ";
                case eSearchByOperator.Like:
                    // "Sm*" becomes "Sm%" and selects LIKE, while "Smith" has no wildcard and
                    // selects =. The rewritten val stays local, so the literal's own * to % change
                    // comes from GetValue with _replaceWildcards.
                    val = val.ToString().Replace("*", "%");
                    return val.ToString().IndexOf("%") >= 0 ? " LIKE " : " = ";
                case eSearchByOperator.NotLike:             val = val.ToString().Replace("*", "%"); return " NOT LIKE ";
                case eSearchByOperator.TextLike:            val = val.ToString().Replace("*", "%"); return " LIKE ";
                case eSearchByOperator.In:                  return " IN ";
                case eSearchByOperator.NotIn:               return " NOT IN ";
                // And, NotAnd and any other unlisted operator end up here; bit tests go through
                // GetBitCompare instead.
                default:                                    throw new ApplicationException("Unsupported Search Operator");
            }
        }

        public string GetBitCompare(string _field, eSearchByOperator _op, object _val)
        {
            if (_op != eSearchByOperator.And && _op != eSearchByOperator.NotAnd)
                throw new ApplicationException("Function 'GetBitCompare' called with invalid operation type");

            // A null or unparsable value throws inside the try, leaving -1, which takes the
            // non-zero branch below.
            long _valLong = -1;

            try
            {
                _valLong = long.Parse(_val.ToString());
            }
            catch {}

            string bitComp = "(";
            string bitOper;

            // A zero mask compares the whole field with 0: And gives "(Flags =  0)" and NotAnd
            // gives "(Flags <>  0)". GetOperator gets the literal 0 here, so it never returns IS.
            if (_valLong == 0)
            {
                bitOper = GetOperator(_op == eSearchByOperator.And ? eSearchByOperator.Equal : eSearchByOperator.Different, 0);
                bitComp += _field;
            }
            else
            {
                // For a non-zero mask, And means the bit is set (<> 0) and NotAnd means it is
                // clear (= 0). With mask 4 and the default syntax, And gives "((Flags & 4) <>
                // 0)". OleDb divides and takes MOD 2: field 12 gives 12 \ 4 = 3 and 3 MOD 2 = 1,
                // which matches 12 & 4 = 4 being non-zero for a power-of-two mask.
                bitOper = GetOperator(_op == eSearchByOperator.And ? eSearchByOperator.Different : eSearchByOperator.Equal, 0);
                if (providerType == eComponentDataProvider.OleDb) // La división usada para Jet 4.0 y access tiene el problema de que no obtiene el número entero truncado
                    bitComp += "((" + _field + " \\ " +  _valLong.ToString() + ") MOD 2)";
                else if (providerType == eComponentDataProvider.ADO_NET)
                    bitComp += "(CONVERT((" + _field + " - " + _field + " % " + _valLong.ToString() + ") / " + _valLong.ToString()  + ",'System.Int32') % 2)";
                else
                    bitComp += "(" + _field + " & " +  _valLong.ToString() + ")";
            }
            bitComp += bitOper;
            bitComp += " 0)";

            return bitComp;
        }

        public string GetValue(eSearchFieldType _type, object _val, bool _replaceWildcards = false, bool _isArray = false)
        {
            // In array mode each item is rendered on its own and joined with commas: numeric 1, 2,
            // 3 give "(1,2,3)" and an empty collection gives "()". The value must be enumerable,
            // and a string counts as one, one character per item.
            if (_isArray)
            {
                StringBuilder _sb = new StringBuilder();
                if (!(_val is IEnumerable))
                    throw new ArgumentException("For In and NotIn operators, the Search Value must be an IEnumerable type");

                foreach (object _item in (IEnumerable)_val)
                {
                    if (_sb.Length > 0)
                        _sb.Append(',');
                    _sb.Append(GetValue(_type, _item, _replaceWildcards));
                }
                return "(" + _sb + ")";
            }
            else
            {
                // DBNull becomes NULL. Date and Boolean use "as" casts, so a value of any other
                // type also renders as NULL.
                if (_val is DBNull)
                    _val = null;

                switch (_type)
                {
                    case eSearchFieldType.String:   return FixStr(_val, _replaceWildcards);
                    case eSearchFieldType.Numeric:  return FixVal(_val);
                    case eSearchFieldType.Date:     return FixDate(_val as DateTime?);
                    case eSearchFieldType.Boolean:  return FixBool(_val as bool?);
                    default: throw new ApplicationException("Unsupported search value");
                }
            }
        }

        public string GetInsertStatement(DataRow row)
        {
            return GetInsertStatement(row, row.Table);
        }

        /// <summary>
        /// Obtiene la sentencia INSERT necesaria para añadir una fila en una base de datos SQL Server a partir del esquema de una DataTable
        /// </summary>
        /// <param name="row">Fila para la sentencia insert</param>
        /// <param name="schema">Esquema de la tabla para la sentencia INSERT</param>
        /// <returns>Sentencia INSERT en sintaxis SQL-SERVER</returns>
        public string GetInsertStatement(DataRow row, DataTable schema)
        {
            StringBuilder strInsertBuilder = new StringBuilder();
            strInsertBuilder.Append("INSERT INTO ");
            strInsertBuilder.Append(schema.TableName);
            strInsertBuilder.Append(" (");
            
            bool hayColumna = false;
            DataColumn columnaIdentity = null;
            for (int i = 0; i < schema.Columns.Count; i++)
            {
                if (!schema.Columns[i].AutoIncrement)
                {
                    if (hayColumna)
                        strInsertBuilder.Append(", ");
                    hayColumna = true;
                    strInsertBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_PREFIX);
                    strInsertBuilder.Append(schema.Columns[i].ColumnName);
                    strInsertBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_SUFIX);
                }
                else
                    columnaIdentity = schema.Columns[i];
            }

            strInsertBuilder.Append(")");
            // Only SQL Server knows the OUTPUT clause that returns the new identity value.
            if (columnaIdentity != null && providerType == eComponentDataProvider.SqlServer)
            {
                strInsertBuilder.Append(" OUTPUT INSERTED.");
                strInsertBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_PREFIX + columnaIdentity.ColumnName + COMMAND_BUILDER_COLUMN_NAME_SUFIX);
            }
            strInsertBuilder.Append(" VALUES (");
            hayColumna = false;
            for (int i = 0; i < schema.Columns.Count; i++)
            {
                if (!schema.Columns[i].AutoIncrement)
                {
                    if (hayColumna)
                        strInsertBuilder.Append(", ");
                    hayColumna = true;
                    strInsertBuilder.Append(GetCellValue(row, schema.Columns[i]));
                }
            }
            strInsertBuilder.Append(")");
            return strInsertBuilder.ToString();
        }

        public string GetUpdateStatement(DataRow row)
        {
            return GetUpdateStatement(row, row.Table);
        }

        /// <summary>
        /// Non-key columns, AutoIncrement ones included, go into SET, and key columns form the
        /// WHERE clause joined with AND, giving "UPDATE T SET [Name] = 'Ann' WHERE [Id] = 5". With
        /// an empty PrimaryKey there is no WHERE clause, so the statement applies to every row. If
        /// every column is a key, SET is left empty.
        /// </summary>
        public string GetUpdateStatement(DataRow row, DataTable schema)
        {
            StringBuilder strUpdateBuilder = new StringBuilder();
            
            strUpdateBuilder.Append("UPDATE ");
            strUpdateBuilder.Append(schema.TableName);
            strUpdateBuilder.Append(" SET ");
            
            bool hayCambios = false;
            for (int i = 0; i < schema.Columns.Count; i++)
            {
                if (Array.IndexOf(schema.PrimaryKey, schema.Columns[i]) < 0)
                {
                    if (hayCambios)
                        strUpdateBuilder.Append(", ");
                    hayCambios = true;
                    strUpdateBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_PREFIX);
                    strUpdateBuilder.Append(schema.Columns[i].ColumnName);
                    strUpdateBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_SUFIX + " = ");
                    strUpdateBuilder.Append(GetCellValue(row, schema.Columns[i]));
                }
            }
            int cond = 0;
            foreach (DataColumn col in schema.PrimaryKey)
            {
                strUpdateBuilder.Append(cond > 0 ? " AND " : " WHERE ");
                strUpdateBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_PREFIX);
                strUpdateBuilder.Append(col.ColumnName);
                strUpdateBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_SUFIX + " = ");
                strUpdateBuilder.Append(GetCellValue(row, col));
                cond++;
            }
            return strUpdateBuilder.ToString();
        }


        public string GetDeleteStatement(DataRow row)
        {
            return GetDeleteStatement(row, row.Table);
        }
        /// <summary>
        /// Only primary-key columns form the condition. An empty PrimaryKey produces a bare "DELETE
        /// FROM T" that matches every row.
        /// </summary>
        public string GetDeleteStatement(DataRow row, DataTable schema)
        {

            StringBuilder strDeleteBuilder = new StringBuilder();

            strDeleteBuilder.Append("DELETE FROM ");
            strDeleteBuilder.Append(schema.TableName);
            int cond = 0;
            foreach (DataColumn col in schema.PrimaryKey)
            {
                strDeleteBuilder.Append(cond > 0 ? " AND " : " WHERE ");
                strDeleteBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_PREFIX);
                strDeleteBuilder.Append(col.ColumnName);
                strDeleteBuilder.Append(COMMAND_BUILDER_COLUMN_NAME_SUFIX + " = ");
                strDeleteBuilder.Append(GetCellValue(row, col));
                cond++;
            }
            return strDeleteBuilder.ToString();
        }


        private string GetCellValue(DataRow row, DataColumn col)
        {
            object _val = (row.IsNull(col.ColumnName)) ? null : row[col.ColumnName];

            if (col.DataType == typeof(string) || col.DataType == typeof(char))
                return FixStr(_val);
            else if (col.DataType == typeof(byte) ||
                col.DataType == typeof(sbyte) ||
                col.DataType == typeof(decimal) ||
                col.DataType == typeof(double) ||
                col.DataType == typeof(float) ||
                col.DataType == typeof(int) ||
                col.DataType == typeof(uint) ||
                col.DataType == typeof(long) ||
                col.DataType == typeof(ulong) ||
                col.DataType == typeof(short) ||
                col.DataType == typeof(ushort))
                    return FixVal(_val);
            else if (col.DataType == typeof(DateTime))
                return FixDate((DateTime?)_val);
            else if (col.DataType == typeof(Boolean))
                return FixBool((bool?) _val);
            else if (col.DataType == typeof(Byte[]))
                return "@" + col.ColumnName;
            else if (col.DataType == typeof(Guid))
                return _val == null ? "NULL": "'" + _val +"'";
            else
                throw new Exception("Unsupported Data Type: " + col.DataType.ToString());
        }

        public static string FixVal(object val)
        {
            // Null, and any double or float that NorleRen.IsFinite rejects, become NULL.
            if (val == null || (val is double && !NorleRen.IsFinite((double)val)) || (val is float && !NorleRen.IsFinite((float)val)))
                return "NULL";

            // The value is formatted in the current culture, then commas and the culture's decimal
            // separators become dots. In a culture with a comma decimal separator, 1234.5 prints
            // as "1234,5" and is turned back into "1234.5".
            return val.ToString().
                Replace(",",".").
                Replace(CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator,".").
                Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, ".").
                Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,".");
        }

        public static string FixStr(object s, bool _replaceWildcards = false)
        {
            if (s == null)
                return "NULL";

            string _s = s.ToString();

            if (_replaceWildcards)
                _s = _s.Replace("*", "%");

            // Single quotes are doubled after the wildcard swap, so O'Brien becomes 'O''Brien'.
            _s = _s.Replace("'", "''");

            return "'" + _s + "'";
        }

        public string FixDate(DateTime? d)
        {
            return FixDate(d, providerType);
        }

        public static string FixDate(DateTime? dt, eComponentDataProvider providerType)
        {
            if (!dt.HasValue)
                return "NULL";

            // InvariantCulture keeps the "/" and ":" in the patterns literal instead of using the
            // current culture's separators. OdbcFireBird writes the date only and drops the time,
            // and providers not listed get the #...# form.
            if (providerType == eComponentDataProvider.SqlServer || providerType == eComponentDataProvider.SqlServerCe)
            {
                return  "'" + dt.Value.ToString("yyyy/MM/dd HH:mm:ss",CultureInfo.InvariantCulture) + "'";
            }
            else if (providerType == eComponentDataProvider.OdbcDataDirect)
            {
                return "{" + dt.Value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "}";
            }
            else if (providerType == eComponentDataProvider.OdbcFireBird)
            {
                return "'" + dt.Value.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture) + "'";
            }
            else if (providerType == eComponentDataProvider.OleDbOracle)
            {
                return "to_Date('" + dt.Value.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "','DD-MM-YYYY HH24:MI:SS')";
            }
            else
            {
                return "#" + dt.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            }
        }

        public string FixBool(bool? b)
        {
            return FixBool(b, providerType);
        }

        public static string FixBool(bool? b, eComponentDataProvider providerType)
        {
            if (!b.HasValue)
                return "NULL";

            // SqlServer, SqlServerCe and OdbcFireBird use 1/0, OdbcDataDirect uses -1/0, and every
            // other provider uses true/false.
            if (providerType == eComponentDataProvider.SqlServer || providerType == eComponentDataProvider.SqlServerCe || providerType == eComponentDataProvider.OdbcFireBird)
                return b.Value ? "1" : "0";
            else if (providerType == eComponentDataProvider.OdbcDataDirect)
                return b.Value ? "-1" : "0";
            else
                return b.Value ? "true" : "false";
        }

        public bool NoBitOp
        {
            get
            {
                // True for exactly the two providers for which GetBitCompare builds its test with
                // division and modulo instead of &.
                return providerType == eComponentDataProvider.OleDb || providerType == eComponentDataProvider.ADO_NET;
            }
        }

        public static bool COMMAND_BUILDER_MINDATE_IS_NULL = true;
    }
}
