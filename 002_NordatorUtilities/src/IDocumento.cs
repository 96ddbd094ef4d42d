/*
 * Contract whose IDs, Caminho and Nome are read-only, while EstadoID, Erro, TipoReceitaID,
 * PrescricaoID and HasCodigosAcesso can also be set.
 */
namespace Nordator.Utilities
{
    public interface IDocumento
    {
        int? RelatorioID { get; }
        int? PacienteId { get; }
        string Caminho { get; }
        string Nome { get; }
        byte? EstadoID { get; set; }
        string Erro { get; set; }
        int? TipoReceitaID { get; set; }
        int? PrescricaoID { get; set; }
        bool HasCodigosAcesso { get; set; }
    }
}
