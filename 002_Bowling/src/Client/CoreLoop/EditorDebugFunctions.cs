/*
 * Debug helper that is not a MonoBehaviour, so something else must call its Update each frame.
 * Constructing it hooks successful player login, so every login requests challenge info. Pressing
 * Q sends that same request without a login, and A sends three test purchases to analytics.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;
using Managers.Bowling;
using Client.CoreLoop;


namespace Client.CoreLoop
{
    public class EditorDebugFunctions
    {
       /// <summary>
       /// Latches after the first play request, so later challenge data does not start another
       /// game.
       /// </summary>
       private bool f;

        public EditorDebugFunctions()
        {
            Receiver.PlayerReceiver.plyLoginSuccessfully += OnConnectedToServer;
        }

        private void OnConnectedToServer(int n, string p)
        {
            ChallengeManager.RequestChallengeInfo();
        }

        private void OnGetChallengeInfo(List<Models.mdl_Protocol_Challenge_Data> data)
        {
            // Null or empty challenge lists are ignored, and only the first active challenge is
            // played.
            if (data != null && data.Count > 0 && !f)
            {
               var list = ChallengeManager.GetActiveChallenges();
               Debug.Log(list[0].buy_in_chips +"  "+list[0].extra_game_price);
               ChallengeManager.RequestPlayGame(list[0].id);
                f = true;
            }
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                OnConnectedToServer(0, string.Empty);
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                ClientAnalitics.Instance.TestPurchase(2.0f, 0.0f);
                ClientAnalitics.Instance.TestPurchase(5.0f, 10.0f);
                ClientAnalitics.Instance.TestPurchase(100.0f, 100.0f);
            }
        }

        public void FixedUpdate()
        {

        }
    }
}
