/*
 * Fills one reel slot of the free-spin display with a prize's picture and label. SetupSlot picks
 * by prize type between loading a shop item icon through _loadedObject and showing a serialized
 * currency or card sprite with a formatted amount or day count. Sprite rewards show only their own
 * region of the texture, from GetUVRect. Each picture is then fitted to the slot by UpdateSize,
 * and rotation and motion blur are passed to the FreespinReelSlotImage on the picture.
 */
using System.Collections.Generic;
using Managers;
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
	public class FreespinReelSlot : MonoBehaviour
	{
		/// <summary>
		/// Maps a gold subscription item's itm_id to the day count shown on its card; an id missing
		/// here makes SetupSlot throw KeyNotFoundException.
		/// </summary>
		private static Dictionary<int, int> GOLDEN_CARD_DAY_MAP = new Dictionary<int, int>
		{
			{1076, 1},
			{1077, 7},
			{1078, 30},
			{1079, 90},
			{1080, 180},
			{1081, 360}
		};

		private static Dictionary<int, int> SILVER_CARD_DAY_MAP = new Dictionary<int, int>
		{
			{1070, 1},
			{1071, 7},
			{1072, 30},
			{1073, 90},
			{1074, 180},
			{1075, 360}
		};

		[SerializeField]
		private LoadDLCIconuGUI _loadedObject;
		[SerializeField]
		private Text _currencyLabel;

		[SerializeField]
		private Sprite _chipsReward;
		[SerializeField]
		private Sprite _coinsReward;
		[SerializeField]
		private Sprite _goldCard;
		[SerializeField]
		private Sprite _silverCard;

		private FreespinReelSlotImage _slotImage;
		private RectTransform _rectTransform;

		public FreespinReelSlotImage SlotImage
		{
			// Caches the picture cast to FreespinReelSlotImage; if the picture is another RawImage
			// type the cast yields null and is retried on each access.
			get { return _slotImage = _slotImage == null
				? _loadedObject.picture as FreespinReelSlotImage
				: _slotImage; }
		}

		public RectTransform RectTransform
		{
			get { return _rectTransform = _rectTransform == null
				? transform as RectTransform
				: _rectTransform; }
		}

		public int Index { get; private set; }

		public void SetupSlot(int index, mdl_Prize_Data prize)
		{
			Index = index;

			var imgRotation = Vector3.zero;
			var imgPos = Vector3.zero;
			var txtPos = Vector3.zero;
			var uvRect = new Rect(Vector2.zero, Vector2.one);
			var currencyTxt = string.Empty;

			var item = ConfigManager.getShopItemById(prize.Item);

			// Reset to the full texture first so an item icon never keeps a sprite sub-rect from
			// an earlier prize in this slot; uvRect then becomes Rect.zero as a marker for no
			// override.
			_loadedObject.picture.uvRect = uvRect;
			uvRect = Rect.zero;
			_loadedObject.ClearIdToLoad();

			switch (prize.Type)
			{
				case SHOP_ITEM_TYPE.SIT_BALL:
					_loadedObject.loadIconForItem(item);

					break;
				case SHOP_ITEM_TYPE.SIT_PINS:
					// Pins are drawn tilted, and SetRotation uses this nonzero z to choose a
					// diagonal blur shift.
					imgRotation.z = -45;
					_loadedObject.loadIconForItem(item);

					break;
				case SHOP_ITEM_TYPE.SIT_SHOES:
					_loadedObject.loadIconForItem(item);

					break;
				case SHOP_ITEM_TYPE.SIT_GLOVES:
					_loadedObject.loadIconForItem(item);

					break;
				case SHOP_ITEM_TYPE.SIT_COINS1:
					currencyTxt = UGUIHelper.KiloFormatWithoutSpace(prize.Count);
					_loadedObject.picture.texture = _chipsReward.texture;
			        uvRect = GetUVRect(_chipsReward);
					break;
				case SHOP_ITEM_TYPE.SIT_COINS:
					currencyTxt = UGUIHelper.KiloFormatWithoutSpace(prize.Count);
					_loadedObject.picture.texture = _coinsReward.texture;
			        uvRect = GetUVRect(_coinsReward);
					break;
				case SHOP_ITEM_TYPE.SIT_SERVICE:
					var service = item as mdl_Shop_Item_Service;
					// Only subscription services get a card; other services set no sprite or text
					// here.
					if (service != null && service.offerType == OfferType.Subscription)
					{
						if (service.serviceType == ServiceType.CombinedGold)
						{
							_loadedObject.picture.texture = _goldCard.texture;
							var days = GOLDEN_CARD_DAY_MAP[service.itm_id];
							currencyTxt = UGUIHelper.CardFormat(days);
							// The card is raised and the day text placed below it.
							imgPos.y = 22;
							txtPos.y = -70;

							uvRect = GetUVRect(_goldCard);
						}

						if (service.serviceType == ServiceType.CombinedSilver)
						{
							_loadedObject.picture.texture = _silverCard.texture;
							var days = SILVER_CARD_DAY_MAP[service.itm_id];
							currencyTxt = UGUIHelper.CardFormat(days);
							imgPos.y = 22;
							txtPos.y = -70;

							uvRect = GetUVRect(_silverCard);
				        }
					}

					break;
				default:
					Logger.Global.LogError("UNHANDLED FREESPIN REWARD: {0}", prize.Type);
					break;
			}

			_currencyLabel.text = currencyTxt;
			_currencyLabel.rectTransform.localPosition = txtPos;

			// Rect.zero means keep the full-texture rect set before the switch.
			if (uvRect != Rect.zero)
			{
				_loadedObject.picture.uvRect = uvRect;
			}
			
			UpdateSize(_loadedObject.picture);

			_loadedObject.picture.rectTransform.localPosition = imgPos;
			SlotImage.SetRotation(imgRotation);
		}

		public void SetMotionBlur(float percent)
		{
			SlotImage.SetMotionBlur(percent);
		}

		private void UpdateSize(RawImage image)
		{
			image.SetNativeSize();
			// Scales the native size so the larger ratio becomes 1, keeping aspect: a 400x200
			// picture in a 200x200 slot gives ratios 2 and 1 and becomes 200x100, and a 100x50
			// picture is scaled up to the same 200x100.
			var pictureRatioX = image.rectTransform.sizeDelta.x / RectTransform.sizeDelta.x;
			var pictureRatioY = image.rectTransform.sizeDelta.y / RectTransform.sizeDelta.y;

			var resultRatio = Mathf.Max(pictureRatioX, pictureRatioY);

			image.rectTransform.sizeDelta = new Vector2(image.rectTransform.sizeDelta.x / resultRatio, image.rectTransform.sizeDelta.y / resultRatio);
		}

	    private Rect GetUVRect(Sprite s)
	    {
	        var textureRect = new Rect();

		    var r = s.textureRect;
		    // Converts the sprite's pixel rect to normalized UVs, e.g. a 128x128 region at (256,
		    // 0) in a 512x256 texture gives position (0.5, 0) and size (0.25, 0.5).
		    var scale = new Vector2(1f / s.texture.width, 1f / s.texture.height);

            textureRect.position = Vector2.Scale(r.position, scale);
            textureRect.size = Vector2.Scale(r.size, scale);
	        return textureRect;
	    }
	}
}
