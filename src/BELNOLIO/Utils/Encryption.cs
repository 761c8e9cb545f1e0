/*
 * Encrypts and decrypts short strings, such as stored passwords, with TripleDES under a key
 * derived from a passphrase. Both directions hash the UTF-8 passphrase with MD5 to get a 16-byte
 * key, use the same mode and padding, and exchange ciphertext as Base64. DecryptString therefore
 * reverses only EncryptString output made with the same passphrase. The public overloads use one
 * shared static passphrase, which DefaultPassphrase can change for the whole process. After such a
 * change, strings stored earlier no longer decrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BELNOLIO.Utils
{

    /// <summary>
    /// Encryption of the settings file.
    /// Basically any user with access to vismaintegrator settings folder
    /// may read this file. We do store password in text as well, if client provides such
    /// but that will be overruled by the encrypted string.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Static and writable, shared by every caller in the process.
        /// </summary>
        static string defaultPassphrase = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// encrypt messages with the default key
        /// </summary>
        public static string EncryptString(string Message)
        {
            // Encrypts with the current shared passphrase at the time of the call.
            return EncryptString(Message, defaultPassphrase);
        }


        /// <summary>
        /// Encrypt with key
        /// </summary>
        static string EncryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();

            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below

            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            // The 16-byte MD5 digest serves as a two-key TripleDES key, which the provider accepts
            // alongside 24-byte keys.
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();

            // Step 3. Setup the encoder
            TDESAlgorithm.Key = TDESKey;
            // ECB uses no IV, so the same message and passphrase always produce the same Base64
            // text.
            TDESAlgorithm.Mode = CipherMode.ECB;
            // PKCS7 pads to the 8-byte block size. A 5-byte message becomes 8 bytes, or 12 Base64
            // characters; an 8-byte message gains a full extra block, becoming 16 bytes or 24
            // characters.
            TDESAlgorithm.Padding = PaddingMode.PKCS7;

            // Step 4. Convert the input string to a byte[]
            byte[] DataToEncrypt = UTF8.GetBytes(Message);

            // Step 5. Attempt to encrypt the string
            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                TDESAlgorithm.Clear();
                // Runs in finally, so both providers are cleared even when the transform throws.
                HashProvider.Clear();
            }

            // Step 6. Return the encrypted string as a base64 encoded string
            return Convert.ToBase64String(Results);

        }


        /// <summary>
        /// Internal, so only code in this assembly can swap the passphrase used by the public
        /// overloads.
        /// </summary>
        internal static string DefaultPassphrase
        {
            get { return defaultPassphrase; }
            set { defaultPassphrase = value; }
        }

        public static string DecryptString(string message)
        {
            // Must run with the same shared passphrase that was current when the text was
            // encrypted.
            return DecryptString(message, defaultPassphrase);
        }

        /// <summary>
        /// Decrypt password/sql-password
        /// </summary>
        static string DecryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();

            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below

            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();

            // Step 3. Setup the decoder
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            // Step 4. Convert the input string to a byte[]
            byte[] DataToDecrypt = Convert.FromBase64String(Message);

            // Step 5. Attempt to decrypt the string
            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            // Step 6. Return the decrypted string in UTF8 format
            return UTF8.GetString(Results);
        }
    }
}
