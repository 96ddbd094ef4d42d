/*
 * Read-only contract except for ExternalID, the one settable member. The IDs and NumOrdem are
 * nullable, so they may be absent.
 */
namespace Nordator.Utilities
{
    public interface IMedico
    {
        int? ReferenciaID { get; }
        int? ExternalID { get; set; }
        int? NumOrdem { get; }
        string Nome { get; }
        string Apelido { get; }
        string Titulo { get; }
        string NomeCompleto { get; }
        bool AutoSelectRenovavel { get; }
    }
}
