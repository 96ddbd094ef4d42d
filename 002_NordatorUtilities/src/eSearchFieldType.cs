/*
 * Data type of a search field, which IInterval.GetSearchCondition takes along with a field name.
 */
namespace Nordator.Utilities
{
public enum eSearchFieldType
{
    Numeric = 0,
    Number = Numeric,
    Integer = Numeric,
    String = 1,
    Date = 2,
    Boolean = 3
}
}
