/*
 * Read-only contract exposing an integer PatologiaID and a Descricao text.
 */
namespace Nordator.Utilities
{
    public interface IPatologia
    {
        int PatologiaID { get; }
        string Descricao { get; }
    }
}
