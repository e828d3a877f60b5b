/*
 * Encrypts and decrypts strings with DES: EncryptDES turns UTF-8 text into Base64 ciphertext and
 * DecryptDES reverses it. Both take the first eight characters of the key and use the shared Keys
 * bytes as the IV, so text decrypts only with the same key prefix.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public static class PGText
{
    private static byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // The key needs at least eight characters whose UTF-8 form is exactly eight bytes;
            // otherwise an exception is thrown and caught below.
            string decryptKey = encryptKey.Substring(0, 8);
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block into mStream before it is read.
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch (Exception ex)
        {
            // On failure the exception's message is the return value, so callers always get a
            // string.
            return ex.Message;
        }
    }

    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            string Key = decryptKey.Substring(0, 8);
            byte[] rgbKey = Encoding.UTF8.GetBytes(Key);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
}
