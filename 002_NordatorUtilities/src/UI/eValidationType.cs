/*
 * Kind of value a validated control accepts, numbered from 1, so 0 names no type.
 */
namespace Nordator.Utilities.UI
{
public enum eValidationType
{
    Text = 1,
    Integer = 2,
    Numeric = 3,
    Percent = 4
}
}
