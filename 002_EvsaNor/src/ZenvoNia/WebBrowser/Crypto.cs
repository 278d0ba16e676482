using System.Security.Cryptography;
using System.IO;
using System;
using System.Text;
using System.Runtime.InteropServices;
using App.Text;

namespace ZenvoNia.WebBrowser
{
    [ComVisible(true)]
    public class Crypto
    {
        static byte[] PasswordHash = Encoding.ASCII.GetBytes(StringTable.GetString129());

        ///<summary>Encrypt a string using AES. Return an encrypted cipher text.</summary>
        ///<param name="plainText">plainText String to be encrypted</param>
        ///<param name="sharedSecret">Shared secret string used as encryption key.</param>
        /// <returns>Encrypted cipher string</returns>
        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                throw new ArgumentNullException(StringTable.GetString307());
            }

            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException(StringTable.GetString308());
            }

            string encrypted = null;
            RijndaelManaged r = null;
            try
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, PasswordHash);
                r = new RijndaelManaged();
                r.Key = key.GetBytes(r.KeySize / 8);
                r.IV = key.GetBytes(r.BlockSize / 8);

                ICryptoTransform encryptor = r.CreateEncryptor(r.Key, r.IV);

                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    using (var streamWriter = new StreamWriter(cryptoStream))
                    {
                        //Write all data to the stream.
                        streamWriter.Write(plainText);
                    }

                    encrypted = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            finally
            {
                // Clear the RijndaelManaged object.
                if (r != null)
                    r.Clear();
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>Decrypt an encrypted string.</summary>
        /// <param name="cipherText">CipherText string to be decrypted</param>
        ///<param name="sharedSecret">Shared secret string used to decrypt cipher text. This should be the same as key used to encrypt</param>
        /// <returns>PlainText String</returns>
        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                throw new ArgumentNullException(StringTable.GetString309());
            }

            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException(StringTable.GetString308());
            }

            // Declare the RijndaelManaged object
            // used to decrypt the data.
            RijndaelManaged r = null;
            string plainText = null;

            try
            {
                // generate the key from the shared secret and the salt
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, PasswordHash);
                r = new RijndaelManaged();
                r.Key = key.GetBytes(r.KeySize / 8);
                r.IV = key.GetBytes(r.BlockSize / 8);

                // Create a decryptor
                ICryptoTransform decryptor = r.CreateDecryptor(r.Key, r.IV);

                var cipheredBytes = Convert.FromBase64String(cipherText);
                // Create the streams used for decryption.
                using (var memoryStream = new MemoryStream(cipheredBytes))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    using (var streamReader = new StreamReader(cryptoStream))
                    {
                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plainText = streamReader.ReadToEnd();
                    }
                }
            }
            finally
            {
                // Clear the RijndaelManaged object.
                if (r != null)
                    r.Clear();
            }

            return plainText;
        }
    }
}
