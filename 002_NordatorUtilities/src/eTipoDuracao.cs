/*
 * Duration kinds in a byte, matching TipoDuracaoID. Values 1 to 4 name calendar units, and 5 to 8
 * name open-ended periods.
 */
using Nordator.Utilities;

namespace Nordator.Utilities
{
public enum eTipoDuracao : byte
{
	Dias = 1,
    Semanas = 2,
    Meses = 3,
    Anos = 4,
    DuracaoProlongada = 5,
    AteProximaConsulta = 6,
    AteFinalEmbalagem = 7,
    AteMelhoriaSintomas = 8,
}
}
