/*
 * Requests a DLC texture for a shop item and writes it into one assigned Material, so every
 * renderer using that material changes. Only a broadcast matching the pending id is applied while
 * the object is active, after which the id resets to -1 and further broadcasts are ignored.
 */
using UnityEngine;
using Common;

public class LoadDLCContentTextureMaterial : MonoBehaviour {

	public Material material;
	private int dlcIDToLoad = -1;
	int objectID=0;
	
	void OnEnable()
	{		
		DLCMemoryCash.loadedTexForId += loadedTexForId;
	}
	
	void OnDisable()
	{
		DLCMemoryCash.loadedTexForId -= loadedTexForId;
	}
	
	public void textureLoaded(Texture2D tex)
	{		
		
			material.mainTexture = tex; 			
		
		dlcIDToLoad = -1;
	}
	
	void loadedTexForId(int id, Texture2D tex)
	{
		if (gameObject.activeSelf && id == dlcIDToLoad) {
			textureLoaded(tex);
		}
	}
		
	public void loadTextureForItem(Models.mdl_Shop_Item item, DLC_SUB_TYPE subType)
	{


		if (item == null) return;
		
		int id = item.getDLC (DLC_TYPE.DLC_TEXTURE, subType);
		if (id != -1) {
			dlcIDToLoad = id;
			DLCMemoryCash.getDLCForItemId(id);
		}
		
	}
}
