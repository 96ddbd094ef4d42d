/*
 * Defines a pair of start and end input controls whose values are checked by ValidateValues and
 * turned into a SearchCondition for a named field. StartBlank and EndBlank let a caller detect an
 * open end, and DataType picks numeric, string or date values.
 */
namespace Nordator.Utilities.UI
{
public enum IntervalDataType
{
    Numeric = 0,
    String = 1,
    DateTime = 2
}

public interface IInterval
{
    IntervalDataType DataType { get; set; }
    System.Windows.Forms.Control Start { get; }
    System.Windows.Forms.Control End { get; }
    bool StartBlank { get; }
    bool EndBlank { get; }
    string BetweenText { get; set; }
    string AndText { get; set; }
    SearchCondition GetSearchCondition(string fieldName);
    SearchCondition GetSearchCondition(eSearchFieldType fieldType, string fieldName);
    bool ValidateValues();
}
}
