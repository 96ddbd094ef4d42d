/*
 * Product group ids 203 to 208, which can be passed as the grupoProdutoID of GetEmbalagensAsync
 * after a cast to int.
 */
namespace Nordator.Utilities
{
public enum eGrupoProduto
{
    OstomiaRespiratoria = 203,
    AcessoriosOstomia   = 204,
    PlacasOstomia = 205,
    SacosOstomia = 206,
    Urinaria = 207,
    OstomiaAlimentacao = 208,
}
}
