/*
 * Sets a room label image from a list of sprites indexed by room number minus one each time the
 * object is enabled, then resizes the image to its sprite. The searched room id is used for the
 * pre-game screen and whenever match data is absent or belongs to another room. Match data for the
 * searched room picks the sprite by room type. The pro badge shows only when the manager's current
 * room id is the pro room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomsLabelManager : MonoBehaviour {
    public List<Sprite> rooms = new List<Sprite>();
    public Image root;
    public Image pro;
    public bool PrePairGame;

    [SerializeField]
    private bool _showInvisibleOil;

    public void OnEnable()
    {
        pro.gameObject.SetActive(false);
        if (PrePairGame)
        {
            int asd = Managers.Bowling.BowlingGameManager.findroomID - 1;
            // Ids outside the list leave the current sprite unchanged; room id 3, for example,
            // selects rooms[2].
            if (asd<rooms.Count && asd >=0 )
                root.sprite = rooms[asd];
        }
        else if (Managers.Bowling.BowlingGameManager.MachDate != null && Managers.Bowling.BowlingGameManager.MachDate.room_id == Managers.Bowling.BowlingGameManager.findroomID)
        {
            Models.mdl_Room_Date room = Parser.RoomParser.GetRoomForId(Managers.Bowling.BowlingGameManager.roomID);
            bool isProRoomActive = (Managers.Bowling.BowlingGameManager.roomID == (int)ROOM_ID.PRO_ROOM);
            pro.gameObject.SetActive(isProRoomActive);
            int id = Managers.Bowling.BowlingGameManager.MachDate.room_id;
            int asd = 0;
            switch (id)
            {
                // Pro rooms index by oil level, so oil 2 selects rooms[1]; invisible rooms do so
                // only when _showInvisibleOil is set.
                case (int)ROOM_ID.PRO_ROOM:
                    asd = Managers.Bowling.BowlingGameManager.MachDate.oil - 1;
                    break;
                case (int)ROOM_ID.INVISIBLE_ROOM:
                    asd = _showInvisibleOil ? (Managers.Bowling.BowlingGameManager.MachDate.oil - 1) : (Managers.Bowling.BowlingGameManager.MachDate.room_id - 1);
                    break;
                case (int)ROOM_ID.SAND_ROOM:
                    asd = Managers.Bowling.BowlingGameManager.MachDate.room_id - 1;
                    break;
                default:
                    asd = Managers.Bowling.BowlingGameManager.MachDate.room_id - 1;
                    break;
            }
            root.sprite = rooms[asd];
        }
        else
        {
            int asd = Managers.Bowling.BowlingGameManager.findroomID - 1;
            if (asd < rooms.Count && asd >= 0)
                root.sprite = rooms[asd];
        }
        root.SetNativeSize();
    }
}
