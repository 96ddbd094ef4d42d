/*
 * Legal table of a controlled substance. The values are plain codes, not bits, and NULL is 0, the
 * default.
 */
namespace Nordator.Utilities
{
public enum eClassEstupefaciente
{
    NULL = 0,
    TabelaIA = 0x1,
    TabelaIIA = 0x4, // tabela II.A,
    TabelaIIB = 0x5,
    TabelaIIC = 0x6, // tabela II.C
    TabelaIII = 0x7, // tabela III
    TabelaIV = 0x8, // tabela IV
    NaoAplicavel = 0x9, //Dietetico, Alimentação e DM
}
}
