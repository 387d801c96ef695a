/*
 * Each frame while a room is set, shows the Coin sprite for CT_GAME prize rooms and the Chips
 * sprite for any other prize type.
 */
using Managers.Bowling;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class ChipCoinsSwitcher : MonoBehaviour
{
	public Sprite Coin;

	public Sprite Chips;

	public void OnEnable()
	{
	}

	public void Update()
	{
		if (BowlingGameManager.roomID != 0)
		{
			if (Parser.RoomParser.room_date_dic[BowlingGameManager.roomID].r_prize_type == COST_TYPE.CT_GAME)
			{
				GetComponent<Image>().sprite = Coin;
			}
			else
			{
				GetComponent<Image>().sprite = Chips;
			}
		}
	}
}
