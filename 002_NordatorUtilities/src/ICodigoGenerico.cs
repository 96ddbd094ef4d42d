/*
 * Read-only pair of a nullable integer Valor and its Descricao text.
 */
namespace Nordator.Utilities
{
    public interface ICodigoGenerico
    {
        int? Valor { get; }
        string Descricao { get; }
    }
}
