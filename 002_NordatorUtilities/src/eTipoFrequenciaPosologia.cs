/*
 * Dosage frequency kinds in a byte, while PosologiaFrequenciaTipo is a nullable int, so reading
 * one as the other needs a cast.
 */
namespace Nordator.Utilities
{
public enum eTipoFrequenciaPosologia : byte
{
	Minutos = 1,
	Horas = 2,
	DiasSemanasMeses = 3,
	Refeicoes = 4,
	DiasFixos = 5,
	HorasFixas = 6,
	SOS = 7,
	Misto = 8,
}
}
