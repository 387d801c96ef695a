/*
 * Keeps a queue of modal popups on one overlay canvas. Each Create or Show method clones a prefab
 * under root, sets its Show flag, and lets popupmanage place it: a popup with Show set lands at
 * the origin if no earlier queued popup has Show, and every other popup is parked off-screen at x
 * 5000. The popup is then appended to PopupList, and its buttons are wired to remove it, destroy
 * it and call closePopupAction. closePopupAction brings the first queued popup with Show forward,
 * or turns off the blur and the parent canvas when there is none. Most Create methods return early
 * while a popup of the same type is already queued, and the floating menu's show event turns the
 * whole layer on or off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Bowling;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using Models;
using Managers;
using Receiver;
using Common;

namespace Bowling.GUI
{
    /// <summary>
    /// Other windows reach it through Singleton&lt;PopupController&gt;.Instance.
    /// </summary>
    public class PopupController : Singleton<PopupController>
    {
        /// <summary>
        /// Entries that findPopup searches by type.
        /// </summary>
        public List<PopupData> data;

        /// <summary>
        /// A background object that is active while a visible popup is being shown.
        /// </summary>
        public GameObject blur;

        [SerializeField]
        public FloatingMenu menu;

        /// <summary>
        /// Each of the following prefab references is cloned by the matching Create method. The
        /// prefabs themselves are never shown or destroyed.
        /// </summary>
        public PopupExpiredCard expired;

        public PopupBuy buyManager;

        public PopupBuyRackspotSlot buyAdditionalRackspotSlot;

        public DailyManager dailyManager;

        public PopupNoStrengthArsenal noStrengthArsenalManager;
        public PopupNoStrengthProshop noStrengthArsenalProshop;

        public PopupNoMoney noMoneyManager;

        public PopupGloves glovesPopup;
        public PopupMinLevel minLevel;
        public PopupBought bougthPopup;
        public PopupTech techPopup;
        public PopupBoughtCards boughtCards;
        public PopupNewLevel newLevel;
        public PopupUpdateStyle updateStyle;
        public PopupNoBalls noBalls;
        public PopupClean clean;
        public PopupDeleteFriends deletefriends;
        public PopupGift gift;
        public PopupHTML popuphtml;
        public PopupHTHResult HTHResultPopup;
        public PopupGetFriendsReward reward;
        public PopupNewStyle newStyle;
        public PopupTellFriends share;
        public PopupRateUs rateus;
        public PopupNewGoldCard gold;
        public TaskCompletePopup taskComplete;
        public SkipWarnPopup skipWarn;
        public PopupSimpleCongrats simpleCongrats;
        public PopupChallengeReward challengeRewards;
        public PopupChallengePostGame challengePostGame;

        /// <summary>
        /// Queued popups in creation order. The first entry with Show set is the one displayed at
        /// the origin. The floating menu handler looks only at entry 0.
        /// </summary>
        public List<IPopup> PopupList;

        /// <summary>
        /// The parent of every cloned popup. popupmanage and closePopupAction set positions
        /// relative to it.
        /// </summary>
        public GameObject root;
        /// <summary>
        /// Passed to HTML popups as their target camera.
        /// </summary>
        public Camera FloatingMenuCamera;

        /// <summary>
        /// Per-type flags read by showPopup. loadShowPopupState creates the dictionary empty, so
        /// every type currently reports true.
        /// </summary>
        private Dictionary<PopupType, bool> showPopupDct;

        public void OnEnable()
        {
            // Runs against whatever list is left from before. The list is then replaced by an
            // empty one, so popups from an earlier enable are no longer tracked.
            closePopupAction();
            PopupList = new List<IPopup>();
            PlayerReceiver.dailyRevardAvailable += PlayerReceiver_DailyRevardAvailable;
            FloatingMenu.showFloatingMenu += FloatingMenu_showFloatingMenu;
            loadShowPopupState();
        }

        /// <summary>
        /// When the floating menu is shown, the head popup is reactivated along with the canvas and
        /// blur, but only if that popup has Show. When the menu is hidden, the blur goes off,
        /// PopupClean popups are discarded and the canvas is switched off. With an empty queue
        /// nothing changes.
        /// </summary>
        private void FloatingMenu_showFloatingMenu(bool show)
        {
            if (PopupList.Count > 0)
            {
                if(show)
                {
                    if (PopupList[0].Show)
                    {
                        if (!PopupList[0].gameObject.activeSelf)
                        {
                            PopupList[0].gameObject.SetActive(true);
                        }
                        if (transform.parent.GetComponent<Canvas>() != null)
                        {
                            transform.parent.GetComponent<Canvas>().enabled = true;
                            transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
                        }
                        blur.SetActive(true);
                    }
                }
                else
                {
                    blur.SetActive(false);
                    DisablePopups();
                    if (transform.parent.GetComponent<Canvas>() != null)
                    {
                        transform.parent.GetComponent<Canvas>().enabled = false;
                        transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes and destroys only PopupClean popups and runs each one's closeAction first. They
        /// are gathered into a separate list because removing items from PopupList inside the
        /// foreach over it would throw. closePopupAction is not called here.
        /// </summary>
        public void DisablePopups()
        {
            List<IPopup> l = new List<IPopup>();
            foreach (IPopup item in PopupList)
            {
                if (item is PopupClean)
                {
                    l.Add(item);
                }
            }

            foreach (IPopup item in l)
            {
                PopupList.Remove(item);
                if (item.closeAction != null)
                {
                    item.closeAction();
                }
                Destroy(item.gameObject);
            }
        }

        public void OnDisable()
        {
            // These are static events, so the handlers have to be removed here or the events keep
            // calling into a disabled controller.
            PlayerReceiver.dailyRevardAvailable -= PlayerReceiver_DailyRevardAvailable;
            FloatingMenu.showFloatingMenu -= FloatingMenu_showFloatingMenu;
            saveShowPopupState();
        }
        
        /// <summary>
        /// Unlike most Create methods, this one has no duplicate check, so repeated calls queue
        /// several copies.
        /// </summary>
        public void CreateNewGold()
        {
            IPopup popup = Instantiate(gold.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            // SetParent keeps the world transform by default, which is why the local scale is
            // reset to 1 once the popup is under root.
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            // popupmanage has to run before the popup is added to the queue, because it checks
            // whether an earlier queued popup with Show exists. Adding the popup first would make
            // it find itself.
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);

            PopupList.Add(popup);

            PopupNewGoldCard popupManager = popup.GetComponent<PopupNewGoldCard>();
            // On close, the popup's own closeAction runs before the object is destroyed and the
            // next popup is surfaced.
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                if (popupManager.closeAction != null)
                {
                    popupManager.closeAction();
                }
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Uses the Instantiate overload that takes a parent, so no separate reparenting step is
        /// needed. A winning place gets a sorted copy of its rewards, which leaves the original
        /// reward list in its order. Any other place hides the rewards, and both kinds of result
        /// show the place in the status line.
        /// </summary>
        public void CreateChallengeReward(mdl_Protocol_Completed_Challenge reward, Action acceptAction = null)
        {
            PopupChallengeReward popup = Instantiate(challengeRewards, Vector3.zero, Quaternion.identity, root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);

            string messageTitle = string.Format(ChallengeManager.CHALLENGE_REWARD_TITLE_FORMAT, reward.challengeName);
            popup.SetMessage(messageTitle);

            string messageStatus = string.Empty;

            if (ChallengeManager.IsWinnerPlace(reward.placeReward))
            {
                popup.SwitchRewards(true);

                List<mdl_Procotol_Challenge_Reward> rewards = new List<mdl_Procotol_Challenge_Reward>(reward.placeReward.rewards);
                rewards.Sort(ChallengeManager.RewardComparer);
                popup.SetupChallengeRewards(rewards);

                messageStatus = string.Format(ChallengeManager.CHALLENGE_REWARD_STATUS_WINNER_FORMAT, reward.placeReward.place);
            }
            else
            {
                popup.SwitchRewards(false);

                messageStatus = string.Format(ChallengeManager.CHALLENGE_REWARD_STATUS_FORMAT, reward.placeReward.place);
            }
            // The ranks are passed in the order the completed challenge record holds them.
            popup.SetTopPlayers(reward.challengeRatingTable.ranks);
            popup.SetStatus(messageStatus);

            // The caller's acceptAction runs before the popup is destroyed and the next queued
            // popup is shown.
            popup.SetCallback(delegate
            {
                PopupList.Remove(popup);
                if (acceptAction != null)
                {
                    acceptAction();
                }
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// A one-button message popup. The optional callback runs when it is dismissed.
        /// </summary>
        public void CreateSimpleCongrats(string message, Action callback = null)
        {
            PopupSimpleCongrats popup = Instantiate(simpleCongrats, Vector3.zero, Quaternion.identity, root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            popup.SetMessage(message);

            popup.SetCallback(delegate
            {
                PopupList.Remove(popup);
                if (callback != null)
                {
                    callback();
                }
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Shows the rating table after a challenge game. Closing only dequeues it and tells no
        /// caller.
        /// </summary>
        public void CreateChallengeMatchComplete(string challengeName, mdl_Protocol_Rating_Table rating)
        {
            PopupChallengePostGame popup = Instantiate(challengePostGame, Vector3.zero, Quaternion.identity, root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);

            popup.SetLeaderboard(rating);

            popup.SetCloseCallback(delegate
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// The coin and chip strings are shown as given. The type decides which caption is visible,
        /// and any other type leaves both captions as the prefab has them.
        /// </summary>
        public void Createreward(string coins, string chips, PopupGetFriendsReward.PopupData type)
        {
            IPopup popup = Instantiate(reward.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            PopupList.Add(popup);
            PopupGetFriendsReward popupManager = popup.GetComponent<PopupGetFriendsReward>();
            popupManager.Coins.text = coins;
            popupManager.Chips.text = chips;
            switch(type)
            {
                case PopupGetFriendsReward.PopupData.Friends:
                    popupManager.NewFriendsTxt.enabled = true;
                    popupManager.NewLevelTxt.enabled = false;
                    break;
                case PopupGetFriendsReward.PopupData.NewLevel:
                    popupManager.NewFriendsTxt.enabled = false;
                    popupManager.NewLevelTxt.enabled = true;
                    break;
            }
            popup.gameObject.SetActive(false);
            // Switching the object off and back on makes Unity run its OnEnable again, now with
            // the texts already set.
            popup.gameObject.SetActive(true);
            popupManager.btn.onClick.AddListener(delegate ()
            {
                // Closing clears the stashed friends or the stashed balance, matching the caption
                // that was shown.
                switch (type)
                {
                    case PopupGetFriendsReward.PopupData.Friends:
                        PlayerManager.CleanStashedFriends();
                        break;
                    case PopupGetFriendsReward.PopupData.NewLevel:
                        PlayerManager.CleanStashedBalance();
                        break;
                }
                if (popupManager.closeAction != null)
                {
                    popupManager.closeAction();
                }
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// At most one clean popup can be queued. act becomes the popup's closeAction, so it runs
        /// both when the button closes it and when DisablePopups discards it.
        /// </summary>
        public void CreateClean(Action act)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupClean>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(clean.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupClean popupManager = popup.GetComponent<PopupClean>();

            popupManager.closeAction = act;
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                if (popupManager.closeAction != null)
                {
                    popupManager.closeAction();
                }
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateDeleteFriends(string name, int id)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupExpiredCard>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(deletefriends.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.Show = true;
            popup.transform.SetParent(root.transform);
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupDeleteFriends popupManager = popup.GetComponent<PopupDeleteFriends>();
            // The "#N" placeholder in the label's current text is replaced with the friend's name.
            popupManager.name.text = popupManager.name.text.Replace("#N", name);
            popupManager.Yes.onClick.AddListener(delegate ()
            {
                // Yes removes the friend by id before the popup is dequeued. No only dequeues it.
                popupManager.removeFromFriends(id);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.No.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Created with Show false, so popupmanage parks it off-screen, and closePopupAction skips
        /// it until something sets Show again. A balance type other than chips or coins leaves both
        /// icons hidden.
        /// </summary>
        public void CreateGift(int curent_trans, BalanceType bt)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupGift>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(gift.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = false;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupGift popupManager = popup.GetComponent<PopupGift>();

            popupManager.chips.SetActive(false);
            popupManager.coins.SetActive(false);
            switch (bt)
            {
                case BalanceType.CHIPS:
                    popupManager.chips.SetActive(true);
                    break;
                case BalanceType.COINS:
                    popupManager.coins.SetActive(true);
                    break;
            }

            popupManager.price.text = curent_trans.ToString();
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// The message depends on the style. If it is not maxed and has a next level, a stroker
        /// below level 4 gets the stroker message, and anything else gets the generic one with the
        /// remaining throws, next_throw_lvl - cur_throw (for example 50 - 35 = 15 replaces
        /// "[000]"). A maxed style, or one with no next level, gets the "complete" message. Created
        /// with Show false, like CreateGift.
        /// </summary>
        public void CreateUpdateStyles(mdl_Item_Style style)
        {
            IPopup popup = Instantiate(updateStyle.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = false;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupUpdateStyle popupManager = popup.GetComponent<PopupUpdateStyle>();

            if (!style.isMax && style.next_throw_lvl > 0)
            {
                if (style.spinType == SpinType.STROKER && style.level < 4)
                    popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_style_stroker").Replace("[n]", SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString()));
                else
                    popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_style").Replace("[n]", SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString())).Replace("[000]", (-style.cur_throw + style.next_throw_lvl).ToString());
            }
            else
                popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_style_complete").Replace("[n]", SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString()));

            // The sprite is picked by the spin type's integer value, so the styles array has to
            // follow the enum's order.
            popupManager.style.sprite = popupManager.styles[(int)style.spinType];
            popupManager.btn.onClick.AddListener(delegate ()
            {
                mdl_Item_Style st1 = style;
                // After dismissal, a stroker below level 5 turns on the TapOnBall hint.
                if (st1.spinType == SpinType.STROKER && st1.level < 5) TapOnBall.ShowTapOnBall = true;
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Created with Show false and parked off-screen. Unlike the update popup, it turns on the
        /// TapOnBall hint as soon as it is created.
        /// </summary>
        public void CreateAddStyles(mdl_Item_Style style)
        {
            IPopup popup = Instantiate(newStyle.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = false;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(5000, 0, 0);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            TapOnBall.ShowTapOnBall = true;
            PopupList.Add(popup);
            PopupNewStyle popupManager = popup.GetComponent<PopupNewStyle>();
            
            popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_style_add").Replace("[n]", SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString()));
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// The star count starts at 5. Rating below 3 stars opens a feedback page with the player's
        /// identifier in the query, and 3 stars or more opens the game's store page. Both paths
        /// then close the popup.
        /// </summary>
        public void CreateRateUs()
        {
            IPopup popup = Instantiate(rateus.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupRateUs popupManager = popup.GetComponent<PopupRateUs>();
            popupManager.starsCount = 5;
            popupManager.Cancel.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.Rate.onClick.AddListener(delegate ()
            {
                if (popupManager.starsCount < 3)
                {
                    Application.OpenURL("https://studio-feedback.example/feedback/?uid=" + PlayerManager.PlayerIdentifier());
                }
                else
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=studio.evnomex.bowlingjb");
                }
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateShare()
        {
            IPopup popup = Instantiate(share.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            // Clears the static request flag that CreateNewLevel may have set, so the share prompt
            // is not requested again.
            PopupTellFriends.showPopup = false;
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupTellFriends popupManager = popup.GetComponent<PopupTellFriends>();
            popupManager.no.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.yes.onClick.AddListener(delegate ()
            {
                GeneralSharing.instance.OnShareSimpleText();
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Logs the display event first. Silver or gold chooses the label and which card window the
        /// Yes button opens after the popup closes. For any other service type neither label is
        /// changed and Yes gets no listener. No logs its own event and closes.
        /// </summary>
        public void CreateCardExpired(mdl_Item_Service ss)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupExpiredCard>() != null))
            {
                return;
            }

            Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
            others.Add(TypeData.CC_LOGIN_POPUP_CARDEXPIRED, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, others);

            IPopup popup = Instantiate(expired.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.Show = true;
            popup.transform.SetParent(root.transform);
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupExpiredCard popupManager = popup.GetComponent<PopupExpiredCard>();
            if (ss.actionType == ServiceType.CombinedSilver)
            {
                popupManager.Silver.enabled = true;
                popupManager.Gold.enabled = false;
                popupManager.btnYes.onClick.AddListener(delegate ()
                {
                    Dictionary<TypeData, object> others2 = new Dictionary<TypeData, object>();
                    others2.Add(TypeData.CC_LOGIN_POPUP_CARDEXPIRED_YES, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, others2);
                    PopupList.Remove(popup);
                    Destroy(popup.gameObject);
                    closePopupAction();
                    menu.showWindow(typeof(SilverCardManager));
                });
            }
            if (ss.actionType == ServiceType.CombinedGold)
            {
                popupManager.Silver.enabled = false;
                popupManager.Gold.enabled = true;
                popupManager.btnYes.onClick.AddListener(delegate ()
                {
                    Dictionary<TypeData, object> others2 = new Dictionary<TypeData, object>();
                    others2.Add(TypeData.CC_LOGIN_POPUP_CARDEXPIRED_NO, null);
                    InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, others2);
                    PopupList.Remove(popup);
                    Destroy(popup.gameObject);
                    closePopupAction();
                    menu.showWindow(typeof(GoldenCardManager));
                });
            }
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                Dictionary<TypeData, object> others2 = new Dictionary<TypeData, object>();
                others2.Add(TypeData.CC_LOGIN_POPUP_CARDEXPIRED_NO, null);
                InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, others2);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Opens the arsenal ball window without pushing it onto the window stack, then closes.
        /// </summary>
        public void CreateNoBalls()
        {
            if (PopupList.Exists(x => x.GetComponent<PopupNoBalls>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(noBalls.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.Show = true;
            popup.transform.SetParent(root.transform);
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupNoBalls popupManager = popup.GetComponent<PopupNoBalls>();
            popupManager.btn.onClick.AddListener(delegate ()
            {
                menu.showWindowWithoutStack(typeof(ArsenalBallManager));
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Sends an analytics event named after the level and is created with Show false.
        /// </summary>
        public void CreateNewLevel(int lvl)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupNewLevel>() != null))
            {
                return;
            }

            ClientAnalitics.Instance.LogEvent("level_" + lvl, null);
            IPopup popup = Instantiate(newLevel.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.Show = false;
            popup.transform.SetParent(root.transform);
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupNewLevel popupManager = popup.GetComponent<PopupNewLevel>();
            popupManager.txt.text = lvl.ToString();
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                // The share prompt is requested once per install, only past level 4 and only when
                // the player has a promo code. For example, with level 5, "show_share" at 0 and a
                // code present, the flag is saved as 1 and PopupTellFriends.showPopup is set.
                if (lvl > 4 && PlayerPrefs.GetInt("show_share", 0) == 0 && !string.IsNullOrEmpty(PlayerManager.promocode))
                {
                    PlayerPrefs.SetInt("show_share", 1);
                    PopupTellFriends.showPopup = true;
                }
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateMinLevel(int lvl)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupMinLevel>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(minLevel.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupMinLevel popupManager = popup.GetComponent<PopupMinLevel>();
            // The "[level]" placeholder in the localized text is replaced with the required level.
            popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_60").Replace("[level]", lvl.ToString());
            popupManager.btnOk.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Initialized with the reward id. It is reached from the daily reward event only once the
        /// tutorial is complete.
        /// </summary>
        public void CreateDaily(int id)
        {
            if (PopupList.Exists(x => x.GetComponent<DailyManager>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(dailyManager.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.Show = true;
            popup.transform.SetParent(root.transform);
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            DailyManager popupManager = popup.GetComponent<DailyManager>();
            popupManager.Init(id);
            popupManager.Done.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateBoughtCards(mdl_Shop_Item item)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupBoughtCards>() != null))
            {
                return;
            }

            // The component overload of Instantiate clones the whole object and returns the
            // clone's IPopup.
            IPopup popup = Instantiate(boughtCards.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupBoughtCards popupManager = popup.GetComponent<PopupBoughtCards>();
            // The item is cast to a service item. Labels, text and the close listener are set only
            // for subscription offers of the combined silver or gold service.
            mdl_Shop_Item_Service isS = (mdl_Shop_Item_Service)item;
            if (isS.offerType == OfferType.Subscription)
            {
                if (isS.serviceType == ServiceType.CombinedSilver)
                {
                    popupManager.Silver.enabled = true;
                    popupManager.Gold.enabled = false;
                    popupManager.btn.onClick.AddListener(delegate ()
                    {
                        PopupList.Remove(popup);
                        Destroy(popup.gameObject);
                        closePopupAction();
                    });
                    popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_66");
                }
                if (isS.serviceType == ServiceType.CombinedGold)
                {
                    popupManager.Silver.enabled = false;
                    popupManager.Gold.enabled = true;
                    popupManager.btn.onClick.AddListener(delegate ()
                    {
                        PopupList.Remove(popup);
                        Destroy(popup.gameObject);
                        closePopupAction();
                    });
                    popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_65");
                }
            }
        }

        public void CreateTech(string txt)
        {
            IPopup popup = Instantiate(techPopup.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupTech popupManager = popup.GetComponent<PopupTech>();
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            // The text is set after the listener. Both are in place before any user input can
            // reach the popup.
            popupManager.txt.text = txt;
        }

        /// <summary>
        /// Stretches the popup over root with zero offsets. It starts inactive and is activated
        /// here only when it is the only queued popup; otherwise closePopupAction activates it once
        /// it becomes the first popup with Show. The URL, color and camera are handed to the popup
        /// component.
        /// </summary>
        public void CreateHTML(string url, Color32 color)
        {
            IPopup popup = Instantiate(popuphtml.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            RectTransform rt = popup.gameObject.GetComponent<RectTransform>();
            rt.localScale = new Vector3(1, 1, 1);
            rt.localPosition = Vector3.zero;
            rt.anchoredPosition = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;

            popup.gameObject.SetActive(false);
            PopupList.Add(popup);
            if (PopupList.Count == 1)
            {
                popup.gameObject.SetActive(true);
            }

            PopupHTML popupManager = popup.GetComponent<PopupHTML>();
            popupManager.btn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.Url = url;
            popupManager.color = color;
            popupManager.SetTargetCamera(FloatingMenuCamera);
        }

        /// <summary>
        /// Both handlers here only log the choice with the item name and close the popup.
        /// </summary>
        public void CreateBuyPopup(mdl_Shop_Item item)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupBuy>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(buyManager.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupBuy popupManager = popup.GetComponent<PopupBuy>();
            popupManager.Init(item);
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                others.Add(TypeData.CC_BUY_ITEM_YES, item.itm_name);
                InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, others);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                others.Add(TypeData.CC_BUY_ITEM_NO, item.itm_name);
                InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, others);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Receives both the rack spot item and the ball that prompted it. Like CreateBuyPopup,
        /// both buttons only log and close here.
        /// </summary>
        public void CreateBuyRackspotSlotPopup(mdl_Shop_Item item, mdl_Shop_Item ballItem)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupBuyRackspotSlot>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(buyAdditionalRackspotSlot.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupBuyRackspotSlot popupManager = popup.GetComponent<PopupBuyRackspotSlot>();
            popupManager.Init(item, ballItem);
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                others.Add(TypeData.CC_BUY_ITEM_YES, item.itm_name);
                InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, others);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                others.Add(TypeData.CC_BUY_ITEM_NO, item.itm_name);
                InfoManager.SendEvent(LOG_EVENTS.BUY_ITEM, others);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Logs the display event. Its single OK button closes it.
        /// </summary>
        public void CreateNoStrengthArsenal(mdl_Shop_Item item)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupNoStrengthArsenal>() != null))
            {
                return;
            }

            Dictionary<TypeData, object> others1 = new Dictionary<TypeData, object>();
            others1.Add(TypeData.CC_PROSHOP_BALLS_ARSENAL_POPUP_NOSTRENGTH, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others1);

            IPopup popup = Instantiate(noStrengthArsenalManager.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupNoStrengthArsenal popupManager = popup.GetComponent<PopupNoStrengthArsenal>();
            popupManager.Init(item);
            popupManager.OKbtn.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Yes queues the buy popup while this one is still in the list, so popupmanage parks the
        /// new popup off-screen. Removing this popup and calling closePopupAction then brings the
        /// buy popup to the origin, provided no earlier queued popup has Show.
        /// </summary>
        public void CreateNoStrengthProshop(mdl_Shop_Item item)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupNoStrengthProshop>() != null))
            {
                return;
            }

            Dictionary<TypeData, object> others1 = new Dictionary<TypeData, object>();
            others1.Add(TypeData.CC_PROSHOP_BALLS_POPUP_NOSTRENGTH, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others1);

            IPopup popup = Instantiate(noStrengthArsenalProshop.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupNoStrengthProshop popupManager = popup.GetComponent<PopupNoStrengthProshop>();
            popupManager.Init(item);
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                CreateBuyPopup(item);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateNoMoney(COST_TYPE item)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupNoMoney>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(noMoneyManager.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            // The processing indicator is hidden so it does not stay on top of the message.
            Processing._instance.Hide();
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupNoMoney popupManager = popup.GetComponent<PopupNoMoney>();
            popupManager.Coins.SetActive(false);
            popupManager.Chips.SetActive(false);
            // CT_GAME shows the coins variant and CT_GAME1 the chips variant. Each logs its
            // display and, on Yes, opens the matching buy window and registers the shop entry
            // point for analytics. Any other cost type leaves both icons hidden and Yes without a
            // listener.
            switch (item)
            {
                case COST_TYPE.CT_GAME:
                    {
                        Dictionary<TypeData, object> others1 = new Dictionary<TypeData, object>();
                        others1.Add(TypeData.CC_PROSHOP_POPUP_NOCOINS, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others1);
                        popupManager.btnYes.onClick.AddListener(delegate ()
                        {
                            Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                            others.Add(TypeData.CC_PROSHOP_POPUP_NOCOINS_YES, null);
                            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others);
                            PopupList.Remove(popup);
                            Destroy(popup.gameObject);
                            closePopupAction();
                            menu.showWindow(typeof(BuyCoinsManager));
                            ClientAnalitics.Instance.RegisterForShopping(typeof(BuyCoinsManager), ClientAnalitics.ShopPlaces.NotEnoughCoins);
                        });
                        popupManager.Coins.SetActive(true);
                        popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_2_2");
                    }
                    break;
                case COST_TYPE.CT_GAME1:
                    {
                        Dictionary<TypeData, object> others1= new Dictionary<TypeData, object>();
                        others1.Add(TypeData.CC_PROSHOP_POPUP_NOCHIPS, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others1);
                        popupManager.btnYes.onClick.AddListener(delegate ()
                        {
                            Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                            others.Add(TypeData.CC_PROSHOP_POPUP_NOCHIPS_YES, null);
                            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others);
                            PopupList.Remove(popup);
                            Destroy(popup.gameObject);
                            closePopupAction();
                            menu.showWindow(typeof(BuyChipsManager));
                            ClientAnalitics.Instance.RegisterForShopping(typeof(BuyChipsManager), ClientAnalitics.ShopPlaces.NotEnoughChips);
                        });
                        popupManager.Chips.SetActive(true);
                        popupManager.txt.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_2");
                    }
                    break;
            }
            // No logs the event that matches the cost type and then closes.
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                switch (item)
                {
                    case COST_TYPE.CT_GAME:
                        {
                            Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                            others.Add(TypeData.CC_PROSHOP_POPUP_NOCOINS_NO, null);
                            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others);
                        }
                        break;
                    case COST_TYPE.CT_GAME1:
                        {
                            Dictionary<TypeData, object> others = new Dictionary<TypeData, object>();
                            others.Add(TypeData.CC_PROSHOP_POPUP_NOCHIPS_NO, null);
                            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others);
                        }
                        break;
                }
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Sends equipment, coin, pack and rack spot purchases to the item popup, and combined
        /// silver or gold services to the card popup. Any other type shows nothing.
        /// </summary>
        public void CreateBougth(int obj)
        {
            mdl_Shop_Item it = ConfigManager.getShopItemById(obj);
            switch (it.i_type)
            {
                case SHOP_ITEM_TYPE.SIT_SHOES:
                case SHOP_ITEM_TYPE.SIT_BALL:
                case SHOP_ITEM_TYPE.SIT_COINS:
                case SHOP_ITEM_TYPE.SIT_COINS1:
                case SHOP_ITEM_TYPE.SIT_PINS:
                case SHOP_ITEM_TYPE.SIT_GLOVES:
                case SHOP_ITEM_TYPE.SIT_PACK:
                case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                    CreateBougthItems(obj);
                    break;
                case SHOP_ITEM_TYPE.SIT_SERVICE:
                    mdl_Shop_Item_Service isS = (mdl_Shop_Item_Service)it;
                    if (isS.serviceType == ServiceType.CombinedSilver || isS.serviceType == ServiceType.CombinedGold)
                    {
                        CreateBoughtCards(it);
                    }
                    break;
            }
        }

        /// <summary>
        /// The item is looked up before the duplicate check, which returns early while a
        /// bought-item popup is already queued.
        /// </summary>
        public void CreateBougthItems(int obj)
        {
            mdl_Shop_Item it = ConfigManager.getShopItemById(obj);
            if (PopupList.Exists(x => x.GetComponent<PopupBought>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(bougthPopup.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupBought popupManager = popup.GetComponent<PopupBought>();
            popupManager.Init(it, menu);

            switch (it.i_type)
            {
                case SHOP_ITEM_TYPE.SIT_BALL:
                    // For equipment, Yes goes to the matching arsenal window. If the current
                    // window is the matching pro shop window, the arsenal replaces it without a
                    // stack entry; otherwise it is pushed.
                    popupManager.btnYes.onClick.AddListener(delegate ()
                    {
                        if (menu.cWindow is ProshopBallManager || menu.cWindow is ProshopBallBrandManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalBallManager));
                        }
                        else
                        {
                            menu.showWindow(typeof(ArsenalBallManager));
                        }
                    });
                    break;
                case SHOP_ITEM_TYPE.SIT_PINS:
                    popupManager.btnYes.onClick.AddListener(delegate ()
                    {
                        if (menu.cWindow is ProshopPinManager || menu.cWindow is ProshopBrandPinManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalPinManager));
                        }
                        else
                        {
                            menu.showWindow(typeof(ArsenalPinManager));
                        }
                    });
                    break;
                case SHOP_ITEM_TYPE.SIT_GLOVES:
                    popupManager.btnYes.onClick.AddListener(delegate ()
                    {
                        if (menu.cWindow is ProshopGlovesManager || menu.cWindow is ProshopGlovesBrandManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalGlovesManager));
                        }
                        else
                        {
                            menu.showWindow(typeof(ArsenalGlovesManager));
                        }
                    });
                    break;
                case SHOP_ITEM_TYPE.SIT_SHOES:
                    popupManager.btnYes.onClick.AddListener(delegate ()
                    {
                        if (menu.cWindow is ProshopBootsManager || menu.cWindow is ProshopBootsBrandManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalBootsManager));
                        }
                        else
                        {
                            menu.showWindow(typeof(ArsenalBootsManager));
                        }
                    });
                    break;
                case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                    // For rack spots, Yes only changes window when the current window is a pro
                    // shop ball window.
                    popupManager.btnYes.onClick.AddListener(delegate ()
                    {
                        if (menu.cWindow is ProshopBallManager || menu.cWindow is ProshopBallBrandManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalBallManager));
                        }
                    });
                    break;
            }

            // Added after the type-specific listener, and UnityEvent calls listeners in the order
            // they were added, so navigation happens before the refresh and the close.
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                menu.cWindow.Refresh();
                Destroy(popup.gameObject);
                closePopupAction();
            });

            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                menu.cWindow.Refresh();
                Destroy(popup.gameObject);
                closePopupAction();
            });
            // OK equips the purchase. For a ball it counts the equipped balls and compares them
            // with the open rack slots. If a slot is free, the ball is equipped. If not, and fewer
            // than 10 slots exist, the rack spot item with exactly one more slot is offered
            // together with the ball. For example, with 4 slots it looks for an item with 5.
            popupManager.btnOk.onClick.AddListener(delegate ()
            {
                int res = obj;
                mdl_Shop_Item it1 = ConfigManager.getShopItemById(res);
                List<mdl_Item> tmp = ItemManager.player_inventory.item_list.Values.Where(itm => (itm.item_type == SHOP_ITEM_TYPE.SIT_BALL) && itm.isEquip).ToList();
                int ballsOnSpot = tmp.Count;
                int availableRackspotSlot = ClientItemManager.GetAvailableRackspotSlotCount();
                bool canBuyAdditionalRackspotSlot = availableRackspotSlot < 10;
                // True when a slot is still free. For example, 3 equipped balls and 4 slots give
                // true.
                bool isCapacityReached = ballsOnSpot < availableRackspotSlot;

                switch (it1.i_type)
                {
                    case SHOP_ITEM_TYPE.SIT_BALL:
                        if (isCapacityReached)
                        {
                            ItemManager.EquipItem(ClientItemManager.getItemShop(res)[0].base_ide);
                        }
                        else if (canBuyAdditionalRackspotSlot)
                        {
                            List<mdl_Shop_Item> rackspots = ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_RACKSPOT, true);
                            mdl_Shop_Item_RackSpot rackspot = null;
                            for (int i = 0, count = rackspots.Count; i < count; i++)
                            {
                                rackspot = (mdl_Shop_Item_RackSpot)rackspots[i];
                                if (rackspot.rackSpotsCount - availableRackspotSlot == 1)
                                {
                                    break;
                                }
                                // A candidate that does not match is reset to null, so rackspot is
                                // null after the loop when no item fits.
                                rackspot = null;
                            }
                            if (rackspot != null)
                            {
                                CreateBuyRackspotSlotPopup(rackspot, it1);
                            }
                        }
                        break;
                    case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                        // Equips the ball stored in the static PopupBuyRackspotSlot.ballToEquip,
                        // using the first inventory match for its shop id, marks it equipped, and
                        // clears the static so it is used only once.
                        if (PopupBuyRackspotSlot.ballToEquip != null)
                        {
                            mdl_Item ballToEquip = ClientItemManager.getItemShop(PopupBuyRackspotSlot.ballToEquip.itm_id)[0];
                            if (ballToEquip != null)
                            {
                                ItemManager.EquipItem(ballToEquip.base_ide);

                                mdl_Item_Ball ball = ballToEquip as mdl_Item_Ball;
                                if (ball != null)
                                {
                                    ball.isEquip = true;
                                }
                            }

                            PopupBuyRackspotSlot.ballToEquip = null;
                        }
                        if (menu.cWindow is ProshopBallManager || menu.cWindow is ProshopBallBrandManager)
                        {
                            menu.showWindowWithoutStack(typeof(ArsenalBallManager));
                        }
                        break;
                    case SHOP_ITEM_TYPE.SIT_COINS:
                    case SHOP_ITEM_TYPE.SIT_COINS1:
                        break;
                    // Pack contents are equipped one by one. Balls are equipped only while slots
                    // are free, with the local count rising after each one. Services, coins, packs
                    // and rack spots are skipped, and everything else is equipped. For example,
                    // with 3 of 4 slots used and two balls in the pack, only the first ball is
                    // equipped. The menu is then closed.
                    case SHOP_ITEM_TYPE.SIT_PACK:
                        mdl_Shop_Item_Pack it2 = (mdl_Shop_Item_Pack)it1;
                        foreach (int a in it2.shop_item_id)
                        {
                            mdl_Shop_Item tempB = ConfigManager.getShopItemById(a);
                            if (tempB != null)
                            {
                                switch (tempB.i_type)
                                {
                                    case SHOP_ITEM_TYPE.SIT_BALL:
                                        if (ballsOnSpot < ClientItemManager.GetAvailableRackspotSlotCount())
                                        {
                                            ballsOnSpot++;
                                            ItemManager.EquipItem(ClientItemManager.getItemShop(a)[0].base_ide);
                                        }
                                        break;
                                    case SHOP_ITEM_TYPE.SIT_SERVICE:
                                    case SHOP_ITEM_TYPE.SIT_COINS:
                                    case SHOP_ITEM_TYPE.SIT_COINS1:
                                    case SHOP_ITEM_TYPE.SIT_PACK:
                                    case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                                        break;
                                    default:
                                        ItemManager.EquipItem(ClientItemManager.getItemShop(a)[0].base_ide);
                                        break;
                                }
                            }
                        }
                        menu.closeClick();
                        break;
                    default:
                        ItemManager.EquipItem(ClientItemManager.getItemShop(res)[0].base_ide);
                        break;
                }
                // Runs for every item type, after the type-specific work.
                menu.cWindow.Refresh();
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Logs the display event and initializes the popup with the given balls and gloves.
        /// </summary>
        public void CreateGlove(List<int> balls, int gloves, UnityAction buttonEvent)
        {
            if (PopupList.Exists(x => x.GetComponent<PopupGloves>() != null))
            {
                return;
            }

            Dictionary<TypeData, object> others1 = new Dictionary<TypeData, object>();
            others1.Add(TypeData.CC_PROSHOP_GLOVES_ARSENAL_POPUP_NOSTRENGTH, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, others1);

            IPopup popup = Instantiate(glovesPopup.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupGloves popupManager = popup.GetComponent<PopupGloves>();
            popupManager.Init(balls, gloves);
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
                // buttonEvent runs after this popup has left the queue, so a popup it creates is
                // placed as if this one were gone.
                buttonEvent();
            });
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        public void CreateHTHResult()
        {
            if (PopupList.Exists(x => x.GetComponent<PopupHTHResult>() != null))
            {
                return;
            }

            IPopup popup = Instantiate(HTHResultPopup.gameObject.GetComponent<IPopup>(), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            // Forced to the origin after popupmanage, so it is shown even if another visible popup
            // is already queued.
            popup.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            PopupHTHResult popupManager = popup.GetComponent<PopupHTHResult>();
            popupManager.evt.AddListener(delegate ()
            {
                // Sets Show on every queued popup, including those created hidden, so
                // closePopupAction can bring any of them forward afterwards.
                foreach (IPopup item in PopupList)
                {
                    item.Show = true;
                }
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Both buttons report the active quest's id, status and progress. Yes also sends the
        /// redeem request.
        /// </summary>
        public void CreateTaskComplete()
        {
            IPopup popup = Instantiate(taskComplete.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            TaskCompletePopup popupManager = popup.GetComponent<TaskCompletePopup>();
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_POPUP_LATER, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_POPUP_REDEEM, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
                QuestManager.SendRedeem();
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Both buttons report the active quest's data. Yes also sends the request to cancel the
        /// quest.
        /// </summary>
        public void ShowSkipWarn()
        {
            IPopup popup = Instantiate(skipWarn.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)).GetComponent<IPopup>();
            popup.transform.SetParent(root.transform);
            popup.Show = true;
            popupmanage(popup);
            popup.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
            SkipWarnPopup popupManager = popup.GetComponent<SkipWarnPopup>();
            popupManager.btnNo.onClick.AddListener(delegate ()
            {
                QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_CANCEL_POPUP_NO, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
            popupManager.btnYes.onClick.AddListener(delegate ()
            {
                QuestManager.ReportQuestData(LOG_EVENTS.QC_CLICK_CANCEL_POPUP_YES, QuestManager.active_quest.quest_id, QuestManager.active_quest.quest_status, QuestManager.active_quest.quest_progress);
                QuestManager.SendCancelQuest();
                PopupList.Remove(popup);
                Destroy(popup.gameObject);
                closePopupAction();
            });
        }

        /// <summary>
        /// Returns true unless the dictionary holds false for the type. A missing dictionary or a
        /// missing key both count as true.
        /// </summary>
        public bool showPopup(PopupType type)
        {
            if (showPopupDct == null) return true;
            if (showPopupDct.ContainsKey(type)) return showPopupDct[type];
            else return true;
        }

        private void loadShowPopupState()
        {
            showPopupDct = new Dictionary<PopupType, bool>();
        }

        /// <summary>
        /// Daily reward events that arrive before the tutorial is complete are dropped, not
        /// deferred.
        /// </summary>
        void PlayerReceiver_DailyRevardAvailable(int obj)
        {
            if (PlayerManager.tutorialComplete)
            {
                CreateDaily(obj);
            }
        }

        private void saveShowPopupState()
        {
        }

        /// <summary>
        /// With an empty queue the overlay is turned off. Otherwise the first popup with Show is
        /// moved to the origin and activated. If none has Show, the overlay is turned off even
        /// though hidden popups are still queued off-screen.
        /// </summary>
        private void closePopupAction()
        {
            if (PopupList.Count == 0)
            {
                blur.SetActive(false);
                if (transform.parent.GetComponent<Canvas>() != null)
                {
                    transform.parent.GetComponent<Canvas>().enabled = false;
                    transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
                }
            }
            else
            {
                int index = 0;
                for (; index < PopupList.Count; index++)
                {
                    if (PopupList[index].Show)
                    {
                        break;
                    }
                }
                if (index < PopupList.Count)
                {
                    PopupList[index].gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    if (!PopupList[index].gameObject.activeSelf)
                    {
                        PopupList[index].gameObject.SetActive(true);
                    }
                }
                else
                {
                    blur.SetActive(false);
                    if (transform.parent.GetComponent<Canvas>() != null)
                    {
                        transform.parent.GetComponent<Canvas>().enabled = false;
                        transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// The GraphicRaycaster is enabled together with the canvas so the popup can receive input.
        /// </summary>
        private void addPopupAction()
        {
            if (transform.parent.GetComponent<Canvas>() != null)
            {
                transform.parent.GetComponent<Canvas>().enabled = true;
                transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
            }
            blur.SetActive(true);
        }

        /// <summary>
        /// A linear search that returns the first entry of the given type, or null if there is
        /// none.
        /// </summary>
        public PopupData findPopup(PopupType type)
        {
            foreach (PopupData item in data)
            {
                if (item.type == type)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Places a popup that is not queued yet. With [A (Show)] queued, a new popup with Show is
        /// parked at x 5000. With only [G (Show false)] queued, the loop runs to the end and the
        /// new popup goes to the origin. A popup without Show is always parked. The overlay is
        /// turned on for any popup with Show, even a parked one.
        /// </summary>
        public void popupmanage(IPopup popup)
        {
            if (popup.Show)
            {
                addPopupAction();
            }
            int v1 = 0;
            if (PopupList.Count > 0)
            {
                for (v1 = 0; v1 < PopupList.Count; v1++)
                {
                    if (PopupList[v1].Show)
                    {
                        break;
                    }
                }
            }
            if ((PopupList.Count == 0 || v1 == PopupList.Count) && popup.Show)
            {
                popup.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                if (popup.gameObject.activeSelf)
                {
                    popup.gameObject.SetActive(true);
                }
            }
            else
            {
                popup.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(5000, 0, 0);
            }
        }
    }
}
