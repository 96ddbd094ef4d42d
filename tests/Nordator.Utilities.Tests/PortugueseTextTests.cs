/*
 * Checks Portuguese spelling of amounts, months and names. Money2Extenso writes euros and cents in
 * words, and NameUtil shortens and recases full names.
 */
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class PortugueseTextTests
    {
        [Fact]
        public void U14_EuroAmountsAndMonthsInWords()
        {
            Assert.Equal("mil e duzentos e trinta e quatro euros e cinquenta e seis cêntimos", Money2Extenso.EscreveExtenso(1234.56m));
            Assert.Equal("Março", Money2Extenso.Mes2Texto(3));
        }

        [Fact]
        public void U14_SingularsSignsAndLargeGroups()
        {
            // Singular forms are used for one euro and one cent. Zero gives an empty string, cents
            // alone drop the euro part, and a negative amount is prefixed with menos. Fractions
            // beyond two places are cut, not rounded, so 12.999 gives 99 cents.
            Assert.Equal("um euro e um cêntimo", Money2Extenso.EscreveExtenso(1.01m));
            Assert.Equal("cinquenta cêntimos", Money2Extenso.EscreveExtenso(0.5m));
            Assert.Equal("", Money2Extenso.EscreveExtenso(0m));
            Assert.Equal("menos dois euros e cinquenta cêntimos", Money2Extenso.EscreveExtenso(-2.5m));
            Assert.Equal("doze euros e noventa e nove cêntimos", Money2Extenso.EscreveExtenso(12.999m));
            Assert.Equal("cem euros", Money2Extenso.EscreveExtenso(100m));
            Assert.Equal("cento e cinquenta euros", Money2Extenso.EscreveExtenso(150m));
            // The joining word differs by group: e after mil when the rest is a full hundred
            // block, a comma for 25300 and after milhões.
            Assert.Equal("quinze mil e novecentos e dezassete euros", Money2Extenso.EscreveExtenso(15917m));
            Assert.Equal("vinte e cinco mil, trezentos euros", Money2Extenso.EscreveExtenso(25300m));
            Assert.Equal("cem mil euros", Money2Extenso.EscreveExtenso(100000m));
            Assert.Equal("dois milhões, quinhentos mil euros", Money2Extenso.EscreveExtenso(2500000m));
            // NumExtenso writes the bare number with no currency words. A month outside 1 to 12
            // gives an empty string.
            Assert.Equal("cento e vinte milhões, seis", Money2Extenso.NumExtenso(120000006));
            Assert.Equal("", Money2Extenso.Mes2Texto(13));
        }

        [Fact]
        public void U15_FirstNamesSurnamesAndNormalizedCase()
        {
            // With a count of 1, the first given name is kept along with the last surname.
            // NormalizeName keeps lowercase connectors and an all-caps word as typed.
            Assert.Equal("João Santos", NameUtil.GetNomeApelidos("joão carlos da silva santos", 1));
            Assert.Equal("Maria da SILVA Costa", NameUtil.NormalizeName("maria da SILVA costa"));
        }

        [Fact]
        public void U15_ShortWordsAndNegativeCounts()
        {
            // The two-string overload joins given names and surnames before selecting. Counts
            // larger than the available words keep them all, and negative counts keep every word
            // in title case. A null name gives null.
            Assert.Equal("João Silva Jr", NameUtil.GetNomeApelidos("joão silva jr", 1, 1, 3));
            Assert.Equal("João Da Silva Santos", NameUtil.GetNomeApelidos("joão carlos", "da silva santos", 2, 1, 3));
            Assert.Equal("Ana Maria", NameUtil.GetNomeApelidos("ana maria", 5, 5));
            Assert.Equal("João Da Silva", NameUtil.GetNomeApelidos("JOÃO DA SILVA", -1, -1));
            Assert.Null(NameUtil.NormalizeName(null));
        }
    }
}
