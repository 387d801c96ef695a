/*
 * Shows the tutorial match card for the player and ROOKIE BOT. It then counts the price text up to
 * priceValue and hands control back to TutorialManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Bowling;

namespace Bowling.GUI
{
    public class TutorialMatch : MonoBehaviour
    {
        public string animTrigger;

        public HTHPlayerPrefab player1, player2;

        public Texture defaultTex;
        public Texture BotTex;

        public const int priceValue = 100;

        public Text price;

        float animTime = 0.5f;
        float delay = 0.5f;

        /// <summary>
        /// Resets both cards on each enable: the player gets the alias, TutorialManager.lvl and an
        /// avatar, the bot gets level 1, and the price starts at 0.
        /// </summary>
        void OnEnable()
        {
            player1.avatar.texture = defaultTex;
            player1.username.text = Managers.PlayerManager.getAlias();
            player1.lvl.text = TutorialManager.lvl.ToString();
            player1.LoadAvatar(Managers.PlayerManager.PlayerIdentifier());
            player1.SetColor(0);
            player2.avatar.texture = BotTex;
            player2.username.text = TutorialManager.BOTNAME;
            player2.lvl.text = "1";
            player2.SetColor(0);
            price.text = "0";
        }

        public IEnumerator Texting()
        {
            NumberFormatInfo nfo = new NumberFormatInfo();
            // With a space as group separator, a value of 1000 would read "1 000".
            nfo.NumberGroupSeparator = " ";

            float t = 0;
            while (t < animTime)
            {
                t += Time.deltaTime;
                // Counts from 0 toward priceValue over animTime; for example, t = 0.25 gives
                // RoundToInt(100 * 0.25 / 0.5) = 50. The clamp covers the last frame, where t can
                // pass animTime.
                int priceint = Mathf.RoundToInt(100 * t / animTime);
                if (priceint > priceValue)
                {
                    priceint = priceValue;
                }
                price.text = priceint.ToString("#,0",nfo);
                yield return null;
            }
            price.text = priceValue.ToString("#,0", nfo);
            this.BetterInvoke(this.Finish, delay);
        }

        /// <summary>
        /// Advances the tutorial's current step through the static TutorialManager instance.
        /// </summary>
        public void Finish()
        {
            TutorialManager._instance.ApplyState();
        }

        public void StartTexting()
        {
            StartCoroutine(Texting());
        }
    }
}
