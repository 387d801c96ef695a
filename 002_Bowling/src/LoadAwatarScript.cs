/*
 * Switches up to two renderers from a default avatar to a player avatar; every reference is
 * optional and checked before use. On enable it can reset to the default and, when isLoadMyAva is
 * set, request the local player's avatar. Network loads listen to NetworkAvatarManager's broadcast
 * events, keep only replies for the requested id, and unsubscribe after the first matching success
 * or error. The Facebook path matches replies by user id instead. OnDisable clears assigned
 * textures and drops the handlers.
 */
using UnityEngine;
using Managers;

public class LoadAwatarScript : MonoBehaviour {

	public MeshRenderer defaultAva;
	public GameObject defaultAvaObj;
	public MeshRenderer playerAva;
	public GameObject playerAvaObj;
	public bool isLoadMyAva;
	public bool doReset=true;
	public bool doHeightChange = true;
	/// <summary>
	/// Id of the latest network request; replies for any other id are ignored.
	/// </summary>
	int thisPlayerId;
	/// <summary>
	/// User id of the latest Facebook request, used to discard replies for other users.
	/// </summary>
	string fbUserID;

	void OnEnable()
	{
		reloadAvatar();
	}

	public void reloadAvatar()
	{
		if (doReset)
			resetPlayerAva ();

		if (isLoadMyAva)
			loadPlayerAva (PlayerManager.PlayerIdentifier ());
	}

	public void loadPlayerAva(int plID)
	{
		loadPlayerAva (plID, false);
	}

	public void resetPlayerAva()
	{
		if(defaultAva)			
			defaultAva.gameObject.SetActive (true);
		if(defaultAvaObj)
			defaultAvaObj.SetActive (true);
		if(playerAva)
			playerAva.gameObject.SetActive (false);
		if(playerAvaObj)
			playerAvaObj.SetActive (false);
	}

	public void loadPlayerAva(int plID, bool reset)
	{
		if (reset)
			resetPlayerAva ();

		// When the player is not authorized, no request is made and the avatar already showing is
		// left as is.
		if (PlayerManager.isPlayerAuthorized) {
			thisPlayerId = plID;
			NetworkAvatarManager.avaLoadComplit += avaLoadComplit;
			NetworkAvatarManager.avaLoadErrorMsg += avaLoadErrorMsg;
			Connector.ava_worker.GetAvatarFromId (plID);
		}
	}

	public void loadPlayerAvatarFacebook(string fb_usrid, SocialNetworkHelper.AvaSize size)
	{
		fbUserID = fb_usrid;
		SocialNetworkHelper.fetchProfileImageForUserId (fb_usrid, gotAvatarHandler, SocialNetworkHelper.AvaSize.small);
	}

	void avaLoadErrorMsg(Avatar_Error err, int id)
	{
		if (id == thisPlayerId) {
			DebugOnScreen.Log("Avatar error " +err.ToString());
			NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
			NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
		}
	}

	void avaLoadComplit(Texture2D tex, int id)
	{
		if (id == thisPlayerId) {
			DebugOnScreen.Log("Avatar load complite "+tex.width+" "+tex.height);
			setupAvatar(tex);
			NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
			NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
		}
	}


	void gotAvatarHandler(string usrID, Texture2D tex)
	{
		// Only the most recently requested user's image is applied.
		if (usrID == fbUserID)
			setupAvatar(tex);
	}

	/// <summary>
	/// Hides both default objects and shows the player ones with the texture, reversing
	/// resetPlayerAva.
	/// </summary>
	void setupAvatar(Texture2D tex)
	{
		if (defaultAva)
			defaultAva.gameObject.SetActive (false);
		if (defaultAvaObj)
			defaultAvaObj.SetActive (false);
		if (playerAva) {
			playerAva.gameObject.SetActive (true);
			// Renderer.material gives this renderer its own material instance, so other objects
			// using the same material are not retextured.
			playerAva.GetComponent<Renderer>().material.mainTexture = tex;
		}
		if(playerAvaObj)
		{
			playerAvaObj.SetActive (true);
			playerAvaObj.GetComponent<Renderer>().material.mainTexture = tex;

		}

	}

	void OnDisable()
	{
		// Clearing the textures means a later enable does not briefly show the previous player's
		// image.
		if(playerAva)
			playerAva.GetComponent<Renderer>().material.mainTexture = null;
		if(playerAvaObj)
			playerAvaObj.GetComponent<Renderer>().material.mainTexture = null;
		NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
		NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
	}
}
