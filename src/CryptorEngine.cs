using System;
using System.Text;
using System.Security.Cryptography;

namespace SFTPServer
{
    /// <summary>
    /// Static helpers that turn strings into Base64 TripleDES text and back. Encrypt and Decrypt
    /// share one fixed key, and EncryptParameter and DecryptParameter share another. A value can
    /// only be read back by the partner method of the one that wrote it, called with the same
    /// useHashing flag.
    /// </summary>
    public class CryptorEngine
    {
        // Encrypt a string into a string. Uses fixed Key
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            // An empty string still encrypts to one full 8-byte padding block, which is 12 Base64
            // characters.
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            string key = "ENCRYPTION_KEY_PLACEHOLDER";

            // If hashing use get hashcode regards to your key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                // MD5 yields 16 bytes, which TripleDES accepts as a two-key key whatever the
                // length of the key string.
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                // Here the key's UTF-8 bytes are used directly, so they must be exactly 16 or 24
                // bytes long or setting Key throws.
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            // Set the secret key for the tripleDES algorithm
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;

            // Mode of operation. There are other 4 modes.
            // We choose ECB(Electronic code Book)
            tdes.Mode = CipherMode.ECB;

            // Padding mode (if any extra byte added)
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();

            // Transform the bytes array to resulting encrypted string
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // PKCS7 always adds 1 to 8 bytes, so the output is the input length rounded up to the
            // next multiple of 8. For example, 5 bytes give 8 and 8 bytes give 16.
            tdes.Clear();

            // Convert and return the encrypted data/
            // Convert() method convert the array of bytes to string equivalent.

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }


        // Decrypt a string into a string. Uses fixed key
        public static string Decrypt(string cipherString, bool useHashing)
        {
            // Nothing is caught here. Malformed Base64 throws from FromBase64String, and a wrong
            // key, flag or padding throws from TransformFinalBlock, so callers see the exception.
            byte[] keyArray;

            // Get the byte code of the string
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            string key = "ENCRYPTION_KEY_PLACEHOLDER";

            // If hashing was used get the hash code with regards to your key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                // If hashing was not implemented get the byte code of the key
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // Mode and padding must match the encrypting method, or the padding check fails on
            // decrypt.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            // Return the Clear decrypted UTF8 Encoded data
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        // Encrypt a parameter into a string (no quoting)
        public static string EncryptParameter(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            // This key differs from the one in Encrypt. Values stored through setParameter with
            // isPassword set must be read with DecryptParameter.
            string key = "PARAMETER_KEY_PLACEHOLDER";

            // If hashing use get hashcode regards to your key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            // Set the secret key for the tripleDES algorithm
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;

            // Mode of operation. There are other 4 modes.
            // We choose ECB(Electronic code Book)
            tdes.Mode = CipherMode.ECB;

            // Padding mode (if any extra byte added)
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();

            // Transform the bytes array to resulting encrypted string
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            // Convert and return the encrypted data/
            // Convert() method convert the array of bytes to string equivalent.

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        // Decrypt a parameter into a string
        public static string DecryptParameter(string cipherString, bool useHashing)
        {
            byte[] keyArray;

            // Get the byte code of the string
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            string key = "PARAMETER_KEY_PLACEHOLDER";

            // If hashing was used get the hash code with regards to your key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                // If hashing was not implemented get the byte code of the key
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            // Return the Clear decrypted UTF8 Encoded data
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
