/*
 * Declares a country record (two-letter code, name, official name) and a static holder with one
 * string field and a list of such records.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Country
{
    public class Parametrs
    {
        public string code2l;
        public string name;
        public string official_name;
    }

    public static class CountryParser
    {
        public static string jsonText = "country_list";
        public static List<Parametrs> ListOfCountries;
    }

}
