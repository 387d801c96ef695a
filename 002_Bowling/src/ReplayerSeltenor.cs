/*
 * Drives a replay panel of crown toggles and frame entries. On the first enable it builds the
 * back, fill and stroke PurClass objects for every frame from that frame's Root. ChangeColor
 * recolors each frame's back images through those objects, so it needs OnEnable to have run first.
 */
using UnityEngine;

public class ReplayerSeltenor : MonoBehaviour
{
    [System.Serializable]
    public class PracticeShot
    {
        public UnityEngine.UI.Toggle      MainButton;
        public UnityEngine.UI.Image       F;
        public UnityEngine.UI.Image       Win;
        public UnityEngine.UI.Image       Lose;
        public GameObject                 Root;
        [HideInInspector] public PurClass FillPiramide;
        [HideInInspector] public PurClass StrokePiramide;
        [HideInInspector] public PurClass BackPiramide;
    }

    public int CurrentCrown;
    public UnityEngine.UI.Text PlayerName;
    public GameObject[] Crowns;
    public PracticeShot[] Frames;
    
    public GameObject[] CrownsLabelsActive;
    public Color[] PiramideColor;
    

    /// <summary>
    /// Ensures the PurClass objects are built only once; later re-enables keep the existing ones.
    /// </summary>
    private bool inited;

    public void DeactiveAll()
    {
        foreach (GameObject element in Crowns)
        {
            // Each Crowns object is expected to carry a Toggle component.
            element.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
        }
        foreach (PracticeShot element in Frames)
        {
            element.MainButton.isOn = false;
        }
    }

    /// <summary>
    /// ColorID indexes PiramideColor, so it must be below that array's length.
    /// </summary>
    public void ChangeColor(int ColorID)
    {
        foreach (PracticeShot element in Frames)
        {
            // Position is walked as a set of Images, each receiving the chosen color.
            foreach (UnityEngine.UI.Image img in element.BackPiramide.Position)
            {
                img.color = PiramideColor[ColorID];
            }
        }
    }

    public void OnEnable()
    {
        if (!inited)
        {
            foreach (PracticeShot element in Frames)
            {
                element.BackPiramide = new PurClass("BackFill", element.Root);
                element.FillPiramide = new PurClass("Fill", element.Root);
                element.StrokePiramide = new PurClass("Stroke", element.Root);
            }
            inited = true;
        }
    }
}
