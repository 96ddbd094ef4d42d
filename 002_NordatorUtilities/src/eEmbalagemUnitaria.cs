/*
 * Unit-dose status of a package, where 0 Desconhecido is also the default value.
 */
namespace Nordator.Utilities
{
public enum eEmbalagemUnitaria
{
	Desconhecido = 0,
	EmbalagemUnitaria = 1, // uni
	EmbalagemNaoUnitaria = 2 // nao uni
}
}
