/*
 * Holds a profile card's text, label image and medal sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCard : MonoBehaviour
{
    public Text txt;
    public Image Label;
    public Sprite gold;
    public Sprite silver;
}
