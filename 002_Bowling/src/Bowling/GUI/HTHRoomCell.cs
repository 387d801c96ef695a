using System;
using Common;
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    /// <summary>
    /// Card for one head-to-head room in the lobby scroll view: entry price, prize, players online,
    /// the bot switch, and a rules panel that the animator slides over the card.
    /// </summary>
    public class HTHRoomCell : UIScrollViewCell
    {
        [SerializeField] private Animator          _animator;
        [SerializeField] private Image             _imgRoomTitle;
        [SerializeField] private Image             _imgBack;
        [SerializeField] private Image             _imgFrame;
        [SerializeField] private HTHRoomPriceLabel _entryPrice;
        [SerializeField] private HTHRoomChip       _entryChip;
        [SerializeField] private Text              _lblPrize;
        [SerializeField] private Text              _lblOnline;
        [SerializeField] private Slider            _botSlider;
        [SerializeField] private UIButton          _btnRules;
        [SerializeField] private UIButton          _btnEnterRoom;
        [SerializeField] private HTHRoomCellInfo   _info;

        public int RoomKey { get; private set; }
        public Action<HTHRoomCellInfo> OnInfoBackClicked;
        public Action<HTHRoomCell>     OnRulesClicked;
        public Action<HTHRoomCell>     OnEnterRoomClicked;
        public Action<float>           OnBotSliderValueChanged;

        protected override void Show()
        {
            base.Show();
            _btnRules.OnClick     += HandleRulesClick;
            _btnEnterRoom.OnClick += HandleEnterRoomClick;
            _info.OnBackClicked   += HandleInfoBackClick;
            _botSlider.onValueChanged.AddListener(HandleBotSliderChanged);
        }

        protected override void Hide()
        {
            base.Hide();
            _btnRules.OnClick     -= HandleRulesClick;
            _btnEnterRoom.OnClick -= HandleEnterRoomClick;
            _info.OnBackClicked   -= HandleInfoBackClick;
            _botSlider.onValueChanged.RemoveListener(HandleBotSliderChanged);
        }

        /// <summary>
        /// Chip rooms cost r_bet1 chips and coin rooms r_bet coins, as the lobby checks on entry;
        /// a room above the player's level cannot be entered.
        /// </summary>
        public void Setup(mdl_Room_Date data)
        {
            RoomKey = data.r_id;
            if (data.r_prize_type == COST_TYPE.CT_GAME1)
            {
                _entryPrice.SetPrice(data.r_bet1.ToString());
                _entryChip.SwitchToChips();
            }
            else
            {
                _entryPrice.SetPrice(data.r_bet.ToString());
                _entryChip.SwitchToCoins();
            }
            if (data.r_id == (int)ROOM_ID.PRO_ROOM)
                _entryPrice.SwitchToPro();
            else
                _entryPrice.SwitchToNormal();
            _lblPrize.text = data.r_prize.ToString();
        }

        public void SetupInfo(mdl_Room_Date data, FloatingMenu menu)
        {
            _info.Setup(data, menu);
        }

        public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
        {
            _imgRoomTitle.sprite = visualData.Title;
            _imgBack.color       = visualData.BackColor;
            _imgFrame.color      = visualData.BorderColor;
            _info.SetupVisual(visualData);
        }

        public void SetOnlinePlayerCount(int count)
        {
            _lblOnline.text = count.ToString();
        }

        /// <summary>
        /// 1 is on and 0 off; the slider raises its change only when the value differs.
        /// </summary>
        public void SetBotEnabledState(int state)
        {
            _botSlider.value = state;
        }

        public void ResetAnimation()
        {
            // Normalized time 1 jumps to the end of the hide clip, so the card shows collapsed.
            _animator.Play("0back", 0, 1f);
        }

        public void RunShowInfoAnimation()
        {
            _animator.Play("0", 0, 0);
        }

        public void RunHideInfoAnimation()
        {
            _animator.Play("0back", 0, 0);
        }

        private void HandleRulesClick()
        {
            if (OnRulesClicked != null)
                OnRulesClicked(this);
        }

        private void HandleEnterRoomClick()
        {
            if (OnEnterRoomClicked != null)
                OnEnterRoomClicked(this);
        }

        private void HandleInfoBackClick(HTHRoomCellInfo info)
        {
            if (OnInfoBackClicked != null)
                OnInfoBackClicked(info);
        }

        private void HandleBotSliderChanged(float value)
        {
            if (OnBotSliderValueChanged != null)
                OnBotSliderValueChanged(value);
        }
    }
}
