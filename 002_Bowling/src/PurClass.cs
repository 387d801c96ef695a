/*
 * Wraps ten Image objects found by name under a Root and toggles them on and off to show pin
 * states.
 */
using UnityEngine;
using UnityEngine.UI;


public class PurClass
{
    public Image[] Position;
    /// <summary>
    /// Expects a child called name under Root with children named "1" to "10"; a missing one makes
    /// Find return null and the lookup throw.
    /// </summary>
    public PurClass(string name,GameObject Root) {
           Position= new Image[10];
            for (int i = 1; i < 11; i++)
            {
                Position[i-1] = Root.transform.Find(name).Find(i.ToString()).GetComponent<Image>();
            }

    }
    public static void updatePositionIndication(PurClass Pyramide, PurClass PyramideShoted, bool[] bb,bool[] before_)
    {
    bool[] before = before_;
    bool isTrue = true;
    foreach (bool anim in before)
    {
        if (anim == false)
        {
            isTrue = false;
        }
    }
    // If every entry of before_ is true, a fresh all-false array is used, so a full previous rack
    // shows no stroke images; the caller's array is not changed.
    if (isTrue)
    {
        before = new bool[before_.Length];
        for (int pp = 0; pp < before.Length; pp++)
        {
            before[pp] = false;

        }

    }

    // bb and before each need at least ten entries, one for each image.
    for (int i = 0; i < Pyramide.Position.Length; i++)
    {

        Pyramide.Position[i].gameObject.SetActive(bb[i]);
    }

    for (int i = 0; i < PyramideShoted.Position.Length; i++)
    {
        PyramideShoted.Position[i].gameObject.SetActive(before[i]);

    }

}

}
