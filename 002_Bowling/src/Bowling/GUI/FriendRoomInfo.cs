/*
 * Scroll-view cell for one oil-pattern room: Setup writes its volume, distance and difficulty,
 * SetupVisual applies its pattern, title and border colour, and UpdatePageProgress shrinks the
 * cell as it leaves the centre page. Clicks pass the cell itself so a listener can read Id.
 */
using System;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Models;

namespace Bowling.GUI
{
	public class FriendRoomInfo : UIScrollViewCell
	{
		[SerializeField]
		private RectTransform _scaledRoot;
		[SerializeField]
		private Image _imgFrame;
		[SerializeField]
		private Image _imgOil;
		[SerializeField]
		private Image _imgRoomTitle;
		[SerializeField]
		private Image _imgRoomTitleBack;
        public RectTransform slidetObject;
        public Text sliderText;
        public Text distance;
        public Text volume;
        [SerializeField]
        private UIButton _btnSelect;

		public Action<FriendRoomInfo> OnRoomClicked;

		public int Id { get; private set; }

		protected override void Show()
		{
			base.Show();
			// Paired with the removal in Hide so a pooled cell does not stack handlers.
			_btnSelect.OnClick += HandleRoomClick;
		}

		protected override void Hide()
		{
			base.Hide();
			_btnSelect.OnClick -= HandleRoomClick;
		}

		public void Setup(mdl_Room_Date data)
		{
			Id = data.r_id;
	        volume.text = data.oil_volume + " mL";
	        distance.text = data.oil_distance + " ft";
	        // Difficulty is read as a percentage: 45 places the marker at 0.45 of its parent's
	        // width.
	        SetSlidetObject(data.oil_difficulty / 100f);
	        sliderText.text = data.oil_difficulty.ToString();
        }

		public void SetupVisual(HTHRoomData.HTHSingleRoomData visualData)
		{
			_imgOil.sprite = visualData.OilPattern;
			_imgFrame.color = visualData.BorderColor;
			_imgRoomTitleBack.color = visualData.BorderColor;
			_imgRoomTitle.sprite = visualData.Title;
		}

		public override void UpdatePageProgress(float progress)
		{
			progress = Mathf.Clamp(Mathf.Abs(progress), 0, 1);
			// The sign is dropped so both sides shrink alike: 0 keeps scale 1, 0.5 gives 0.9, and
			// 1 or beyond gives 0.8.
			var scale = Mathf.Lerp(1, 0.8f, progress);
			_scaledRoot.localScale = new Vector3(scale, scale, scale);
		}

        private void SetSlidetObject(float value)
        {
            if (slidetObject != null)
            {
                var targetPos = slidetObject.anchorMin;
                targetPos.x = value;
                slidetObject.anchorMin = targetPos;
                targetPos = slidetObject.anchorMax;
                targetPos.x = value;
                slidetObject.anchorMax = targetPos;
                // Both anchors share x and the offset is zeroed, so the marker sits exactly at
                // that fraction.
                slidetObject.anchoredPosition = Vector2.zero;
            }
        }
        
		private void HandleRoomClick()
		{
			if (OnRoomClicked != null)
				OnRoomClicked(this);
		}
	}
}
