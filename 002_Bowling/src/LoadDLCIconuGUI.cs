/*
 * Shows a texture in a RawImage: either a DLC icon fetched through DLCMemoryCash or a player
 * avatar fetched through Connector.ava_worker. Results come back as shared events, and each
 * handler ignores ids other than the last one requested, held in dlcIDToLoad and thisPlayerId.
 * Without manualLoad, subscriptions follow enable and disable. With it, prepareImage and disable
 * manage the DLC subscription by hand. The loading object stays visible until a matching DLC
 * texture arrives.
 */
using UnityEngine;
using System.Linq;
using Models;
using UnityEngine.UI;
using Common;


public class LoadDLCIconuGUI : MonoBehaviour
{
	public bool overwriteWidthHeight = true;
	public Texture2D defaultTexture;
	public GameObject loading;
	public RawImage picture;
	public bool dontDisableRawImage;
	public bool minSize;
	public bool manualLoad;
	public bool isAvatar;


	/// <summary>
	/// −1 means nothing has been requested. Both ids survive disabling, so OnEnable can request the
	/// avatar again.
	/// </summary>
	private int dlcIDToLoad = -1;
	private int thisPlayerId = -1;

	void OnEnable()
	{
		if(dontDisableRawImage && picture==null)
			picture = gameObject.GetComponent<RawImage>();

		if (!manualLoad)
		{
			if (loading != null)
				loading.SetActive(true);

			DLCMemoryCash.loadedTexForId += loadedTexForId;
			Managers.NetworkAvatarManager.avaLoadComplit += avaLoadComplit;
			Managers.NetworkAvatarManager.avaLoadErrorMsg += avaLoadErrorMsg;


			if (!isAvatar)
			{
				if (!dontDisableRawImage)
					picture.gameObject.SetActive(false);
			}
			else
			{
				this.picture.texture = defaultTexture;

				if (thisPlayerId != -1)
				{
					loadAvatar(thisPlayerId);
				}
			}
		}
	  
	}

	public void prepareImage(int dlcID)
	{
		if (loading != null)
			loading.SetActive(true);
		
		picture.gameObject.SetActive(true);
		picture.texture = defaultTexture;

		// Removing first keeps a single subscription however often this is called.
		DLCMemoryCash.loadedTexForId -= loadedTexForId;
		DLCMemoryCash.loadedTexForId += loadedTexForId;
		loadIconForID(dlcID);

		
	}
    public void disable()
    {
        DLCMemoryCash.loadedTexForId -= loadedTexForId;
        picture.texture = defaultTexture;
	}

	void OnDestroy()
	{
		// This also runs for manualLoad, where OnDisable leaves the subscription in place.
		DLCMemoryCash.loadedTexForId -= loadedTexForId;
	}
	

	void OnDisable()
	{
		if (!manualLoad)
		{
			DLCMemoryCash.loadedTexForId -= loadedTexForId;
			Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
			Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
		}
	}

	private void loadedTexForId(int id, Texture2D tex)
	{
		if (id == dlcIDToLoad)
		{
			if (loading != null)
				loading.SetActive(false);
			
			if (picture != null)
			{
                picture.gameObject.SetActive(true);
				
				picture.texture = tex;
				if (overwriteWidthHeight)
				{
					if (!minSize)
					{
						picture.SetNativeSize();
					}
					else
					{
						picture.SetNativeSize();
						// Fits the native size inside this rect while keeping aspect. E.g. native
						// 400×200 in a 100×100 rect gives ratios 4 and 2, and dividing by 4 yields
						// 100×50.
						var ratioW = picture.rectTransform.sizeDelta.x / this.GetComponent<RectTransform>().sizeDelta.x;
						var ratioH = picture.rectTransform.sizeDelta.y / this.GetComponent<RectTransform>().sizeDelta.y;

						var ratioMax = Mathf.Max(ratioW, ratioH);
						picture.rectTransform.sizeDelta = new Vector2(picture.rectTransform.sizeDelta.x / ratioMax, picture.rectTransform.sizeDelta.y / ratioMax);
					}
				}
			}
		}
	}

	public void loadIconForItem(mdl_Shop_Item item,DLC_SUB_TYPE subType = DLC_SUB_TYPE.DLCST_NONE)
	{
		if (item != null)
		{
			var id_ = item.getDLC(DLC_TYPE.DLC_ICON, subType);
			// −1 from getDLC means there is no icon, and the previous dlcIDToLoad is kept.
			if (id_ != -1)
			{
				dlcIDToLoad = id_;
				DLCMemoryCash.getDLCForItemId(id_);
			}
		}
	}

	public void loadIconForID(int id)
	{
		dlcIDToLoad = id;
		DLCMemoryCash.getDLCForItemId(id);
	}


	public void ClearIdToLoad()
	{
		// Later DLC replies are ignored until a new id is requested.
		dlcIDToLoad = -1;
	}

	public void loadAvatar(int id)
	{
		thisPlayerId = id;
		Connector.ava_worker.GetAvatarFromId(id);
	}

	void avaLoadErrorMsg(Avatar_Error err, int id)
	{
		if (thisPlayerId == id)
		{
			// On an error for this player, the default texture is shown.
			picture.texture = defaultTexture;
		}
	}

	void avaLoadComplit(Texture2D tex, int id)
	{
		if (id == thisPlayerId)
		{
			picture.texture = tex;
		}
	}
}
