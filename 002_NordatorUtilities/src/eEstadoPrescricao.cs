/*
 * Pending and processed states alternate in numbering, so a range check cannot separate one group
 * from the other.
 */
namespace Nordator.Utilities
{
public enum eEstadoPrescricao
{
	Pendente = 1,
	AEnviar = 2,
	ProcessadoSucesso = 3,
	PendenteErros = 4,
	ProcessadoAvisos = 5,
	PendenteDesconhecido = 6,
	ProcessadoOffline = 7,
}
}
