/*
 * Physical quantity categories for units, with None as 0 and so the default.
 */
namespace Nordator.Utilities
{
public enum eUnitType
{
	None,
	Length,
	Volume,
	Weight,
	Flow,
	ConcentrationSolution,
	Speed,
	Temperature,
	RadiationExposure,
	AbsorbedRadiation,
	Time
}
}
