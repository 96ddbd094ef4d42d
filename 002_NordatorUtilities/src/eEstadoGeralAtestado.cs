/*
 * Overall certificate state in a byte, with Sucesso, Offline and Erros on separate bits and Dummy
 * as zero.
 */
namespace Nordator.Utilities
{
public enum eEstadoGeralAtestado : byte
{
	Dummy = 0x0,
	Sucesso = 0x1, //All Sucesso
	Offline = 0x2, //Any State Offline 
	Erros = 0x4, //No States Sucesso or Offline
}
}
