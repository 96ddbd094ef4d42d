/*
 * Read-only contract exposing an integer GrupoProdutoID and a Descricao text.
 */
namespace Nordator.Utilities
{
    public interface IGrupoProduto
    {
        int GrupoProdutoID { get; }
        string Descricao { get; }
    }
}
