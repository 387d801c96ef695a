/*
 * Hashes a string with MD5 and returns the digest as lowercase hexadecimal. GetMD5 encodes the
 * input as UTF-8, hashes the bytes, then appends each byte as two hex digits.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class MD5Generator
{
    public static string GetMD5(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        StringBuilder hashString = new StringBuilder();

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // PadLeft keeps the leading zero of small bytes, so 0x0A becomes "0a" rather than "a".
            hashString.Append(Convert.ToString(hashBytes[i], 16).PadLeft(2, '0'));
        }

        return hashString.ToString().PadLeft(32, '0');
    }
}
