/*
 * Encrypts and decrypts strings with the RijndaelManaged cipher in ECB mode with PKCS7 padding,
 * using one built-in key; Encrypt returns Base64 text and Decipher turns that text back into the
 * original string.
 */
using System.Text;
using System;
using System.Security.Cryptography;

public static class RSAEncryption
{
    /// <summary>
    /// Its UTF-8 bytes become the cipher key, so it must encode to 16, 24 or 32 bytes.
    /// </summary>
    private static string key = "REPLACE_WITH_32_CHAR_SECRET_KEY!";

    public static string Encrypt(string content)
    {
        return Encrypt(content, key);
    }


    private static string Encrypt(string content, string k)
    {
        byte[] key = Encoding.UTF8.GetBytes(k);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = key;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndaelManaged.CreateEncryptor();
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(content);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decipher(string content)
    {
        return Decipher(content, key);
    }

    private static string Decipher(string content, string k)
    {
        byte[] key = Encoding.UTF8.GetBytes(k);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = key;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndaelManaged.CreateDecryptor();
        // Throws FormatException when the input is not valid Base64.
        byte[] toEncryptArray = Convert.FromBase64String(content);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Encoding.UTF8.GetString(resultArray);
    }
}
