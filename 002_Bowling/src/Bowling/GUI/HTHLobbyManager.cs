/*
 * Runs the head-to-head lobby: a scroll list with one cell per room entry, each placed by its
 * room_order. The window is both delegate and data source of the scroll view. Init wires it up,
 * requests online player counts and scrolls to a starting room, and Hide undoes that wiring. Cells
 * raise rules, enter, back and bot-slider events, which are subscribed when a cell draws and
 * dropped when it hides. Entering a room needs an equipped ball and enough chips or coins, then
 * starts matchmaking and stores the room in PlayerPrefs so the next Init can scroll back to it.
 */
using System.Collections.Generic;
using Models;
using UISystem;
using UnityEngine;
using Managers.Bowling;
using Managers;
using Common;

namespace Bowling.GUI
{
    public class HTHLobbyManager : FloatinMenuWnd, IScrollViewDelegate, IScrollViewDataSource
    {
        [Header("HTHLobbyManager")]
        [SerializeField]
        private HTHRoomCell _roomPrefab;
        [SerializeField]
        private HTHRoomData _visualData;
        [SerializeField]
        private UIDynamicScrollView _roomScroll;

        /// <summary>
        /// The cell whose info panel is open; null when none is expanded.
        /// </summary>
        HTHRoomCell _selectedRoom = null;
        /// <summary>
        /// True after Init and false after Refresh, so a rules click sends the analytics event, or
        /// advances the tutorial, only until the first refresh.
        /// </summary>
        private bool _shouldSendEventOnRules = false;

        /// <summary>
        /// Player level saved at the previous Init. Rooms whose minLevel is above it and not above
        /// the current level count as newly unlocked.
        /// </summary>
        private int lastOpenedLevel
        {
            get { return PlayerPrefs.GetInt("last_level", 0); }
            set { PlayerPrefs.SetInt("last_level", value); }
        }
        /// <summary>
        /// Defaults to room id 1 when no room has been played.
        /// </summary>
        private int lastPlayedRoomId
        {
            get { return PlayerPrefs.GetInt("last_played_room_id", 1); }
            set { PlayerPrefs.SetInt("last_played_room_id", value); }
        }

        public GameObject Shining;

        /// <summary>
        /// Maps room id to online player count from the server callback; null until the first
        /// answer.
        /// </summary>
        private Dictionary<int, int> playersOnline;
        /// <summary>
        /// Set only after a room is entered. It makes Init pick a newly unlocked or last played
        /// room instead of room 1.
        /// </summary>
        private bool _shouldShowLastPlayedRoom;

        public void TryShare()
        {
            // The promo share popup appears while ShowShare is false and a promocode exists, and
            // it sets the flag. Otherwise plain text sharing is used.
            if (!PlayerManager.ShowShare && !string.IsNullOrEmpty(PlayerManager.promocode))
            {
                PlayerManager.ShowShare = true;
                Singleton<PopupController>.Instance.CreateShare();
            }
            else
                GeneralSharing.instance.OnShareSimpleText();
        }

        public override void connectionStateChange()
        {
        }

        /// <summary>
        /// Drops the frame rate to 30 (Init sets 60), closes any open room info and unsubscribes
        /// from the events that Init added.
        /// </summary>
        public override void Hide()
        {
            Application.targetFrameRate = 30;

            QualitySettings.vSyncCount = 0;

            Root_OnDragStart();

            BowlingGameManager.playerCountInRooms -= BowlingGameManager_PlayerCountInRooms;

            _roomScroll.OnScrollStart -= HandleScrollStarted;
            _roomScroll.Clear();
        }

        public void SetISBOTValue(float value)
        {
            // Only a value of exactly 1 turns bots on. Reloading redraws every cell so its slider
            // shows the new state.
            PlayerManager.ChalengeisBot = value == 1 ? true : false;

            _roomScroll.ReloadData();
        }

        public void ShowFriends()
        {
            //analytics
            Dictionary<TypeData, object> dicData = new Dictionary<TypeData, object>
    {
        { TypeData.MAIN_MENU_FRIENDS, null },
    };
            InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, dicData);
            NotificationManager.showNewNotification = false;
            floatingMenu.showWindow(typeof(FriendsMain));
        }

