/*
 * Large contract in which most members are settable. Get-only members such as PMU, Descricao,
 * DescricaoMedicamento, QuantidadeMaxima and ClassEstupID must be supplied by the implementation
 * itself.
 */
namespace Nordator.Utilities
{
    public interface IEmbalagem
    {
        bool Escolha { get; set; }
        int Quant { get; set; }
        int EmbalagemIDOriginal { get; set; }
        int? Ordem { get; set; }
        int EmbalagemID { get; set; }
        int TipoMedicamentoID { get; set; }
        int TipoEmbalagemUnitariaID { get; }
        int TratamentoID { get; set; }
        int? NumRegistoNacional { get; set; }
        string NomeComercial { get; set; }
        string PrincipiosActivos { get; set; }
        decimal Comparticipacao { get; set; }
        /// <summary>
        /// The price members are nullable, so a missing amount can be told apart from zero. The
        /// matching UtenteDiff, SNSDiff and PrecoDiff members are strings.
        /// </summary>
        decimal? Utente { get; set; }
        decimal? SNS { get; set; }
        decimal? Preco { get; set; }
        decimal? PMU { get; }
        string UtenteDiff { get; set; }
        string SNSDiff { get; set; }
        string PrecoDiff { get; set; }
        string Dosagens { get; set; }
        double? NumUnidades { get; set; }
        double? Quantidade { get; set; }
        int? CNPEM { get; set; }
        int FormaFarmaceuticaID { get; set; }
        string DescricaoMedicamento { get; }
        string DescricaoEmbalagem { get; set; }
        string Descricao { get; }
        string ViasAdmin { get; set; }
        int QuantidadeMaxima { get; }
        int? PrincipiosActivosID { get; set; }
        bool? TemMargemTerapeutica { get; set; }
        bool? TemGenerico { get; set; }
        int ClassEstupID { get; }
        //valor da embalagem sem iva e sem taxas aplicadas
        decimal? PrecoRef { get; set; }
        decimal? QuintoPreco { get; set; }
        /// <summary>
        /// ConvertToDCI is the only method here and hands back an IEmbalagem for the given
        /// regimeEspecial flag.
        /// </summary>
        IEmbalagem ConvertToDCI(bool regimeEspecial);
        bool IsSubstanciaControlada { get; }
        byte? TipoCamaraExpansoraID { get; }
        /// <summary>
        /// IsPrEPHIV is a plain bool, while its companion ComparticipacaoPrEPHIV is nullable.
        /// </summary>
        bool IsPrEPHIV { get; }
        decimal? ComparticipacaoPrEPHIV { get; }
        int? GrupoProdutoID { get; set; }
    }

}
