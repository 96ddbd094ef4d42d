/*
 * Joins search conditions, and each value carries its keyword text in an EnumDescription
 * attribute.
 */
using Nordator.Utilities;

namespace Nordator.Utilities
{
public enum eSearchByConditionJoiner
{
	[EnumDescription("AND")]
    AND,
	[EnumDescription("OR")]
    OR
}
}
