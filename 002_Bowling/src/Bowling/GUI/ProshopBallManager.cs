/*
 * Shows the regular balls the player can buy in a pooled scroll view, and lays out one ball cell
 * from either shop or inventory data. ProshopBallManager builds _ballsData in InitScrollData and
 * serves as both data source and delegate of the scroll. UpdateCellAtIndex stores the list index
 * in the cell's Id and fills the cell, while CellWillDraw and CellWillHide hook and unhook its
 * click callbacks. A cell button calls back with its Id, which the manager uses to index
 * _ballsData and open a buy, no-strength, minimum-level or details window. Because cells carry
 * indexes, any rebuild of _ballsData goes through Renew, which resets the scroll.
 */
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using System.Linq;
using Common;

namespace Bowling.GUI
{
    using Models;
    using Managers;

    /// <summary>
    /// A pooled row in the ball scroll; SetupShopBall fills it for shop entries and
    /// SetupInventoryBall for owned balls, and it reports clicks with its Id.
    /// </summary>
    public class BallCell : UIScrollViewCell
    {
        [SerializeField] private DrillingDots _dotsPower;
        [SerializeField] private DrillingDots _dotsLength;
        [SerializeField] private DrillingDots _dotsHook;
        [SerializeField] private UnityEngine.UI.Text _lblCapability;
        [SerializeField] private UnityEngine.UI.Text _lblName;
        [SerializeField] private UnityEngine.UI.Text _lblPrice;
        [SerializeField] private UnityEngine.UI.Image _imgChips;
        [SerializeField] private UnityEngine.UI.Image _imgCoins;
        [SerializeField] private UIButton _btnBuy;
        [SerializeField] private UIButton _btnLock;
        [SerializeField] private UIButton _btnItem;
        [SerializeField] private LoadDLCIconuGUI _loadedIcon;
        [SerializeField] private DragHandeler _dragHandler;
        [SerializeField] private Color _clrEquiped;
        [SerializeField] private Color _clrNotEquiped;
        [SerializeField] private UnityEngine.UI.Image _imgStopSign;
        [SerializeField] private UnityEngine.UI.Extensions.UILineRenderer _trajectory;

        /// <summary>
        /// Index of the shown ball in the manager's _ballsData, set again on each
        /// UpdateCellAtIndex.
        /// </summary>
        public int Id { get; set; }

        public Action<int> OnBuyClick;
        public Action<int> OnItemClick;
        public Action<int> OnLockClick;

        #region Lifecycle

        /// <summary>
        /// Button handlers are wired only while the cell is active, so a pooled cell never holds
        /// them twice.
        /// </summary>
        private void OnEnable()
        {
            _btnBuy.OnClick += HandleBuyClick;
            _btnLock.OnClick += HandleLockClick;
            _btnItem.OnClick += HandleItemClick;
        }

        private void OnDisable()
        {
            _btnBuy.OnClick -= HandleBuyClick;
            _btnLock.OnClick -= HandleLockClick;
            _btnItem.OnClick -= HandleItemClick;
            // Icon loading is stopped when the cell is disabled.
            _loadedIcon.disable();
        }

        #endregion


