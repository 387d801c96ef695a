/*
 * Each time it is enabled, it parses txt as JSON with a values string list and shows one random
 * entry in label, with line feeds turned into platform newlines.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TipsManager : MonoBehaviour {

    public TextAsset txt;
    private List<string> tips;
    public Text label;

    [Serializable]
    public class Parser
    {
        public List<string> values;
    }



    public void OnEnable()
    {
        tips = JsonUtility.FromJson<Parser>(txt.text).values;
        Debug.Log(tips);
        label.text = tips[UnityEngine.Random.Range(0, tips.Count)].Replace("\n", Environment.NewLine);
    }
}
