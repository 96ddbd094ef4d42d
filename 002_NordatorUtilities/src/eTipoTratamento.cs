/*
 * Treatment length kind in a byte, where 0 Desconhecido is also the default value.
 */
namespace Nordator.Utilities
{
public enum eTipoTratamento : byte
{
	Desconhecido = 0, // For dietetics
	CurtaMediaDuracao = 1,
	LongaDuracao = 2
}
}
