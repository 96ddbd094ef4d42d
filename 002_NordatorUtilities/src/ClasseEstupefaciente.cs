/*
 * Exposes a fixed set of byte codes as the static array
 * ClasseEstupefaciente.SubstanciasControladas.
 */
using Nordator.Utilities;

namespace Nordator.Utilities
{
    public static class ClasseEstupefaciente
    {
        public static byte[] SubstanciasControladas = { (byte)eClassEstupefaciente.TabelaIA, (byte)eClassEstupefaciente.TabelaIIA, (byte)eClassEstupefaciente.TabelaIIB, (byte)eClassEstupefaciente.TabelaIIC };
    }

}
