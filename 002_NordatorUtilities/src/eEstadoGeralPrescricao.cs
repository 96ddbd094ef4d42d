/*
 * Uses the same bit layout as eEstadoGeralAtestado but has no Offline value, so 0x2 stays unused.
 */
namespace Nordator.Utilities
{
public enum eEstadoGeralPrescricao : byte
{
	Dummy = 0x0,
	Sucesso = 0x1, //All Sucesso
	Erros = 0x4, //No States Sucesso or Offline
}
}
