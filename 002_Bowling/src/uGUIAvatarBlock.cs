/*
 * Fills a player card with a name, scores, a crown tinted and numbered by level, an avatar fetched
 * by player id, and friend buttons chosen by friendship state. Friend request events are
 * subscribed while enabled, and each one refreshes the buttons. Avatar events are subscribed per
 * LoadAvatar and dropped as soon as a success or an error for thisPlayerId arrives. Load needs
 * CrownManager.CrownColorManager to be set already by that component's Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

public class uGUIAvatarBlock : MonoBehaviour
{
	public GameObject Ava;
	public GameObject Crown;
	public GameObject PlayerName;

	public Texture2D DefaultAva;
	public GameObject AvgScore;
	public GameObject BestScore;

	public GameObject friend_off;
	public GameObject add_friend;
	public GameObject friends;

	int thisPlayerId;

	public GameObject CrowText;
	public Font crownfont;
	bool loaded = false;

	private void managePlayerBlock()
	{
		// Only friend_off is null-checked. When it is set, add_friend and friends must be set too.
		if (friend_off != null)
		{
			var friendsType = Managers.FriendsManager.GetPlayerType(thisPlayerId);
			// The local player's own card shows none of the three buttons.
			if (thisPlayerId == Managers.PlayerManager.PlayerIdentifier())
			{
					friend_off.SetActive(false);
					add_friend.SetActive(false);
					friends.SetActive(false);
			}
			else
			{
				// Any friend type not listed leaves the three buttons as they were.
				switch (friendsType)
				{
					case TypeOfFriend.CALLING_TO_ME:
					case TypeOfFriend.IAM_CALLING:
					case TypeOfFriend.FRIENDS:
						{
							friend_off.SetActive(false);
							add_friend.SetActive(false);
							friends.SetActive(true);
							break;
						}
					case TypeOfFriend.FRIENDS_REQUESTS:
					case TypeOfFriend.NONE:
						{
							friend_off.SetActive(false);
							add_friend.SetActive(true);
							friends.SetActive(false);
							break;
						}
					case TypeOfFriend.SENT_REQUESTS:
						{
							friend_off.SetActive(true);
							add_friend.SetActive(false);
							friends.SetActive(false);
							break;
						}
				}
			}
		}
	}

	void HandlefriendsRequestTo(mdl_Request_To_Friend requestList)
	{
		managePlayerBlock();
	}

	void HandlefriendsRequestFrom(mdl_Request_To_Friend requestList)
	{
		managePlayerBlock();
	}

	public void Friend()
	{
		Managers.FriendsManager.AddToOrApproveFriends(thisPlayerId);
	}

	public void OnEnable()
	{
		Managers.FriendsManager.friendsRequestFrom += HandlefriendsRequestFrom;
		Managers.FriendsManager.friendsRequestTo += HandlefriendsRequestTo;
		// Uses the id from the last Load, or 0 before any Load.
		managePlayerBlock();

		Ava.GetComponent<RawImage>().texture = DefaultAva;

		loaded = false;
	}

	public void SetCrowText()
	{
		// A text child is created only when Crown has none. Otherwise CrowText keeps its assigned
		// value.
		if (Crown.transform.childCount == 0)
		{
			CrowText = new GameObject("Created");
			CrowText.AddComponent<Text>().font = crownfont;
			CrowText.GetComponent<Text>().fontSize = 28;
			CrowText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			CrowText.GetComponent<Text>().color = Color.black;
			CrowText.GetComponent<Text>().rectTransform.sizeDelta = new Vector2(100, 47);

			CrowText.transform.SetParent(Crown.transform);
			CrowText.transform.localScale = new Vector3(1, 1, 1);
			CrowText.transform.localPosition = new Vector3(-3.5f, -7.01f, 0);
			CrowText.GetComponent<RectTransform>().localRotation = new Quaternion(0, 0, 0, 0);
			CrowText.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, -16.4f));
		}
	}

	public void OnDisable()
	{
		Ava.GetComponent<RawImage>().texture = DefaultAva;

		Managers.FriendsManager.friendsRequestFrom -= HandlefriendsRequestFrom;
		Managers.FriendsManager.friendsRequestTo -= HandlefriendsRequestTo;
	}

	void OnDestroy()
	{
		// The avatar events are shared, so a pending request would otherwise still call this
		// destroyed component.
		Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
	}

	public void LoadAvatar(int plID)
	{

		// Removing first keeps exactly one subscription when this is called again before a reply.
		Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
		Managers.NetworkAvatarManager.avaLoadComplit += avaLoadComplit;
		Managers.NetworkAvatarManager.avaLoadErrorMsg += avaLoadErrorMsg;

		Connector.ava_worker.GetAvatarFromId(plID);
	}

	public void Load(int ID, int Level)
	{
		// An ID of −1 skips the avatar request and keeps the previous thisPlayerId.
		if (ID != -1)
		{
			thisPlayerId = ID;
			LoadAvatar(ID);
		}
		// Level is also the index into CrownColors.
		CrownManager.CrownColorManager.SetColor(Crown, Level);
		SetCrowText();
		CrowText.GetComponent<Text>().text = Level.ToString();
	}

	public void Load(int ID, int Level, string PlayerNickName)
	{
		// Pads with spaces to at least 15 characters, so "Ann" gains 12 spaces and longer names
		// are unchanged.
		PlayerName.GetComponent<Text>().text = PlayerNickName.PadRight(15);
		thisPlayerId = ID;
		LoadAvatar(ID);
		CrownManager.CrownColorManager.SetColor(Crown,Level);
		SetCrowText();

		if (CrowText != null)
		{
			CrowText.GetComponent<Text>().text = Level.ToString();	
		}
	}

	public void Load(int ID, int Level, string PlayerNickName, int Avgscore, int Bestscore)
	{
		PlayerName.GetComponent<Text>().text = PlayerNickName;
		AvgScore.GetComponent<Text>().text = Avgscore.ToString();
		BestScore.GetComponent<Text>().text = Bestscore.ToString();
		thisPlayerId = ID;
		LoadAvatar(ID);
		CrownManager.CrownColorManager.SetColor(Crown,Level);
		SetCrowText();
		if (CrowText != null)
		{
			
			CrowText.GetComponent<Text>().text = Level.ToString();
		}
	}

	void avaLoadErrorMsg(Avatar_Error err, int id)
	{
		if (id == thisPlayerId)
		{
			// On an error, the avatar stays on the default texture set in OnEnable.
			Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
			Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
			loaded = true;
		}			
	}

	void avaLoadComplit(Texture2D tex,int id)
	{
		if (id == thisPlayerId)
		{
			Ava.GetComponent<RawImage>().texture = tex;
			Managers.NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
			Managers.NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
			loaded = true;
		}
	}
}
