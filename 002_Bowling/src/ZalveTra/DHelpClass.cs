/*
 * Provides two static string helpers: one turns a string into a lowercase hex MD5 digest, and the
 * other splits a delimited string into a list of integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace ZalveTra
{
    public class DHelpClass
    {
        public static string Convert_String_MD5(string s)
        {
            byte[] buf = System.Text.Encoding.Unicode.GetBytes(s);
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(buf);
			// Each of the 16 hash bytes becomes two lowercase hex digits, so the result is always
			// 32 characters long; a byte of 10 becomes "0a".
			return hash.Aggregate (string.Empty, (current, b) => current + String.Format ("{0:x2}", b));
        }

		/// <summary>
		/// Every piece must parse as an int, or int.Parse throws. For example, "1,2,3" with ','
		/// gives [1,2,3], while an empty string splits to one empty piece and throws.
		/// </summary>
		public static List<int> Convert_String_List(string s,char d)
		{
			return s.Split (d).Select (int.Parse).ToList ();
		}




    }
}
