/*
 * Two static string helpers: one hashes a string's UTF-16 bytes with MD5 and returns lowercase
 * hex, the other splits a delimited string into an ordered list of integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZalveTra
{
    public class DHelpClass
    {
        public static String Convert_String_MD5(String s)
        {
            // 必须是 Unicode 编码
            byte[] data = System.Text.Encoding.Unicode.GetBytes(s);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] OutBytes = md5.ComputeHash(data);
            string OutString = string.Empty;
            // MD5 yields 16 bytes, each written as two hex digits, so the result is 32 characters.
            foreach (byte b in OutBytes)
            {
                // 小 x 表示输出小写 16 进制，如果为大 X，则表示大写 16 进制
                OutString += string.Format("{0:x2}", b);
            }
            return OutString;
        }

        /// <summary>
        /// 将一个由数字与特定分隔符组成的字符串分成一个有序的聚合
        /// </summary>
        /// <param name="s">原数字字符</param>
        /// <param name="d">分隔符</param>
        public static List<int> Convert_String_List(string s, char d)
        {
            string[] words = s.Split(d);
            // int.Parse throws on any empty or non-numeric piece, so "1,,2" or a trailing
            // separator fails, while "3,1,2" gives [3,1,2].
            List<int> list = words.Select(t => int.Parse(t)).ToList();
            return list;
        }
    }
}
