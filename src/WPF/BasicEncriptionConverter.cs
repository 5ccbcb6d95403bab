using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WPF
{
    /// <summary>
    /// Base of the converters that encrypt and decrypt text with the key given as the converter
    /// parameter: AES with a key hashed from that text, a random IV in front of the cipher text, and
    /// the whole as Base64. Null stays null; text that does not decrypt with the key gives null.
    /// </summary>
    public abstract class BasicEncriptionConverter : BasicValueConverter
    {
        protected object Encrypt(object value, string key)
        {
            if (value == null)
                return null;
            using (var aes = CreateAes(key))
            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(value.ToString());
                    crypto.Write(plain, 0, plain.Length);
                }
                return System.Convert.ToBase64String(output.ToArray());
            }
        }

        protected object Decrypt(object value, string key)
        {
            if (value == null)
                return null;
            try
            {
                byte[] data = System.Convert.FromBase64String(value.ToString());
                using (var aes = CreateAes(key))
                {
                    byte[] iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                return null;
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
