/*
 * Encrypts and decrypts strings with TripleDES in ECB mode with PKCS7 padding, keyed by the UTF-8
 * bytes of the string given to the constructor. Cipher text travels as Base64. The static helpers
 * build a fresh instance for each call, and TryDecrypt turns any failure into a false result.
 */
using System.Text;
using System.Security.Cryptography;
using System;

namespace Nordator.Utilities
{
    public class Encryption
    {
        private readonly string key;

        public Encryption(string _key)
        {
            key = _key;
        }

        public string Encrypt(string toEncrypt)
        {
            using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
            {
                // The key string must give 16 or 24 UTF-8 bytes, the key sizes TripleDES accepts;
                // otherwise setting Key throws.
                tdes.Key = Encoding.UTF8.GetBytes(key);
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                var transform =  tdes.CreateEncryptor();
                // Null is encrypted as empty text. PKCS7 pads to the 8-byte block, so empty input
                // gives 8 cipher bytes, and 3 bytes such as "abc" also give 8, each as 12 Base64
                // characters.
                byte[] textBytes = UTF8Encoding.UTF8.GetBytes(toEncrypt ?? string.Empty);
                byte[] bytes = transform.TransformFinalBlock(textBytes, 0, textBytes.Length);
                return Convert.ToBase64String(bytes, 0, bytes.Length);
            }
        }

        public string Decrypt(string cipherString)
        {
            using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = Encoding.UTF8.GetBytes(key);
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                var transform = tdes.CreateDecryptor();
                byte[] cipherBytes = Convert.FromBase64String(cipherString ?? string.Empty);
                byte[] bytes = transform.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
                return UTF8Encoding.UTF8.GetString(bytes);
            }
        }

        public static bool TryDecrypt(string key, string cipherString, out string result)
        {
            var enc = new Encryption(key);
            return enc.TryDecrypt(cipherString, out result);
        }

        public static string Encrypt(string key, string text)
        {
            var enc = new Encryption(key);
            return enc.Encrypt(text);
        }

        public static string Decrypt(string key, string cipherString)
        {
            var enc = new Encryption(key);
            return enc.Decrypt(cipherString);
        }
        public bool TryDecrypt(string cipherString, out string result)
        {
            try
            {
                result = Decrypt(cipherString);
                return true;
            }
            catch
            {
                // On any failure, such as bad Base64 or a padding error, the input itself comes
                // back as result alongside false.
                result = cipherString;
                return false;
            }
        }
    }

}
