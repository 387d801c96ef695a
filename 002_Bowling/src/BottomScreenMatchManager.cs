/*
 * Holds inspector references for the match bottom panel: avatar blocks, a waiting object, text and
 * root objects for each match stage, and three arrays of coin groups. No behavior runs here beyond
 * the Coins constructor.
 */
using UnityEngine;

public class BottomScreenMatchManager : MonoBehaviour
{
    public uGUIAvatarBlock[] PlayerAvatar;
    public GameObject WaitingForOpponent;
    public MatchType matchtype;
    public GameObject TextTop;
    public GameObject TextCenter;

    public GameObject RootMatch;
    public GameObject RootSemifinal;
    public GameObject RootFinal;
    public GameObject RootCoins;

    public Coins[] Center;
    public Coins[] Player1Win;
    public Coins[] Player2Win;

    public enum MatchType
    {
        Match,
        Semifinal,
        Final
    }
    [System.Serializable]
    public class Coins
    {
        public GameObject Root;
        [HideInInspector]
        public GameObject[] coins;
        /// <summary>
        /// Looks up the five named children under the given Root and stores them in the order
        /// listed; Transform.Find returns null for a missing child, and reading gameObject from it
        /// then throws.
        /// </summary>
        public Coins(GameObject Root)
        {
            this.coins = new GameObject[5];
            this.coins[0] = Root.transform.Find("fishki_2").gameObject;
            this.coins[1] = Root.transform.Find("fishki_5").gameObject;
            this.coins[2] = Root.transform.Find("fishki_10").gameObject;
            this.coins[3] = Root.transform.Find("fishki_25").gameObject;
            this.coins[4] = Root.transform.Find("fishki_50").gameObject;
        }
    }
}
