/*
 * Shows one leading player's name, shortened to Constance.MAX_NAME_LENGTH characters, and that
 * player's score.
 */
using Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class ChallengeRoomTopPlayer : MonoBehaviour
    {
        #region Inspector properties

        [SerializeField] private Text _lblPlayerName;
        [SerializeField] private Text _lblPlayerScore;

        #endregion

        #region Public

        public void SetPlayerName(string name)
        {
            // Math.Min keeps Substring in range when the name is shorter than the limit.
            _lblPlayerName.text = name.Substring(0, Mathf.Min(name.Length, Constance.MAX_NAME_LENGTH));
        }

        public void SetPlayerScore(uint score)
        {
            _lblPlayerScore.text = score.ToString();
        }
        #endregion
    }
}
