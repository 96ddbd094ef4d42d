/*
 * Runs valid and invalid inputs through each Validacao checker, and the pairs show what each rule
 * accepts. Most valid and invalid pairs differ only in their final digit, so that digit alone
 * decides them. Blanks, spaces and hyphens are tolerated in some of the inputs.
 */
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ValidacaoTests
    {
        [Fact]
        public void U13_EachRuleWithAValidAndAnInvalidNumber()
        {
            // The padded NIF passes, so surrounding blanks are ignored, while null yields false
            // rather than an exception.
            Assert.True(Validacao.CheckNIF(" 123456789 "));
            Assert.False(Validacao.CheckNIF("123456788"));
            Assert.False(Validacao.CheckNIF("12345678"));
            Assert.False(Validacao.CheckNIF("12345678a"));
            Assert.False(Validacao.CheckNIF(null));

            // Both eight- and seven-digit card numbers pass, while six digits fail.
            Assert.True(Validacao.CheckCartaoCidadao("12345673"));
            Assert.False(Validacao.CheckCartaoCidadao("12345674"));
            Assert.True(Validacao.CheckCartaoCidadao("1234561"));
            Assert.False(Validacao.CheckCartaoCidadao("123456"));
#pragma warning disable 618
            // CheckBI is obsolete, hence the suppressed warning 618, and it takes the number and
            // its check digit as separate arguments.
            Assert.True(Validacao.CheckBI("12345678", "9"));
            Assert.False(Validacao.CheckBI("12345678", "0"));
#pragma warning restore 618

            Assert.True(Validacao.CheckNISS("12345678902"));
            Assert.False(Validacao.CheckNISS("12345678901"));
            Assert.False(Validacao.CheckNISS("32345678902"));
            Assert.False(Validacao.CheckNISS("1234567890"));
            Assert.False(Validacao.CheckNISS(""));

            // The grouped form passes, so spaces are skipped, while 22 digits fail on length.
            Assert.True(Validacao.CheckNIB("0035 0651 00000020730 48"));
            Assert.False(Validacao.CheckNIB("003506510000002073049"));
            Assert.False(Validacao.CheckNIB("0035065100000020730481"));
            // The IBAN is PT50 followed by the same 21 digits as the valid NIB above, and changing
            // its final digit fails it.
            Assert.True(Validacao.CheckIBAN("PT50003506510000002073048"));
            Assert.False(Validacao.CheckIBAN("PT50003506510000002073047"));

            // Eleven digits pass, while the 6- and 20-digit numbers bound the accepted length from
            // outside.
            Assert.True(Validacao.CheckCreditCard("79927398713"));
            Assert.False(Validacao.CheckCreditCard("79927398710"));
            Assert.False(Validacao.CheckCreditCard("123456"));
            Assert.False(Validacao.CheckCreditCard("12345678901234567890"));

            // Hyphens are skipped and X is accepted as the final check character.
            Assert.True(Validacao.CheckISBN("0-306-40615-2"));
            Assert.True(Validacao.CheckISBN("080442957X"));
            Assert.False(Validacao.CheckISBN("0306406153"));
            Assert.False(Validacao.CheckISBN("030640615"));

            Assert.True(Validacao.ValNumCartaConducao("L-123456"));
            // The lowercase letter fails where the uppercase one passed.
            Assert.False(Validacao.ValNumCartaConducao("l-123456"));
            Assert.False(Validacao.ValNumCartaConducao("ABC-1"));

            // A suffix of underscores and a bare four-digit prefix both pass, but a dash after
            // three digits fails.
            Assert.True(Validacao.CheckCodPostal("1234-567"));
            Assert.True(Validacao.CheckCodPostal("1234-___"));
            Assert.True(Validacao.CheckCodPostal("1234"));
            Assert.False(Validacao.CheckCodPostal("123-4567"));
        }
    }
}