        #region Setup
        public void SetupShopBall(mdl_Shop_Item_Ball ballData)
        {
            _btnItem.gameObject.SetActive(true);
            _btnBuy.gameObject.SetActive(true);
            _btnLock.gameObject.SetActive(true);

            _lblName.text = SpriteTextHelper.GetTextFromXMLByKey(ballData.itm_name);

            List<int> dlsList = ballData.dlc_link;
            mdl_DLS_Item dlcItem = null;
            // The loop stops on the first DLC_ICON entry. If no entry is an icon, dlcItem ends as
            // the last linked entry; it stays null only when dlc_link is empty.
            for (int i = 0, count = dlsList.Count; i < count; i++)
            {
                dlcItem = DLCManager.all_server_dlc[dlsList[i]];
                if (dlcItem.dlc_type == DLC_TYPE.DLC_ICON)
                {
                    break;
                }
            }
            if (dlcItem != null)
            {
                _loadedIcon.gameObject.SetActive(true);
                _loadedIcon.picture.color = _clrNotEquiped;
                _loadedIcon.prepareImage(dlcItem.dlc_id);
            }
            else
            {
                _loadedIcon.gameObject.SetActive(false);
            }
            
            // The shared helper fills the price icons and label from the shop item.
            UGUIHelper.managePriceBlock(_imgChips, _imgCoins, _lblPrice, ballData);

            _lblCapability.text = String.Format(" C {0} / {1}", ballData.conditionMax.ToString("0"), ballData.conditionMax.ToString("0"));

            _dotsPower.ApplyState(ballData.power);
            _dotsHook.ApplyState(ballData.hook);
            _dotsLength.ApplyState(ballData.lenght);

            
            // Buy shows when the player's level reaches minLevel, or always in tutorial. Otherwise
            // the lock button shows the level needed, e.g. the "LevelShort" text followed by " 5"
            // for minLevel 5.
            if (PlayerManager.GetPlayerLevel() >= ballData.minLevel || GameParams.getGameMode() == GameModes.TUTORIAL)
            {
                _btnBuy.gameObject.SetActive(true);
                _btnLock.gameObject.SetActive(false);
            }
            else
            {
                _btnBuy.gameObject.SetActive(false);
                _btnLock.gameObject.SetActive(true);
                _btnLock.SetLabel(SpriteTextHelper.GetTextFromXMLByKey("LevelShort") + " " + ballData.minLevel.ToString());
            }

            // The stop sign marks a ball whose power exceeds the player's current strength;
            // HandleBallBuyClick makes the same check.
            if (PlayerManager.getCurrentStrength() >= ballData.power || GameParams.getGameMode() == GameModes.TUTORIAL)
            {
                _imgStopSign.gameObject.SetActive(false);
            }
            else
            {
                _imgStopSign.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Fills the cell for an owned ball: the shop config found by item_id supplies the name,
        /// icon and base stats, and the owned item adds its own stats and condition. All buttons
        /// and price elements are hidden.
        /// </summary>
        public void SetupInventoryBall(mdl_Item_Ball ballData)
        {
            _btnItem.gameObject.SetActive(false);
            _btnBuy.gameObject.SetActive(false);
            _btnLock.gameObject.SetActive(false);

            mdl_Shop_Item_Ball ballConfig = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(ballData.item_id, GameModes.COMPETE, GameSubMode.MODE1);

            _lblName.text = SpriteTextHelper.GetTextFromXMLByKey(ballConfig.itm_name);

            List<int> dlsList = ballConfig.dlc_link;
            mdl_DLS_Item dlcItem = null;
            for (int i = 0, count = dlsList.Count; i < count; i++)
            {
                dlcItem = DLCManager.all_server_dlc[dlsList[i]];
                if (dlcItem.dlc_type == DLC_TYPE.DLC_ICON)
                {
                    break;
                }
            }
            if (dlcItem != null)
            {
                _loadedIcon.gameObject.SetActive(true);
                _loadedIcon.prepareImage(dlcItem.dlc_id);
                // The drag payload and drag permission are set only when an icon entry exists; an
                // equipped ball gets the equipped tint and cannot be dragged.
                _dragHandler.infoObject = ballData;
                if (ballData.isEquip)
                {
                    _loadedIcon.picture.color = _clrEquiped;
                    _dragHandler.enabledDrag = false;
                }
                else
                {
                    _dragHandler.enabledDrag = true;
                    _loadedIcon.picture.color = _clrNotEquiped;
                }
            }
            else
            {
                _loadedIcon.gameObject.SetActive(false);
            }

            _imgChips.gameObject.SetActive(false);
            _imgCoins.gameObject.SetActive(false);
            _lblPrice.text = string.Empty;

            _lblCapability.text =  String.Format(" C {0} / {1}", ballData.conditionCurrent.ToString("0"), ballData.conditionMax.ToString("0"));

            // The shown stats are the owned item's values plus the config's base values.
            _dotsPower.ApplyState(ballData.power + ballConfig.power);

            float _hook = ballData.hook + ballConfig.hook;
            // Hook is passed to getBallValueDurability together with the condition ratio
            // conditionCurrent / conditionMax.
            float hook = GameParams.getBallValueDurability(_hook, ballData.conditionCurrent / ballData.conditionMax);
            float _lenght = ballData.lenght + ballConfig.lenght;
            // Length is adjusted on its distance from MAX_LENGHT and then mapped back, so the
            // helper works on MAX_LENGHT - _lenght rather than on the length itself.
            float lenght = GameParams.MAX_LENGHT - GameParams.getBallValueDurability(GameParams.MAX_LENGHT - _lenght, ballData.conditionCurrent / ballData.conditionMax);

            // The dots get both the condition-adjusted value and the base value.
            _dotsHook.ApplyStateRed(hook, _hook);
            _dotsLength.ApplyStateRed(lenght, _lenght);

            // Unlike the shop case, there is no tutorial exception here.
            if (PlayerManager.getCurrentStrength() >= ballData.power)
            {
                _imgStopSign.gameObject.SetActive(false);
            }
            else
            {
                _imgStopSign.gameObject.SetActive(true);
            }
        }
        #endregion

        #region Handle
        private void HandleItemClick()
        {
            if (OnItemClick != null)
            {
                OnItemClick(Id);
            }
        }

        private void HandleBuyClick()
        {
            if (OnBuyClick != null)
            {
                OnBuyClick(Id);
            }
        }

        private void HandleLockClick()
        {
            if (OnLockClick != null)
            {
                OnLockClick(Id);
            }
        }
        #endregion
    }


    /// <summary>
    /// Proshop window that lists the regular balls not yet owned, in an index-based scroll of
    /// BallCell rows.
    /// </summary>
    public class ProshopBallManager : FloatinMenuWnd, IScrollViewDelegate, IScrollViewDataSource
    {
        [SerializeField] private UIDynamicScrollView _ballScroll;

        /// <summary>
        /// Sorted list of the shown balls, into which cell Ids index; it is reused across rebuilds.
        /// </summary>
        private List<mdl_Shop_Item_Ball> _ballsData; 

        #region overrides

        public override void Refresh()
        {
            Renew();
        }

        /// <summary>
        /// Order matters: the data is built before Setup, because the scroll takes its count and
        /// cell contents from this data source.
        /// </summary>
        public override void Init()
        {
            var analyticData = new Dictionary<TypeData, object>
            {
                { TypeData.PROSHOP_BALLS_STANDART, null }
            };
            InfoManager.SendEvent(LOG_EVENTS.OPEN_PROSHOP, analyticData);
            InitScrollData();
            
            _ballScroll.Setup(this, this);
            _ballScroll.SetPool(MultiSceneObjectHolder<ResourceSystemScrollPool>.InstanceForCurrentScene());
            _ballScroll.ResetScroll();

            FloatingNavigationManager.instance.SetupInfoButtonListener(ShowBallInformationWindow);
        }

        public override void connectionStateChange()
        {
        }

        public override void Hide()
        {
            // Clearing the scroll on hide releases its cells.
            _ballScroll.Clear();
        }
        #endregion

        private void Renew()
        {
            // Keeps the scroll position across a rebuild: the old index is clamped to the new
            // list, so 7 becomes 4 when only 5 balls remain.
            int oldIndex = _ballScroll.Index;
            InitScrollData();
            oldIndex = Mathf.Clamp(oldIndex, 0, _ballsData.Count - 1);

            _ballScroll.ResetScroll();
            _ballScroll.ScrollToIndex(oldIndex, false);
        }

        private void ShowBallInformationWindow()
        {
            var analitycData = new Dictionary<TypeData, object>
            {
                { TypeData.CC_PROSHOP_BALLS_INFO, null }
            };
            InfoManager.SendEvent(LOG_EVENTS.CC_PROSHOP, analitycData);
            floatingMenu.showWindow(typeof(BallInformation));
        }

        #region BALLS

        private void InitScrollData()
        {
            // Only balls with ballType REGULAR are taken from the shop config.
            var shopBalls = ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_BALL, true).Where(x=>((mdl_Shop_Item_Ball)x).ballType == BallTypes.REGULAR).ToList();
            var allItems = ClientItemManager.getItemsOfType(SHOP_ITEM_TYPE.SIT_BALL);
            var toRemove = new List<mdl_Shop_Item>();
            // Outside tutorial, a ball is dropped when its itm_id matches the item_id of an owned
            // item. Matches are collected first so the list is not changed while it is iterated.
            if (GameParams.getGameMode() != GameModes.TUTORIAL)
            {
                foreach (mdl_Shop_Item shopItem in shopBalls)
                {
                    foreach (mdl_Item item in allItems)
                    {
                        if (item.item_id == shopItem.itm_id)
                        {
                            toRemove.Add(shopItem);
                            break;
                        }
                    }
                }
                foreach (mdl_Shop_Item shopItem in toRemove)
                {
                    shopBalls.Remove(shopItem);
                }
            }

            if (_ballsData == null)
            {
                _ballsData = new List<mdl_Shop_Item_Ball>();
            }
            _ballsData.Clear();

            for (int i = 0, count = shopBalls.Count; i < count; i++)
            {
                _ballsData.Add((mdl_Shop_Item_Ball)shopBalls[i]);
            }

            _ballsData.Sort(BallComparer);

            // In tutorial, the ball with itm_id 11, if present, is moved to the front after
            // sorting.
            if (GameParams.getGameMode() == GameModes.TUTORIAL)
            {
                for (int i = 0, count = _ballsData.Count; i < count; i++)
                {
                    if (_ballsData[i].itm_id == 11) 
                    {
                        var ball = _ballsData[i];
                        _ballsData.RemoveAt(i);
                        _ballsData.Insert(0, ball);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts nulls first, then sorts by ascending minLevel, cost_count_g, cost_count_g1 and
        /// itm_id. Each branch negates b2 - b1, which equals b1 - b2: for minLevel 3 against 5 it
        /// returns -2, so the level 3 ball comes first.
        /// </summary>
        private int BallComparer(mdl_Shop_Item_Ball b1, mdl_Shop_Item_Ball b2)
        {
            if (b1 == null)
            {
                if (b2 == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (b2 == null)
                {
                    return 1;
                }
            }

            if (b2.minLevel != b1.minLevel)
            {
                return -(b2.minLevel - b1.minLevel);
            }
            else if (b2.cost_count_g != b1.cost_count_g)
            {
                return (int)(-(b2.cost_count_g - b1.cost_count_g));
            }
            else if (b2.cost_count_g1 != b1.cost_count_g1)
            {
                return (int)(-(b2.cost_count_g1 - b1.cost_count_g1));
            }
            else return -(b2.itm_id - b1.itm_id);
        }

        /// <summary>
        /// id is a _ballsData index from the cell. Enough strength, or tutorial mode, opens the buy
        /// popup; otherwise the no-strength popup opens.
        /// </summary>
        private void HandleBallBuyClick(int id)
        {
            var ballData = _ballsData[id];
            if (PlayerManager.getCurrentStrength() >= ballData.power || GameParams.getGameMode() == GameModes.TUTORIAL)
            {
                Singleton<PopupController>.Instance.CreateBuyPopup(ballData);
            }
            else
            {
                Singleton<PopupController>.Instance.CreateNoStrengthProshop(ballData);
            }
        }

        /// <summary>
        /// The details window reads its ball from the static infoItem, so that field is set before
        /// showWindow.
        /// </summary>
        private void HandleBallItemClick(int id)
        {
            mdl_Shop_Item_Ball info = _ballsData[id];
            CurrentBaLLInformationProshop.infoItem = info;
            floatingMenu.showWindow(typeof(CurrentBaLLInformationProshop));
        }

        private void HandleBallLockClick(int id)
        {
            var ballData = _ballsData[id];
            Singleton<PopupController>.Instance.CreateMinLevel(ballData.minLevel);
        }
        #endregion

        #region IScrollViewDelegate
        /// <summary>
        /// Handlers are added on draw and removed in CellWillHide, so a reused cell calls each
        /// handler once.
        /// </summary>
        void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
        {
            var ballCell = (cell as BallCell);
            ballCell.OnBuyClick += HandleBallBuyClick;
            ballCell.OnItemClick += HandleBallItemClick;
            ballCell.OnLockClick += HandleBallLockClick;
        }

        void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
        {
            var ballCell = (cell as BallCell);
            ballCell.OnBuyClick -= HandleBallBuyClick;
            ballCell.OnItemClick -= HandleBallItemClick;
            ballCell.OnLockClick -= HandleBallLockClick;
        }

        void IScrollViewDelegate.TableReloaded()
        {
        }
        #endregion

        #region IScrollViewDataSource

        int IScrollViewDataSource.GetCellsCount()
        {
            return _ballsData.Count;
        }

        void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
        {
            var ballCell = cell as BallCell;
            var ballData = _ballsData[index];         
            // Id is the list index, which the click handlers use to look the ball up again.
            ballCell.Id = index;
            ballCell.SetupShopBall(ballData);
        }

        string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
        {
            // Every index gets the same null type key and, below, a null size.
            return null;
        }

        Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
        {
            return null;
        }

        #endregion
    }
}
