/*
 * Read-only contract in which the nullable IDs and dates may be absent, and
 * IsCampoObrigatorioSubsistema returns a bool for each eCampoObrigatorioPaciente value.
 */
namespace Nordator.Utilities
{
    public interface IPaciente
    {
        /// <summary>
        /// HasSubsistema is a flag kept separately from the subsistema fields, which are strings
        /// and a nullable date.
        /// </summary>
        bool HasSubsistema { get; }
        bool IsCampoObrigatorioSubsistema(eCampoObrigatorioPaciente campo);
        string NumUtente { get; }
        string NumSubSistema { get; }
        System.DateTime? SubsistemaValidade { get; }
        int? TipoDocumentoDireito { get; }
        string NumDocumentoDireito { get; }
        System.DateTime? ValidadeDocumentoDireito { get; }
        string CodigoSubsistema { get; }
        string DesignacaoSubsistema { get; }
        int? PacienteID { get; }
        bool HasRECM { get; }
        bool HasFESSPIL { get; }
        string EMail { get; }
        string Telemovel { get; }
    }
}
