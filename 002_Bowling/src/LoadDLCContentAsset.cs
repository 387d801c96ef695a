/*
 * Shows a loading object until a DLC asset bundle for a shop item arrives, then instantiates the
 * bundle's main asset under objectParent at a fixed local pose. loadTextureForItem stores the
 * wanted DLC id and asks DLCMemoryCash for it. A bundle broadcast is accepted only while the
 * object is active, has no instance yet and the id matches. Disabling destroys the instance.
 */
using UnityEngine;
using Common;

public class LoadDLCContentAsset : MonoBehaviour {

	public GameObject loading;
	public GameObject[] toActivate;
	public GameObject objectParent;
	public Vector3 localPostion;
	public Vector3 localRotation;
	/// <summary>
	/// Stays -1 until a request; a getDLC result of -1 is never stored, so nothing is requested.
	/// </summary>
	private int dlcIDToLoad = -1;
	private GameObject instance;

	void OnEnable()
	{
		loading.SetActive (true);
		foreach (var item in toActivate) 
			item.SetActive(false);
	
		DLCMemoryCash.loadedAssetBundle += loadedAssetBundle;
	}

	void OnDisable()
	{
		DLCMemoryCash.loadedAssetBundle -= loadedAssetBundle;
		
		if(instance != null)
		{
			Destroy(instance);
			instance = null;
		}
	}

	void loadedAssetBundle(int id, AssetBundle b)
	{
		// Requiring a null instance keeps later broadcasts from creating a second copy.
		if (gameObject.activeSelf && instance == null && id == dlcIDToLoad) {


			loading.SetActive (false);
			foreach (var item in toActivate) 
				item.SetActive(true);
		
			instance = (GameObject)Instantiate (b.mainAsset);
			instance.transform.parent = objectParent.transform;
			instance.transform.localPosition = localPostion;
			instance.transform.localRotation = Quaternion.Euler (localRotation);
			// Unit scale is forced after parenting.
			instance.transform.localScale  = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}

	public void loadTextureForItem(Models.mdl_Shop_Item item, DLC_SUB_TYPE subType)
	{
		if (item == null) return;
		
		int id = item.getDLC (DLC_TYPE.DLC_ASSET, subType);
		if (id != -1) {
			dlcIDToLoad = id;
			DLCMemoryCash.getDLCForItemId(id);
		}
	}
}
