/*
 * Fills the pre-match player card with the local alias, TutorialManager.lvl and defaultTex on each
 * enable, then asks LoadAvatar for the player's avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using Bowling;

namespace Bowling.GUI
{
    public class TutorialPreMatch : MonoBehaviour
    {
        public HTHPlayerPrefab player1;

        public Texture defaultTex;
        void OnEnable()
        {
            player1.avatar.texture = defaultTex;
            player1.username.text = Managers.PlayerManager.getAlias();
            player1.lvl.text = TutorialManager.lvl.ToString();
            player1.LoadAvatar(Managers.PlayerManager.PlayerIdentifier());
            player1.SetColor(0);
        }
    }
}
