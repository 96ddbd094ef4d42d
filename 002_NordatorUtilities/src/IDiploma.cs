/*
 * Read-only contract linking EmbalagemID, PatologiaID, DiplomaID and an optional CNPEM with a
 * decimal Comparticipacao and a Descricao.
 */
namespace Nordator.Utilities
{
    public interface IDiploma
    {
        int? CNPEM { get; }
        int EmbalagemID { get; }
        int PatologiaID { get; }
        int DiplomaID { get; }
        decimal Comparticipacao { get; }
        string Descricao { get; }
    }
}
