/*
 * Exposes a fixed set of byte codes as the static array
 * ClasseEstupefaciente.SubstanciasControladas.
 */
using Nordator.Utilities;

namespace Nordator.Utilities
{
    public static class ClasseEstupefaciente
    {
        public static byte[] SubstanciasControladas = { 1, 4, 5, 6 };
    }

}
