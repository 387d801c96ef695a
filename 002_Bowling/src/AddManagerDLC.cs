/*
 * Applies ad-type items from DLCManager's server catalogue to in-scene materials. When a list of
 * updated ids arrives, each ad item is requested from DLCMemoryCash. When a texture for an id
 * loads, it becomes the main texture of the ad material picked by the item's sub-type.
 */
using UnityEngine;

using Common;
using Managers;
using Models;

public class AddManagerDLC : MonoBehaviour {
	
	public Material[] AdMaterials;
	
	void Awake()
	{
	}
	
    void failedToLoadAsset(int id)
    {
        mdl_DLS_Item item = DLCManager.all_server_dlc[id];

        if(item.dlc_type == DLC_TYPE.DLC_Ad)
        {
        }
    }

    void loadedTexForId(int id,Texture2D tex)
    {
        mdl_DLS_Item item = DLCManager.all_server_dlc[id];

        if(item.dlc_type == DLC_TYPE.DLC_Ad)
        {
			// The sub-type's integer value minus one picks the material, so a sub-type worth 2
			// lands on AdMaterials[1].
			int dlcSubId = ((int)item.dlc_sub_type) - 1;
			updateMaterialRender(dlcSubId,tex);
        }
    }

	void updateMaterialRender(int id,Texture2D tex){
		AdMaterials[id].mainTexture = tex;
	}
	void dlcUpdated(System.Collections.Generic.List<int> dlcIdList)
    {
		foreach(int id in dlcIdList)
        {
            mdl_DLS_Item item = DLCManager.all_server_dlc[id];

            if (item.dlc_type == DLC_TYPE.DLC_Ad)
            {
                                  
                Debug.Log("Getting DLC+" + item.dlc_url);
                DLCMemoryCash.getDLCForItemId(item.dlc_id);
            }
        }
    }
	
}
