/*
 * Special modes for prescription search, held as plain int values 1 to 3.
 */
namespace Nordator.Utilities
{
public enum eModoEspecialPrescricao
{
    //Flags para a pesquisa de prescrição
    ForcarModoOffline = 0x1,
    IgnoraErrosRegisto = 0x2,
    IgnoraErroRSP = 0x3,

}
}
