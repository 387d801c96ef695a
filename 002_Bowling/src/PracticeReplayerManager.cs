/*
 * Holds the practice replay UI. On the first enable only, it builds the Fill and Stroke PurClass
 * helpers under each frame's Root.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PracticeReplayerManager : MonoBehaviour
{
    /// <summary>
    /// Guards the one-time setup, so later enables keep the same helpers.
    /// </summary>
    private bool inited;
    public Text PlayerName;
    public PracticeShot[] Frames;
    
    [Serializable]
    public class PracticeShot
    {
        public Toggle MainButton;
        public GameObject Root;
        public Image F, Win, Lose;
        [HideInInspector]
        public PurClass FillPiramide, StrokePiramide;
    }

    public void OnEnable()
    {
        if (inited)
            return;
        foreach (var frame in Frames)
        {
            frame.FillPiramide = new PurClass("Fill", frame.Root);
            frame.StrokePiramide = new PurClass("Stroke", frame.Root);
        }
        inited = true;
    }
}
