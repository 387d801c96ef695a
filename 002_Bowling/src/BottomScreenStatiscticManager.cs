/*
 * Holds inspector containers for statistics panels: one Compit group and two SelteNor groups, one
 * of them for practice. The StatisticType enum names the same three kinds, and UpdateCompit has an
 * empty body.
 */
using UnityEngine;

public class BottomScreenStatiscticManager : MonoBehaviour
{
    public GameObject NickName;
    public Compit compit;
    public SelteNor seltenor;
    public SelteNor seltenorpractice;
    public enum StatisticType
    {
        Compit,
        Seltenor,
        SeltenorPractice
    }

    [System.Serializable]
    public class Compit
    {
        public GameObject Root;
        public GameObject[] CompitLabels;
        public Compit()
        {

        }
        public void UpdateCompit()
        {

        }


    }
    /// <summary>
    /// Inspector holder for the seltenor labels and fill lines; UpdateSeltenor has no body.
    /// </summary>
    [System.Serializable]
    public class SelteNor
    {
        public GameObject Root;
        public GameObject[] SeltenorLabels;
        public GameObject[] SeltenorFillLines;
        public SelteNor()
        {

        }
        public void UpdateSeltenor()
        {

        }
    }
}
