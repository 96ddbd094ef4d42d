/*
 * Converts decimal values between units of one kind using factors read once, in the constructor,
 * from the embedded UnitConverterData.xml. Each XML type node becomes an eUnitType key holding a
 * list of ConvertData units. Every conversion multiplies by the source unit's factor, divides by
 * the target's, then rounds to Decimals places. Units can be picked by abbreviation or by list
 * index, and both routes end in the list-based ConvertValue. ConvertSpecialCharacters maps between
 * the bracketed placeholders stored in abbreviations and readable symbols, and ConvertData uses it
 * for its readable abbreviation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Nordator.Utilities
{
    /// <summary>
    /// One unit within a type. Code, description and abbreviation come from the NAME, DESCRIPTION
    /// and ABBREVIATION attributes. Valor is the conversion factor relative to the other units of
    /// the same type. Index is not set by the loading code.
    /// </summary>
    public class ConvertData
    {
        #region Variables
        private string _code;
        private string _descr;
        private string _abrev;
        private decimal _valor;
        private int _index;
        #endregion

        #region Ctors

        public ConvertData()
        { }


        public ConvertData(string code, string descr, string abrev, decimal valor)
        {
            _code = code;
            _descr = descr;
            _abrev = abrev;
            _valor = valor;
        }

        #endregion

        #region Public Properties

        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        public string Descricao
        {
            get
            {
                return this._descr;
            }
            set
            {
                this._descr = value;
            }
        }

        public string Abreviatura
        {
            get
            {
                return this._abrev;
            }
            set
            {
                this._abrev = value;
            }
        }

        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                this._valor = value;
            }
        }


        public int Index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        /// <summary>
        /// The getter turns stored placeholders into symbols, so "[mcr]m^2" reads as "μm²". The
        /// setter stores the placeholder form, so setting "μm" keeps "[mcr]m" in Abreviatura. Null
        /// or empty becomes an empty string.
        /// </summary>
        public string AbreviaturaLegivel
        {
            get { return UnitConverter.ConvertSpecialCharacters(Abreviatura, true); }
            set { Abreviatura = UnitConverter.ConvertSpecialCharacters(value, false); }
        }
        #endregion
    }



    #region class UnitConverter

    /// <summary>
    /// Permite a conversão entre um grande número de unidades pertencentes a diferentes grupos.
    /// O numero de decimais pode ser escolhido, e a precisão maxima é 28. A aplicação por defeito usa 10 decimais.
    /// </summary>
    /// <access>PUBLIC</access>
    public class UnitConverter
    {
         
        private const string ConfigurationFile = "UnitConverterData.xml";

        /// <summary>
        /// Units per type in XML order. The list positions are the indices taken by the index-based
        /// ConvertValue.
        /// </summary>
        private Dictionary<eUnitType, List<ConvertData>> dicConvertData;
        /// <summary>
        /// Holds exactly the same keys as dicConvertData, since both are filled together.
        /// </summary>
        private Dictionary<eUnitType, string> dicConvertTypes;

        /// <summary>
        /// Passed to Math.Round, which accepts 0 to 28. Decimals does not check the value, so an
        /// out-of-range setting throws ArgumentOutOfRangeException only when a conversion runs.
        /// </summary>
        private int iDecimals = 10;		//Número de casas decimais do resultado default = 10

        /// <summary>
        /// Inicializa e carrega os valores das diferentes unidades de conversão
        /// e os seus respectivos nomes a partir de um ficheiro de configuração XML
        /// </summary>
        public UnitConverter()
        {
            try
            {
                // The stream is obtained through ResourceHelper for UnitConverterData.xml. Any
                // failure while loading or parsing, including those already wrapped by
                // GetDataFromXMLNode, surfaces as one Exception whose inner exception holds the
                // cause.
                using (Stream stream = ResourceHelper.GetResourceFile(this.GetType(), ConfigurationFile, true))
                {
                    System.Xml.XmlDocument xdDoc = new System.Xml.XmlDocument();
                    xdDoc.Load(stream);
                    this.GetDataFromXMLNode(xdDoc.DocumentElement);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error loading xml configuration file ("+ConfigurationFile+")", e);
            }
        }

        #region Public Properties

        /// <summary>
        /// Número de casas decimais do resultado.
        /// </summary>
        public int Decimals
        {
            get { return this.iDecimals; }
            set { this.iDecimals = value; }
        }
        #endregion

        /// <summary>
        /// Recebe a informação do ficheiro de configuração em XML
        /// </summary>
        /// <param name="axnDocNode">Nó principal do ficheiro XML</param>
        private void GetDataFromXMLNode(XmlNode axnDocNode)
        {
            try
            {
                // The capacities are only hints; each child of the root element is read as a type
                // node.
                this.dicConvertData = new Dictionary<eUnitType, List<ConvertData>>(axnDocNode.ChildNodes.Count);
                this.dicConvertTypes = new Dictionary<eUnitType, string>(axnDocNode.ChildNodes.Count);
                foreach (XmlNode node in axnDocNode.ChildNodes)
                {
                    string sXMLTypeName = node.Attributes["NAME"].Value;
                    string sXMLTypeDescription = node.Attributes["DESCRIPTION"].Value;
                    // NAME must match an eUnitType member exactly, case included. An unknown name
                    // throws and aborts the whole load.
                    eUnitType currType = (eUnitType)Enum.Parse(typeof(eUnitType), sXMLTypeName);
                    int iSubNodesCount = node.ChildNodes.Count;
                    List<ConvertData> lstConvertData = new List<ConvertData>(iSubNodesCount);
                    for (int i = 0; i < iSubNodesCount; i++)
                    {
                        XmlNode subNode = node.ChildNodes[i];
                        ConvertData currData = this.GetDataFromEachUnit(subNode, currType);
                        if (currData != null)
                        {
                            lstConvertData.Add(currData);
                        }
                    }
                    // A type with no units is left out of both dictionaries. ConvertValue's
                    // indexer then throws KeyNotFoundException for it, while GetConvertUnits
                    // returns an empty list. A repeated type name makes Add throw.
                    if (lstConvertData.Count > 0)
                    {
                        this.dicConvertTypes.Add(currType, sXMLTypeDescription);
                        this.dicConvertData.Add(currType, lstConvertData);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error getting data from XML node\nMake Sure the XML file has not been corrupted!", e);
            }
        }

        /// <summary>
        /// Método privado para obter os valores de cada uma das unidades a partir do nó XML
        /// </summary>
        /// <param name="axnDataNode"></param>
        /// <returns></returns>
        private ConvertData GetDataFromEachUnit(XmlNode axnDataNode, eUnitType unitType)
        {
            // Builds one ConvertData from a unit node's attributes. An absent attribute keeps its
            // default: an empty string, or a factor of 0.
            bool bSuccess = true;
            decimal dValor = 0.0M;
            string sCode = "";
            string sDescr = "";
            string sAbrev = "";
            string sAttName = "";
            string sAttValue = "";
            int iAttCount = axnDataNode.Attributes.Count;
            try
            {
                for (int i = 0; i < iAttCount; i++)
                {
                    // Names are compared trimmed and in upper case, so "ConversionFactor" and
                    // "conversionfactor" are both accepted.
                    sAttName = axnDataNode.Attributes[i].Name.Trim().ToUpper();
                    sAttValue = axnDataNode.Attributes[i].Value;
                    switch (sAttName)
                    {
                        case "CONVERSIONFACTOR":
                            // A comma is replaced by the current culture's decimal separator
                            // before Convert.ToDecimal parses with that culture. For example,
                            // "0,001" becomes "0.001" under a culture that uses a point.
                            sAttValue = sAttValue.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator); //Convert.ToDecimal converte consoante o seperador definido nas definições regionais.
                            // A factor written as a fraction is divided out: "1/3" gives 1 / 3,
                            // about 0.3333 to decimal precision. Only the first two parts are
                            // used.
                            string[] values = sAttValue.Split('/');
                            if (values.Length > 1) //Fração
                            {
                                dValor = Convert.ToDecimal(values[0]) / Convert.ToDecimal(values[1]);
                            }
                            else
                            {
                                dValor = Convert.ToDecimal(sAttValue);
                            }
                            break;
                        case "NAME":
                            sCode = sAttValue;
                            break;
                        case "DESCRIPTION":
                            sDescr = sAttValue;
                            break;
                        case "ABBREVIATION":
                            sAbrev = sAttValue;
                            break;
                        default:
                            // Any other attribute throws. The general catch below wraps it again,
                            // so the detailed message ends up in the inner exception.
                            bSuccess = false;
                            throw new Exception("Unrecognised XML Attribute :\n [" + unitType.ToString() + "] < "
                                                + sCode + " " + sAttName + " = " + sAttValue + "> \n Please Check the XML ConverstionData file.");
                    }
                }
                if (bSuccess)
                {
                    return new ConvertData(sCode, sDescr, sAbrev, dValor);
                }
            }
            catch (FormatException fe)
            {
                // Parse failures are rethrown with the unit code, attribute name and raw value in
                // the message.
                throw new FormatException("The string is not formatted as a decimal.\n< "
                                          + sCode + " " + sAttName + " = " + sAttValue + "> \n Please Check the XML ConverstionData file.", fe);

            }
            catch (ArgumentNullException ane)
            {
                throw new ArgumentNullException("The string is null.\n< " + sCode + " " + sAttName + " = " + sAttValue + "> \n Please Check the XML ConverstionData file.", ane);
            }
            catch (Exception e)
            {
                throw new Exception("Make Sure the XML file has not been courupted!\n Please Check the XML ConverstionData file.", e);
            }
            return null;
        }

        /// <summary>
        /// Valor = valor * (unidade de entrada)/(unidade a converter)
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="sUnit1"></param>
        /// <param name="sUnit2"></param>
        /// <param name="adInputValue"></param>
        /// <returns></returns>
        public decimal ConvertValue(eUnitType unitType, string sUnit1, string sUnit2, decimal adInputValue)
        {
            // Looks up both abbreviations case-insensitively and stops once both are found. If
            // either is missing the result is 0. Passing the same abbreviation twice returns the
            // input, rounded.
            int iIndex1 = -1, iIndex2 = -1;
            if (this.dicConvertData != null)
            {
                // A type absent from the table throws KeyNotFoundException here instead of
                // returning 0.
                List<ConvertData> lstConvertData = this.dicConvertData[unitType];
                if (lstConvertData != null)
                {
                    //Procura os indices das unidades
                    for (int i = 0; i < lstConvertData.Count; i++)
                    {
                        if (string.Compare(lstConvertData[i].Abreviatura, sUnit1, true) == 0)
                        {
                            iIndex1 = i;
                        }

                        if (string.Compare(lstConvertData[i].Abreviatura, sUnit2, true) == 0)
                        {
                            iIndex2 = i;
                        }

                        if (iIndex1 > -1 && iIndex2 > -1) break;
                    }

                    if (iIndex1 > -1 && iIndex2 > -1)
                    {
                        //Formula de conversão entre unidades
                        return this.ConvertValue(lstConvertData, iIndex1, iIndex2, adInputValue);
                    }
                }
            }
            return 0.0M;
        }

        /// <summary>
        /// Valor = valor * (unidade de entrada)/(unidade a converter)
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="adInputValue"></param>
        /// <returns></returns>
        public decimal ConvertValue(eUnitType unitType, int index1, int index2, decimal adInputValue)
        {
            if (this.dicConvertData != null)
            {
                // Index bounds are not checked here; an index outside the list throws in the
                // list-based overload.
                List<ConvertData> lstConvertData = this.dicConvertData[unitType];
                if (lstConvertData != null)
                {
                    //Formula de conversão entre unidades
                    return this.ConvertValue(lstConvertData, index1, index2, adInputValue);
                }
            }
            return 0.0M;
        }

        /// <summary>
        /// Valor = valor * (unidade de entrada)/(unidade a converter)
        /// </summary>
        /// <param name="lstConvertData"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="adInputValue"></param>
        /// <returns></returns>
        public decimal ConvertValue(List<ConvertData> lstConvertData, int index1, int index2, decimal adInputValue)
        {
            // Example: if km had factor 1000 and m factor 1, converting 2.5 from km to m gives 2.5
            // × 1000 / 1 = 2500. The result is rounded to iDecimals places, with midpoints going
            // to the even digit. A zero target factor throws DivideByZeroException.
            return System.Math.Round(adInputValue * lstConvertData[index1].Valor / lstConvertData[index2].Valor, this.iDecimals);
        }

        /// <summary>
        /// Obtem as unidades de um tipo de unidades
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public List<ConvertData> GetConvertUnits(eUnitType unitType)
        {
            if ((this.dicConvertData != null) && (this.dicConvertData.ContainsKey(unitType)))
            {
                // Returns the stored list itself, so changes made by the caller alter later
                // conversions.
                return this.dicConvertData[unitType];
            }
            return new List<ConvertData>();
        }

        /// <summary>
        /// Obtem os nomes de todos tipos de unidades
        /// </summary>
        /// <returns></returns>
        public Dictionary<eUnitType, string> GetConvertUnitTypes()
        {
            // Returns the internal dictionary itself, not a copy.
            return this.dicConvertTypes;
        }

        /// <summary>
        /// Obtem os nomes de todos tipos de unidades que contêm uma unidade sUnit
        /// </summary>
        /// <returns></returns>
        public Dictionary<eUnitType, string> GetConvertUnitTypes(string sUnit)
        {
            Dictionary<eUnitType, string> dicTypesByUnit = new Dictionary<eUnitType, string>();
            foreach (KeyValuePair<eUnitType, List<ConvertData>> kvp in this.dicConvertData)
            {
                foreach (ConvertData cData in kvp.Value)
                {
                    if (string.Compare(cData.Abreviatura, sUnit, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        dicTypesByUnit.Add(kvp.Key, this.dicConvertTypes[kvp.Key]);
                        // Stopping at the first matching unit keeps a type from being added twice
                        // when its list repeats an abbreviation.
                        break;
                    }
                }
            }
            return dicTypesByUnit;
        }

        /// <summary>
        /// Converts text containing special characters past or present to their proper representation, and reverse.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="toReadable"></param>
        /// <returns></returns>
        public static string ConvertSpecialCharacters(string text, bool toReadable)
        {
            // Null and empty input both give an empty string.
            if (string.IsNullOrEmpty(text)) return string.Empty;

            // The two directions mirror each other, so "[mcr]m^2" becomes "μm²" and converting
            // back restores the placeholders.
            if (toReadable) return text.Replace("[mcr]", "μ").Replace("[nn]", "η").Replace("^2", "²").Replace("^3", "³");
            else return text.Replace("μ", "[mcr]").Replace("η", "[nn]").Replace("²", "^2").Replace("³", "^3");
         
        }
    }
    #endregion
}
