/*
 * Defines one medicine line of a prescription: the package and quantity, the dosage text, the
 * duration, prices and reimbursement, single-act data and cannabis data. It also exposes values an
 * implementation works out from the stored fields. Most members are nullable, so a line can exist
 * before its package or prices are chosen. UpdatePrecoUtente is the only member that acts on the
 * line, and TryGetPosologiaQuantidade reads a number out of the dosage.
 */
using System;

namespace Nordator.Utilities
{
public interface IPrescriptionDetail
{
    Nullable<int> PrescricaoId { get; set; }
    /// <summary>
    /// This is a nullable byte, so a stored line number can only be 0 to 255.
    /// </summary>
    Nullable<byte> PrescricaoDetalheId { get; set; }
    Nullable<int> EmbalagemId { get; set; }
    /// <summary>
    /// This is a nullable byte, so a stored quantity can only be 0 to 255, while QuantidadeMaxima
    /// and QuantidadeMaximaMaterializada are exposed as int.
    /// </summary>
    Nullable<byte> Quantidade { get; set; }
    string Posologia { get; set; }
    bool Renovavel { get; set; }
    string Observacoes { get; set; }
    byte TipoMedicamentoID { get; set; }
    string Despacho { get; set; }
    Nullable<int> DespachoCodigo { get; set; }
    Nullable<int> NumRegistoNacional { get; set; }
    string DescricaoMedicamento { get; set; }
    string DescricaoEmbalagem { get; set; }
    Nullable<decimal> Preco { get; set; }
    Nullable<int> TipoEmbalagemUnitariaID { get; set; }
    Nullable<byte> TipoTratamentoID { get; set; }
    Nullable<int> MotivoNomeComercialID { get; set; }
    string MotivoNomeComercial { get; set; }
    Nullable<int> CNPEM { get; set; }
    Nullable<int> SubstanciaActivaID { get; set; }
    Nullable<int> FormaFarmaceuticaID { get; set; }
    string Dosagem { get; set; }
    Nullable<double> NumUnidadesEmbalagem { get; set; }
    Nullable<decimal> PrecoRef { get; set; }
    Nullable<decimal> ComparticicacaoRef { get; set; }
    Nullable<decimal> Comparticipacao { get; set; }
    Nullable<decimal> PrecoUtente { get; set; }
    Nullable<decimal> QuintoPreco { get; set; }
    Nullable<byte> TipoDuracaoID { get; set; }
    /// <summary>
    /// TipoDuracao, DuracaoTratamentoDias and DuracaoExtenso have no setter here, so callers can
    /// set only TipoDuracaoID and Duracao.
    /// </summary>
    string TipoDuracao { get; }
    Nullable<int> Duracao { get; set; }
    Nullable<int> DuracaoTratamentoDias { get; }
    string DuracaoExtenso { get; }
    Nullable<bool> AtoUnico { get; set; }
    Nullable<byte> AtoUnicoJustificacaoID { get; set; }
    string AtoUnicoJustificacaoDescricao { get; set; }
    Nullable<byte> AtoUnicoValidade { get; set; }
    Nullable<byte> IndicacaoTerapeuticaCanabisID { get; set; }
    /// <summary>
    /// Both enums have byte as their underlying type, so their values map one to one onto
    /// TipoMedicamentoID and TipoTratamentoID.
    /// </summary>
    eTipoMedicamento TipoMedicamento { get; set; }
    eTipoTratamento TipoTratamento { get; set; }

    string Descricao { get; }
    int QuantidadeMaxima { get; }
    int QuantidadeMaximaMaterializada { get; }
    bool IsEditable { get; }

    /// <summary>
    /// It takes no arguments and returns nothing, so whatever it works out comes from this line's
    /// own fields.
    /// </summary>
    void UpdatePrecoUtente();

    bool IsAtoUnico { get; }
    string IndicacaoTerapeuticaCanabis { get; }
    Nullable<byte> TipoCamaraExpansoraID { get; }
    string PosologiaQuantidadeValor { get; }
    Nullable<int> PosologiaQuantidadeUnidade { get; }
    Nullable<int> PosologiaFrequenciaValor { get; }
    Nullable<int> PosologiaFrequenciaTipo { get; }
    string PosologiaFrequenciaInstrucoes { get; }
    Nullable<bool> PosologiaCalculoAutomatico { get; }
    Nullable<bool> IsPREPHIV { get; }
    Nullable<decimal> ComparticipacaoPrEPHIV { get; }

    /// <summary>
    /// Under the usual Try convention, the result says whether a number was read, and
    /// posologiaQuantidade is meaningful only when it is true.
    /// </summary>
    bool TryGetPosologiaQuantidade(out double posologiaQuantidade);
}
}
