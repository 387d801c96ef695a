using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Dictionaries as "key:value|key:value" text, the form of the server's statistic payloads.
    /// </summary>
    public static class DicToStr
    {
        /// <summary>
        /// An empty string gives an empty dictionary; a repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, int> StrIntDic(string text)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            if (string.IsNullOrEmpty(text))
                return result;
            foreach (string pair in text.Split('|'))
            {
                int colon = pair.LastIndexOf(':');
                result[pair.Substring(0, colon)] = int.Parse(pair.Substring(colon + 1));
            }
            return result;
        }
    }
}
