/*
 * Puts a DLC texture for a shop item onto a set of renderers, showing a loading object and hiding
 * the others until it arrives. A request stores the DLC id and asks DLCMemoryCash for it. A
 * texture broadcast is applied only while the object is active and the id matches, then the id
 * returns to -1 so later broadcasts are ignored.
 */
using UnityEngine;
using Common;

public class LoadDLCContentTexture : MonoBehaviour {

	public GameObject loading;
	public GameObject[] toActivate;
	public GameObject[] toChangeTexture;
	/// <summary>
	/// Horizontal texture shift applied when objectID is 0.
	/// </summary>
	public Vector2 offset = new Vector2(-0.504f, 0);
	private int dlcIDToLoad = -1;
	/// <summary>
	/// 0 applies offset and 1 applies zero offset; any other value leaves each material's offset
	/// unchanged.
	/// </summary>
	private int objectID=1;
	public bool resetOnStart = true;

	void OnEnable()
	{
		// With resetOnStart off, the previous texture and active objects stay visible while the
		// next one loads.
		if (resetOnStart) {
			if (loading)
				loading.SetActive (true);
			foreach (var item in toActivate) 
				item.SetActive(false);
			foreach (var item in toChangeTexture) 
				item.GetComponent<Renderer>().material.mainTexture = null; 
		}
		DLCMemoryCash.loadedTexForId += loadedTexForId;
	}

	void OnDisable()
	{
		DLCMemoryCash.loadedTexForId -= loadedTexForId;
	}

	public void textureLoaded(Texture2D tex)
	{
		if (loading)
			loading.SetActive (false);
		foreach (var item in toActivate) 
			item.SetActive(true);
		
		
		foreach (GameObject item in toChangeTexture) {
			item.GetComponent<Renderer>().material.mainTexture = tex; 
			if(objectID==0)
				item.GetComponent<Renderer>().material.mainTextureOffset = offset;
			else if(objectID==1)
				item.GetComponent<Renderer>().material.mainTextureOffset = Vector2.zero;
		}

		// Clearing the id means a repeat broadcast for the same DLC is not applied again.
		dlcIDToLoad = -1;
	}

	void loadedTexForId(int id, Texture2D tex)
	{
		if (gameObject.activeSelf && id == dlcIDToLoad) {
			textureLoaded(tex);
		}
	}

	public void loadTextureForItem(Models.mdl_Shop_Item item, DLC_SUB_TYPE subType, int switchID)
	{
		// objectID is read only when the texture arrives, so a later call before arrival changes
		// which offset is used.
		objectID= switchID;
		loadTextureForItem(item,subType);
	}

	public void loadTextureForItem(Models.mdl_Shop_Item item, DLC_SUB_TYPE subType = DLC_SUB_TYPE.DLCST_NONE)
	{
		if (item == null) return;

		if (item == null) return;
		
		int id = item.getDLC (DLC_TYPE.DLC_TEXTURE, subType);
		if (id != -1) {
			dlcIDToLoad = id;
			DLCMemoryCash.getDLCForItemId(id);
		}

	}
}
