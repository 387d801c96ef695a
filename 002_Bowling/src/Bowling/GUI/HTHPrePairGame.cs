/*
 * Drives the head-to-head pre-match screen. Init hides top-menu controls, logs the prematch event
 * and picks the ready delay. It then fills both player panels from the match data and either plays
 * or suppresses the intro animations, depending on whether the match is a challenge. StartTexting
 * computes and formats the stake and schedules SendReady, which reports readiness to the game
 * manager after the delay. Hide restores the top menu, clears the price and rewinds the animated
 * children of both animation roots.
 */
namespace Bowling.GUI
{
    using Models;
    using Parser;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class HTHPrePairGame : FloatinMenuWnd
    {
        public UnityEvent OnInit;
        public UnityEvent OnHide;

        public HTHPlayerPrefab player1;
        public HTHPlayerPrefab player2;

        public Texture defaultTex;

        public GameObject AnimationTop;

        public GameObject AnimationBottom;

        public GameObject PriceBox;

        public Animator MainAnimator;

        public Text price;
        public Text totalSumLabel;

        private int bet;

        private float animTime = 0.5f;
        private float delay = 3f;

        public override void connectionStateChange()
        {
        }

        public void StartTexting()
        {
            // A positive bet is doubled for the displayed pot, so a bet of 500 shows 1 000; with
            // no bet, the room's prize is looked up by the match's room id.
            if (Managers.Bowling.BowlingGameManager.MachDate.bet > 0)
                bet = Managers.Bowling.BowlingGameManager.MachDate.bet * 2;
            else
                bet = RoomParser.room_date_dic[Managers.Bowling.BowlingGameManager.MachDate.room_id].r_prize;

            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NumberGroupSeparator = " ";

            // Values from 10000 upward are shown in whole thousands using integer division, so
            // 25500 reads 25K; smaller values use a space as the group separator, so 9500 reads 9
            // 500.
            if (bet >= 10000)
                price.text = string.Format("{0}K", bet / 1000);
            else price.text = bet.ToString("#,0", numberFormatInfo);

            // The delay is set in Init before this call, so this schedule uses 3 seconds for a
            // normal match and 0.1 for a challenge.
            this.BetterInvoke(this.SendReady, delay);
        }

        public override void Hide()
        {
            // Turns the top-menu holders back on after Init switched the store and profile
            // controls off.
            floatingMenu.TopMenuHolder.SwitchAllHolders(true);
            price.text = " ";
            DeactivateAnimation();
            OnHide.Invoke();
        }

        private void DeactivateAnimation()
        {
            // Each child Animator is rewound to the start of layer 0 before being deactivated, so
            // the next activation plays from the beginning; children without an Animator are left
            // as they are.
            for (int i = 0; i < AnimationTop.transform.childCount; i++)
            {
                Animator anim = AnimationTop.transform.GetChild(i).GetComponent<Animator>();
                if (anim != null)
                {
                    anim.Play(0, 0, 0);
                    anim.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < AnimationBottom.transform.childCount; i++)
            {
                Animator anim = AnimationBottom.transform.GetChild(i).GetComponent<Animator>();
                if (anim != null)
                {
                    anim.Play(0, 0, 0);
                    anim.gameObject.SetActive(false);
                }
            }
        }

        public override void Init()
        {
            floatingMenu.TopMenuHolder.SwitchStoreControlForChips(false);
            floatingMenu.TopMenuHolder.SwitchStoreControlForCoins(false);
            floatingMenu.TopMenuHolder.SwitchHolderForProfile(false);

            Dictionary<TypeData, object> Data = new Dictionary<TypeData, object>();
            Data.Add(TypeData.PREMATCH, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, Data);
            // The delay for the current match is set before StartTexting schedules Ready.
            delay = Managers.Bowling.BowlingGameManager.IsChallengeGame ? 0.1f : 3f;
            StartTexting();

            OnInit.Invoke();
            MainAnimator.StopPlayback();
            // Player slots are numbered 1 and 2 and used as array index minus one; our slot
            // defaults to 1 and the opponent to 2 unless the match data lists player ids.
            int our = 1;
            int opp = 2;

            if (Managers.Bowling.BowlingGameManager.MachDate != null && Managers.Bowling.BowlingGameManager.MachDate.ply_id != null)
            {
                our = Managers.Bowling.BowlingGameManager.getOurPlayerNumber();
                opp = (our == 2) ? 1 : 2;
            }

            player1.avatar.texture = defaultTex;
            player2.avatar.texture = defaultTex;

            // Panel 1 always shows the local player from PlayerManager; only panel 2 reads the
            // opponent's entries from the match arrays.
            player1.username.text = Managers.PlayerManager.getAlias();
            player1.lvl.text = Managers.PlayerManager.GetPlayerLevel().ToString();
            player1.LoadAvatar(Managers.PlayerManager.PlayerIdentifier());

            player2.LoadAvatar(Managers.Bowling.BowlingGameManager.MachDate.ply_id[opp - 1]);
            player2.username.text = Managers.Bowling.BowlingGameManager.MachDate.ply_Alias[opp - 1];
            player2.lvl.text = Managers.Bowling.BowlingGameManager.MachDate.player_level[opp - 1].ToString();

            // Card types other than the three listed leave the panel colour unchanged.
            switch (Managers.Bowling.BowlingGameManager.MachDate.player_card[our - 1])
            {
                case ServiceType.None: player1.SetColor(HTHPlayerPrefab.TYPE.DEF); break;
                case ServiceType.CombinedGold: player1.SetColor(HTHPlayerPrefab.TYPE.GOLD); break;
                case ServiceType.CombinedSilver: player1.SetColor(HTHPlayerPrefab.TYPE.SILVER); break;
            }
            switch (Managers.Bowling.BowlingGameManager.MachDate.player_card[opp - 1])
            {
                case ServiceType.None: player2.SetColor(HTHPlayerPrefab.TYPE.DEF); break;
                case ServiceType.CombinedGold: player2.SetColor(HTHPlayerPrefab.TYPE.GOLD); break;
                case ServiceType.CombinedSilver: player2.SetColor(HTHPlayerPrefab.TYPE.SILVER); break;
            }

            // Challenge matches skip the intro: the main animator is disabled, animated children
            // are rewound and hidden, and the stake display is hidden; normal matches restart the
            // main animation from its default state.
            if (Managers.Bowling.BowlingGameManager.IsChallengeGame)
            {
                MainAnimator.enabled = false;
                DeactivateAnimation();

                if (PriceBox != null)
                {
                    PriceBox.SetActive(false);
                }

                AnimationTop.SetActive(false);
                AnimationBottom.SetActive(false);
                price.gameObject.SetActive(false);
                totalSumLabel.gameObject.SetActive(false);
            }
            else
            {
                MainAnimator.enabled = true;
                MainAnimator.Play(0);
                AnimationTop.SetActive(true);
                AnimationBottom.SetActive(true);
                price.gameObject.SetActive(true);
                totalSumLabel.gameObject.SetActive(true);
            }
        }

        private void SendReady()
        {
            Debug.Log("send ready");
            // Readiness is reported only for an authorized player; the debug log runs either way.
            if (Managers.PlayerManager.isPlayerAuthorized)
            {
                Managers.Bowling.BowlingGameManager.readyForAGame();
            }

            // For challenges, the animations and price box are hidden again when the short ready
            // delay ends.
            if (Managers.Bowling.BowlingGameManager.IsChallengeGame)
            {
                DeactivateAnimation();
                if (PriceBox != null)
                {
                    PriceBox.SetActive(false);
                }
            }
        }

        private void BowlingGameManager_IsGameFindReciver(int obj)
        {
        }

        public override void Refresh()
        {
        }
    }
}