        public override void Init()
        {
            Application.targetFrameRate = 60;

            QualitySettings.vSyncCount = 0;

            if (NotificationManager.showNewNotification)
            {
                Shining.SetActive(true);
            }
            else
            {
                Shining.SetActive(false);
            }

            _roomScroll.OnScrollStart += new System.Action(HandleScrollStarted);
            _roomScroll.Setup(this, this);
            _roomScroll.SetPool(ResourceSystemScrollPool.InstanceForCurrentScene());

            _shouldSendEventOnRules = true;

            // Subscribed before the request, so a reply raised during the call is still handled.
            BowlingGameManager.playerCountInRooms += BowlingGameManager_PlayerCountInRooms;
            BowlingGameManager.getRoomOnlineAll();

            InfoManager.SendEvent(LOG_EVENTS.SHOW_ROOM_LOBBY, string.Empty);
            _roomScroll.ResetScroll();

            mdl_Room_Date selectedRoom = null;
            // Looks for a newly unlocked room. With lastOpenedLevel 4, player level 6 and rooms of
            // minLevel 1, 5 and 6, both the 5 and 6 rooms qualify and the last one enumerated
            // wins. If none qualifies, the last played room is used.
            if (_shouldShowLastPlayedRoom)
            {
                foreach (var item in Parser.RoomParser.room_date_dic)
                {
                    bool isRoomAvailable = PlayerManager.GetPlayerLevel() >= item.Value.minLevel;
                    if(isRoomAvailable && lastOpenedLevel < item.Value.minLevel)
                    {
                        selectedRoom = item.Value;
                    }
                }

                if (selectedRoom == null) selectedRoom = Parser.RoomParser.GetRoomForId(lastPlayedRoomId);
            }
            else
            {
                // Without an entered room, the start is the room whose r_id is 1.
                foreach (var item in Parser.RoomParser.room_date_dic)
                {
                    if(item.Value.r_id == 1)
                    {
                        selectedRoom = item.Value;
                        break;
                    }
                }
            }
            // room_order is 1-based and scroll indices start at 0, so room_order 3 scrolls to
            // index 2.
            _roomScroll.ScrollToIndex(selectedRoom.room_order - 1, false);

            // Saved after the choice, so the next Init treats only rooms unlocked after now as
            // new.
            lastOpenedLevel = PlayerManager.GetPlayerLevel();
        }

        /// <summary>
        /// Collapses the open room info, if any. It runs on scroll start, info back, rules click
        /// and Hide, so at most one cell shows its info.
        /// </summary>
        void Root_OnDragStart()
        {
            if(_selectedRoom != null)
            {
                _selectedRoom.RunHideInfoAnimation();

                _selectedRoom = null;
            }
        }

        public override void Refresh()
        {
            _shouldSendEventOnRules = false;
            _roomScroll.ReloadData();
        }

        #region room cell events

        void HandleInfoBackClick(HTHRoomCellInfo info)
        {
            Root_OnDragStart();
        }

        void HandleScrollStarted()
        {
            Root_OnDragStart();
        }

        void HandleRulesClick(HTHRoomCell cell)
        {
            if (_shouldSendEventOnRules)
            {
                if (GameParams.getGameMode() != GameModes.TUTORIAL)
                {
                    Dictionary<TypeData, object> dicData = new Dictionary<TypeData, object>
            {
                { TypeData.CC_ONE_ON_ONE_RULES, null }
            };
                    InfoManager.SendEvent(LOG_EVENTS.CC_ONE_ON_ONE, dicData);
                }
                else
                { TutorialManager._instance.ApplyState(); }
            }

            // The previous cell closes first, so only the clicked cell stays expanded.
            Root_OnDragStart();

            _selectedRoom = cell;
            _selectedRoom.RunShowInfoAnimation();
        }

        void HandleBotSliderChanged(float value)
        {
            SetISBOTValue(value);
        }

        void HandleEnterRoomClick(HTHRoomCell cell)
        {
            // Without an equipped ball the no-balls popup shows and nothing else happens.
            List<mdl_Item> l_hands = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_BALL);
            mdl_Item current = null;
            foreach (var ball in l_hands)
            {
                if (ball.isEquip)
                {
                    current = ball;
                    break;
                }
            }

