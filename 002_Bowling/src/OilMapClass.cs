/*
 * Serializable oil pattern data, with a text asset for the matrix and XML export of its
 * descriptive fields.
 */
using UnityEngine;
[System.Serializable]
public class OilMapClass
{
    public string name;
    public float lenght;
    public string longOilName;
    public string oilDescription;
    public float volume;

    [HideInInspector]
    public float[,] m_oil_map_oil;

    [HideInInspector]
    public float[,] m_oil_map_oil_backup;

    public TextAsset oilMatrix;

    /// <summary>
    /// Builds one self-closing oil element. lenght is rounded to a whole number, so 38.6 gives 39,
    /// and volume keeps two decimals. oilMatrix must be set, since its name is read.
    /// </summary>
    public string toXMLString()
    {
        string s = "<oil name = \"" + name + "\" lenght = \"" + lenght.ToString("0")
             + "\" longOilName = \"" + longOilName + "\" oilDescription = \"" + oilDescription
             + "\" volume = \"" + volume.ToString("0.00")
             + "\" oilMatrix = \"" + oilMatrix.name + "\" />";
        return s;
    }
}
