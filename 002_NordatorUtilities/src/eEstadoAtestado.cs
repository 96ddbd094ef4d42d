/*
 * Processing states of a certificate, numbered from 1, so 0 names no state.
 */
namespace Nordator.Utilities
{
public enum eEstadoAtestado
{
	Pendente = 1,
	AEnviar = 2,
	ProcessadoSucesso = 3,
	ProcessadoErros = 4,
	ProcessadoOffline = 5,
	ProcessadoOfflineErros = 6,
}
}