            if (current != null)
            {
                var data = Parser.RoomParser.room_date_dic[cell.RoomKey];

                // CT_GAME1 rooms cost r_bet1 chips and CT_GAME rooms cost r_bet coins. A bet equal
                // to the balance is allowed, and other prize types do nothing.
                if (data.r_prize_type == COST_TYPE.CT_GAME1)
                {
                    if (data.r_bet1 <= PlayerManager.getChips())
                    {
                        // Oil pattern visibility is written to the game settings and the menu's
                        // data object before matchmaking starts.
                        GameParams.SetSetting(SettingType.SHOW_OIL_PATTERN, data.r_oil_indication);
                        floatingMenu.dataObject.applySetting(SettingType.SHOW_OIL_PATTERN, data.r_oil_indication);

                        Processing._instance.Show();
                        // Stored so the next Init scrolls back to this room.
                        lastPlayedRoomId = cell.RoomKey;
                        _shouldShowLastPlayedRoom = true;
                        BowlingGameManager.FindGame(cell.RoomKey, COST_TYPE.CT_GAME1);
                    }
                    else
                        Singleton<PopupController>.Instance.CreateNoMoney(COST_TYPE.CT_GAME1);
                }
                else if (data.r_prize_type == COST_TYPE.CT_GAME)
                {
                    if (data.r_bet <= PlayerManager.getCoins())
                    {
                        GameParams.SetSetting(SettingType.SHOW_OIL_PATTERN, data.r_oil_indication);
                        floatingMenu.dataObject.applySetting(SettingType.SHOW_OIL_PATTERN, data.r_oil_indication);

                        Processing._instance.Show();
                        lastPlayedRoomId = cell.RoomKey;
                        _shouldShowLastPlayedRoom = true;
                        BowlingGameManager.FindGame(cell.RoomKey, COST_TYPE.CT_GAME);
                    }
                    else
                        Singleton<PopupController>.Instance.CreateNoMoney(COST_TYPE.CT_GAME);
                }
            }
            else
                Singleton<PopupController>.Instance.CreateNoBalls();
        }

        #endregion

        /// <summary>
        /// Stores the counts and reloads, so every cell redraws with its room's count.
        /// </summary>
        void BowlingGameManager_PlayerCountInRooms(Dictionary<int, int> obj)
        {
            playersOnline = obj;

            _roomScroll.ReloadData();
        }

        #region IScrollViewDelegate

        /// <summary>
        /// Pooled cells are reused, so handlers added here are removed in CellWillHide. Otherwise a
        /// recycled cell would raise each event more than once.
        /// </summary>
        void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
        {
            HTHRoomCell roomCell = cell as HTHRoomCell;

            roomCell.ResetAnimation();
            roomCell.OnInfoBackClicked += HandleInfoBackClick;
            roomCell.OnRulesClicked += HandleRulesClick;
            roomCell.OnEnterRoomClicked += HandleEnterRoomClick;

            roomCell.OnBotSliderValueChanged += HandleBotSliderChanged;
        }

        void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
        {
            HTHRoomCell roomCell = cell as HTHRoomCell;
            roomCell.OnInfoBackClicked -= HandleInfoBackClick;
            roomCell.OnRulesClicked -= HandleRulesClick;
            roomCell.OnEnterRoomClicked -= HandleEnterRoomClick;

            roomCell.OnBotSliderValueChanged -= HandleBotSliderChanged;
        }

        void IScrollViewDelegate.TableReloaded()
        {
        }

        #endregion

        #region IScrollViewDataSource

        int IScrollViewDataSource.GetCellsCount()
        {
            return Parser.RoomParser.room_date_dic.Count;
        }

        /// <summary>
        /// A linear scan finds the room whose room_order minus one equals the index. If no room
        /// matches, the cell stays untouched. Once counts have arrived, the count dictionary must
        /// hold this room's r_id.
        /// </summary>
        void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
        {
            mdl_Room_Date roomDate = null;
            foreach (var item in Parser.RoomParser.room_date_dic)
            {
                if (item.Value.room_order - 1 == index)
                {
                    roomDate = item.Value;
                    break;
                }
            }

            if (roomDate != null)
            {
                HTHRoomCell roomCell = cell as HTHRoomCell;

                if (playersOnline != null)
                {
                    roomCell.SetOnlinePlayerCount(playersOnline[roomDate.r_id]);
                }

                roomCell.Setup(roomDate);
                roomCell.SetupInfo(roomDate, floatingMenu);

                roomCell.SetupVisual(_visualData.GetRoomDataForKey(roomDate.r_id));

                // The bot flag becomes 1 or 0 for the cell's slider.
                roomCell.SetBotEnabledState(PlayerManager.ChalengeisBot ? 1 : 0);
            }
        }

        string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
        {
            return null;
        }

        Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
        {
            return null;
        }

        #endregion
    }

}
