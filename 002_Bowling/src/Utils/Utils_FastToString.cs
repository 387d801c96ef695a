/*
 * Writes vectors and quaternions as text and parses them back. Both directions go through one
 * formatter and one parser, so the two sides always agree on the format.
 */
using System.Globalization;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Vectors and rotations as plain text: their components in invariant culture joined by ';',
    /// e.g. "1.5;0;-2" for a Vector3 and "0;0;0;1" for Quaternion.identity.
    /// </summary>
    public static class Utils_FastToString
    {
        public static string GetStrFromVector3(Vector3 v)
        {
            return Join(v.x, v.y, v.z);
        }

        public static string GetStrFromQuaternion(Quaternion q)
        {
            return Join(q.x, q.y, q.z, q.w);
        }

        public static Vector3 GetVectorFromStr(string s)
        {
            float[] c = Split(s);
            // A string with fewer than three parts throws IndexOutOfRangeException here, and any
            // further parts are parsed but dropped.
            return new Vector3(c[0], c[1], c[2]);
        }

        public static Quaternion GetQuaternionFromStr(string s)
        {
            float[] c = Split(s);
            return new Quaternion(c[0], c[1], c[2], c[3]);
        }

        private static string Join(params float[] values)
        {
            string[] parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            return string.Join(";", parts);
        }

        private static float[] Split(string s)
        {
            string[] parts = s.Split(';');
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            return values;
        }
    }
}
