/*
 * Medicine and product types stored in a byte, the same type as TipoMedicamentoID and the argument
 * of CreatePrescricao. Values fall into three groups: 1 to 17, 100 to 111, and 254 to 255 at the
 * very top of the byte range. Because the underlying type is byte, no new value above 255 can be
 * added.
 */
namespace Nordator.Utilities
{
public enum eTipoMedicamento : byte
{
    MedicamentoUsoHumano = 1,
    DispositivoMedico = 2,
    Cosmetico = 3,
    AlimentacaoEspecial = 4,

    TDiabetesMellitus = 13,
    ProdutosABasePlantaCanabisFinsMedicinais = 17,

    Outro = 100,
    Dietetico = 101,
    Manipulado = 102,
    MedicamentoComSubstanciasControladas = 103,
    MedicamentoUsoHumanoDCI = 104,
    MedicamentoComSubstanciasControladasDCI = 105,
    CamarasExpansoras = 107,
    AlergenicosDestinadosADoenteEspecifico = 108,
    DispositivosMedicosDoentesOstomizados = 109,
    ProdutosDeApoio = 110,
    BIO_MedicamentosPortaria48_2016 = 111,
    ReceitaEU = 254,
    /// <summary>
    /// 255 is byte.MaxValue, so no value can follow this one.
    /// </summary>
    ReceitaSemPapel = 255
}
}
