/*
 * Checks that Encryption round-trips text with a fixed key and that TryDecrypt passes input that
 * is not cipher text through unchanged.
 */
using System;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class EncryptionTests
    {
        const string Key = "0123456789abcdefghijklmn";

        [Fact]
        public void U27_EncryptDecryptRoundTrip()
        {
            string c = Encryption.Encrypt(Key, "Olá, mundo");
            Assert.NotEqual("Olá, mundo", c);
            Assert.Equal("Olá, mundo", Encryption.Decrypt(Key, c));
            // A null plaintext comes back as an empty string.
            Assert.Equal("", new Encryption(Key).Decrypt(new Encryption(Key).Encrypt(null)));
        }

        [Fact]
        public void U27_TryDecryptOfTextThatIsNotCipherText()
        {
            // On failure, TryDecrypt returns false and hands back the input as it was, for plain
            // words and for well-formed base64 alike, while Decrypt throws.
            Assert.False(Encryption.TryDecrypt(Key, "plain password", out string r));
            Assert.Equal("plain password", r);
            Assert.False(Encryption.TryDecrypt(Key, "aGVsbG8=", out r));
            Assert.Equal("aGVsbG8=", r);
            Assert.True(Encryption.TryDecrypt(Key, Encryption.Encrypt(Key, "secret"), out r));
            Assert.Equal("secret", r);
            Assert.ThrowsAny<Exception>(() => Encryption.Decrypt(Key, "plain password"));
        }
    }
}
