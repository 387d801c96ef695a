/*
 * Base for score monitors: empty virtual Manage and UpdateIndication that FourFrames and
 * FiveFrames override.
 */
using UnityEngine;

namespace Bowling.GUI {
    public class IFrames : MonoBehaviour {

        public virtual void Manage(bool isPlayer1, Game[] games, GameType gameType, int our_player_num) {

        }

        public virtual void UpdateIndication(float curVal, float maxVal) {

        }
    }
}
