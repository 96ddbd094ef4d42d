/*
 * Names one pathology id, which can go into an int list such as the patologias argument of
 * GetDiplomasComparticipacaoMaxAsync.
 */
namespace Nordator.Utilities
{
public enum ePatologias
{
    DorNeuropatica = 40,

}
}
