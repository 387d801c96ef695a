/*
 * Shows a hold overlay while the opponent plays. Update sets hold every frame and keeps it active
 * only while the game has started, H2HManager has not ended it, it is not our turn and
 * FloatingMenu is hidden. Room events switch the overlay text between textHoldON and textOpDisc,
 * and they react only to the other player's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoldOnManager : MonoBehaviour
{
    public GameObject hold;
    public RunPsycsTest dataObject;
    

    public Text textHoldON;
    public Text textOpDisc;

    public HoldOnManager()
    {
   
    }

    public void OnEnable()
    {
        // Each enable starts from the hold-on text.
        textHoldON.enabled = true;
        textOpDisc.enabled = false;
        Managers.Bowling.BowlingGameManager.isPlayerDisconnectFromRoom += BowlingGameManager_IsPlayerDisconnectFromRoom;
        Managers.Bowling.BowlingGameManager.isPlayerReconnectToRoom += BowlingGameManager_IsPlayerReconnectToRoom;
        Managers.Bowling.BowlingGameManager.isGameFindReciver += BowlingGameManager_IsGameFindReciver;
        Managers.Bowling.BowlingGameManager.isSessionEnd += sessionEnd;
    }

    private void BowlingGameManager_IsGameFindReciver(int obj)
    {
        textHoldON.enabled = true;
        textOpDisc.enabled = false;
    }

    private void BowlingGameManager_IsPlayerDisconnectFromRoom(int obj)
    {
        // Our own disconnect is ignored; the opponent's swaps in the disconnect text.
        if (Managers.PlayerManager.PlayerIdentifier() != obj)
        {
            textHoldON.enabled = false;
            textOpDisc.enabled = true;
        }

    }

    private void BowlingGameManager_IsPlayerReconnectToRoom(int obj)
    {
        {
            if (Managers.PlayerManager.PlayerIdentifier() != obj)
            {
                textHoldON.enabled = true;
                textOpDisc.enabled = false;
            }
        }
    }
    public void OnDisable()
    {
        Managers.Bowling.BowlingGameManager.isPlayerDisconnectFromRoom -= BowlingGameManager_IsPlayerDisconnectFromRoom;
        Managers.Bowling.BowlingGameManager.isPlayerReconnectToRoom -= BowlingGameManager_IsPlayerReconnectToRoom;
        Managers.Bowling.BowlingGameManager.isGameFindReciver -= BowlingGameManager_IsGameFindReciver;
        Managers.Bowling.BowlingGameManager.isSessionEnd -= sessionEnd;
    }

    private void sessionEnd()
    {
        // Update recomputes hold on its next call from game state, so the hide lasts only while
        // those checks also hide it.
        hold.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (Managers.Bowling.BowlingGameManager.IsGameStart && !H2HManager.endOfGame)
        {
            if (Managers.Bowling.BowlingGameManager.isMyTurnOld())
            {
                hold.SetActive(false);
            }
            else
            {
                if (FloatingMenu.isShow)
                {
                    hold.SetActive(false);
                }
                else
                {
                    hold.SetActive(true);
                }
                
               
            }
        }
        else
        {
            hold.SetActive(false);
        }
    }
}
