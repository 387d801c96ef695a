using UnityEngine;

namespace Bowling.GUI
{
    /// <summary>
    /// Star and frame of the player's picture by card colour: 0 basic, 1 silver, 2 gold.
    /// </summary>
    public class UserPicStarManager : MonoBehaviour
    {
        /// <summary>
        /// One object per colour, in colour order; only the chosen one is shown.
        /// </summary>
        public GameObject[] stars;

        public void SetColor(int clr)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i == clr);
            }
        }
    }
}
