/*
 * Its only member holds Portugal's three-digit prefix, which begins an EAN-13 barcode.
 */
namespace Nordator.Utilities.Printing
{
public enum Ean13CountryCode
{
    //Lista completa em http://pt.wikipedia.org/wiki/Codifica%C3%A7%C3%A3o_europeia_de_artigos
    Portugal = 560
}
}
