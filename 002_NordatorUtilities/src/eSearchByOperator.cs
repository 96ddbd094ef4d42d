/*
 * Comparison operators for search conditions, each carrying its operator text in an
 * EnumDescription attribute. Default, EqualOrNULL and DifferentOrNULL have no attribute, so their
 * text cannot come from it.
 */
using Nordator.Utilities;

namespace Nordator.Utilities
{
public enum eSearchByOperator
{
    Default = 0, // Equal by default depending on cType
    Undefined = Default,
    [EnumDescription("=")]
    Equal = 1,
    EqualOrNULL = 2,
    [EnumDescription("<>")]
    Different = 3,
    DifferentOrNULL = 4,
    [EnumDescription("LIKE")]
    Like = 5,
    [EnumDescription("NOT LIKE")]
    NotLike = 6,
    [EnumDescription(">")]
    Greater = 7,
    [EnumDescription(">=")]
    GreaterEqual = 8,
    [EnumDescription("<")]
    Lower = 9,
    [EnumDescription("<=")]
    LowerEqual = 10,
    [EnumDescription("&")]
    And = 11,
    [EnumDescription("NOT &")]
    NotAnd = 12,
    [EnumDescription("IN")]
    In = 13,
    [EnumDescription("NOT IN")]
    NotIn = 14,
    /// <summary>
    /// TextLike carries the same "LIKE" text as Like, so the description alone cannot tell the two
    /// apart.
    /// </summary>
    [EnumDescription("LIKE")]
    TextLike = 15
}
}
