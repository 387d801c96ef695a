/*
 * Drives a quick-chat panel. Phrase lists are built from the emoji categories loaded by
 * EmojiParser, one list per category, and the top tab buttons pick which category fills the phrase
 * buttons. Sending a phrase forwards it to BowlingGameManager, logs a CHAT event and locks the
 * buttons for four seconds. Incoming messages show for four seconds in the Answer1 or Answer2
 * bubbles, picked by sender. Enable, login and registration each call UnSetListeners before
 * SetListeners, so the static events are not subscribed twice and the phrase lists are rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Parser;
using UnityEngine;
using UnityEngine.UI;

public class ChatManager : MonoBehaviour
{
    /// <summary>
    /// One phrase list per category, in the same order as emoji, so one index selects both a tab's
    /// name and its phrases.
    /// </summary>
    public List<List<string>> ChatMessages;
    public List<Models.mdl_Emoji_Category> emoji;

    public Button[] buttons;
    public StateButton[] TopButtons;
    public Text Toptext;
    public Color32 ColorEnable;
    public Color32 ColorDisable;
    /// <summary>
    /// Index of the selected tab; SendMssg reads its phrases from here.
    /// </summary>
    public int CurrentTop = 0;
    public GameObject Obj;
    public GameObject[] Answer1;
    public GameObject[] Answer2;
    public GameObject ChatButton;

    public void OnEnable()
    {
        // After a login or registration, these handlers rebuild the phrase lists from the current
        // parser data.
        Receiver.PlayerReceiver.plyLoginSuccessfully += PlayerReceiver_PlyLoginSuccessfully;
        Receiver.PlayerReceiver.plyRegistrSuccessfully += PlayerReceiver_PlyRegistrSuccessfully;
        UnSetListeners();
        SetListeners();
    }



    public void OnDisable()
    {
        UnSetListeners();
        Receiver.PlayerReceiver.plyLoginSuccessfully -= PlayerReceiver_PlyLoginSuccessfully;
        Receiver.PlayerReceiver.plyRegistrSuccessfully -= PlayerReceiver_PlyRegistrSuccessfully;
    }

    private void PlayerReceiver_PlyRegistrSuccessfully(int p_id, string pass)
    {
        UnSetListeners();
        SetListeners();
    }

    private void PlayerReceiver_PlyLoginSuccessfully(int p_id, string pass)
    {
        UnSetListeners();
        SetListeners();
    }

    /// <summary>
    /// Highlights tab id and writes its phrases into the buttons. Phrases beyond the button count are
    /// not shown; buttons past the phrase count are cleared.
    /// </summary>
    public void SetTopButton(int id)
    {
        for (int i = 0; i < TopButtons.Length; i++)
        {
            if (i == id)
            {
                TopButtons[i].ChangeState(1);
            }
            else
            {
                TopButtons[i].ChangeState(0);
            }
        }


        Toptext.text = emoji[id].name;
        CurrentTop = id;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponentInChildren<Text>().text = i < ChatMessages[id].Count ? ChatMessages[id][i] : "";

        }
    }
    public void SetObj()
    {
        if (Obj.activeSelf)
        {
            Obj.SetActive(false);
        }
        else
        {
            Obj.SetActive(true);
        }
    }
    public void SetListeners()
    {
        ChatMessages = new List<List<string>>();
        // If EmojiParser has no data, emoji keeps its previous value, which may be null, and then
        // no tab is filled.
        if (EmojiParser.emoji != null)
        {
            emoji = EmojiParser.emoji.Values.ToList();
        }
        if (emoji != null)
        {
            foreach (var vr in emoji)
            {
                ChatMessages.Add(new List<string>());
                foreach (var temp in vr.items.Values)
                {
                    ChatMessages[ChatMessages.Count - 1].Add(temp.name);
                }

            }
            // Selects the first tab; this needs at least one category.
            SetTopButton(0);
        }

        GameParams.locationChange += HandlelocationChange;
        DragManager.dragchange += DragManager_dragchange;

        Managers.Bowling.BowlingGameManager.enteredNewMsg += BowlingGameManager_enteredNewMsg;

        // Both sets of answer bubbles start hidden.
        foreach (var obg in Answer1)
        {
            obg.SetActive(false);
        }
        foreach (var obg in Answer2)
        {
            obg.SetActive(false);
        }
    }

    public void UnSetListeners()
    {
        GameParams.locationChange -= HandlelocationChange;
        DragManager.dragchange -= DragManager_dragchange;
        Managers.Bowling.BowlingGameManager.enteredNewMsg -= BowlingGameManager_enteredNewMsg;
        // Also returns every phrase button to its enabled color and normal font, undoing a lock
        // from LockChat.
        foreach (var vr in buttons)
        {
            vr.interactable = true;
            var vri = vr.GetComponentInChildren<Text>();
            vri.color = ColorEnable;
            vri.fontStyle = FontStyle.Normal;
        }
    }

    private void BowlingGameManager_enteredNewMsg(string msg_txt, int p_id)
    {
        // Answer1 always shows player 1's lines. If we are player 1, our message goes to Answer1
        // and the opponent's goes to Answer2; otherwise the two swap.
        if (Managers.PlayerManager.PlayerIdentifier() != p_id)
        {
            if (Managers.Bowling.BowlingGameManager.getOurPlayerNumber() == 1)
            {
                StartCoroutine(ShowChat(msg_txt, Answer2));
            }
            else
            {
                StartCoroutine(ShowChat(msg_txt, Answer1));
            }
        }
        else
        {
            if (Managers.Bowling.BowlingGameManager.getOurPlayerNumber() == 1)
            {
                StartCoroutine(ShowChat(msg_txt, Answer1));
            }
            else
            {
                StartCoroutine(ShowChat(msg_txt, Answer2));
            }
        }
    }

    /// <summary>
    /// Disables the phrase buttons and grays them out for four seconds after a send, then restores
    /// them.
    /// </summary>
    public IEnumerator LockChat(string msg_txt)
    {
        foreach (var vr in buttons)
        {
            vr.interactable = false;
            var vri = vr.GetComponentInChildren<Text>();
            vri.color = ColorDisable;
        }
        yield return new WaitForSeconds(4);
        foreach (var vr in buttons)
        {
            vr.interactable = true;
            var vri = vr.GetComponentInChildren<Text>();
            vri.color = ColorEnable;
        }

    }

    /// <summary>
    /// Sets the text on every bubble and shows it fully transparent, so the layout can size the
    /// bubble before it becomes visible.
    /// </summary>
    public IEnumerator ShowChat(string msg_txt, GameObject[] answer)
    {
        Color32 defaultImageColor = Color.black;
        Color32 defaultcolor = Color.black;
        foreach (var vr in answer)
        {
            vr.SetActive(false);
            var vri = vr.GetComponentInChildren<Text>();
            vri.text = msg_txt;
            vr.SetActive(true);
            var imgi = vr.GetComponent<Image>();
            defaultImageColor = imgi.color;
            imgi.color = new Color32(0, 0, 0, 0);
            defaultcolor = vri.color;
            vri.color = new Color32(0, 0, 0, 0);
        }


        // After the frame ends, each bubble is turned off and on again to refresh its layout. The
        // size of the first active bubble is then copied to all, so bubbles on the same side
        // match.
        yield return new WaitForEndOfFrame();
        foreach (var vr in answer)
        {
            vr.SetActive(false);
            vr.SetActive(true);
        }
        // If no bubble is active in the hierarchy, size stays zero.
        Vector2 size = new Vector2();
        foreach (var vr in answer)
        {
            if (vr.activeInHierarchy)
            {
                size = vr.GetComponent<RectTransform>().sizeDelta;
                break;
            }
        }
        // The colors restored here are the ones read from the last bubble in the array.
        foreach (var vr in answer)
        {
            vr.GetComponent<RectTransform>().sizeDelta = size;
            vr.GetComponentInChildren<Text>().color = defaultcolor;
            vr.GetComponent<Image>().color = defaultImageColor;

        }
        yield return new WaitForSeconds(4);
        foreach (var vr in answer)
        {
            vr.SetActive(false);
        }
    }

    public void SendMssg(int i)
    {
        // Buttons beyond the current tab's phrase count show empty text, and pressing them does
        // nothing.
        if (i >= ChatMessages[CurrentTop].Count)
        {
            return;
        }

        Managers.Bowling.BowlingGameManager.SendTextMsg(ChatMessages[CurrentTop][i]);
        var pars = new Dictionary<TypeData, object>();
        // The category is logged as one-based tab and phrase: CurrentTop 0 and i 2 give "1_3".
        pars.Add(TypeData.CHAT_CATEGORY, (CurrentTop + 1).ToString() + "_" + (i + 1).ToString());
        InfoManager.SendEvent(LOG_EVENTS.CHAT, pars);
        StartCoroutine(LockChat(ChatMessages[CurrentTop][i]));
    }

    private void DragManager_dragchange(bool obj)
    {
        // At the start position the button changes only when obj is false. In FUN mode it hides,
        // in COMPETE it shows once emoji is loaded, and other modes leave it unchanged. Away from
        // the start position it always hides.
        if (GameParams.playerLocation == PLAYER_STATE.START_POS)
        {
            if (!obj)
            {
                switch (GameParams.getGameMode())
                {
                    case GameModes.FUN:
                        {

                            ChatButton.SetActive(false);
                            break;
                        }
                    case GameModes.COMPETE:
                        {
                            if (emoji != null)
                            {
                                ChatButton.SetActive(true);
                            }
                            else
                            {
                                ChatButton.SetActive(false); ;
                            }
                            break;
                        }
                }
            }
        }
        else
        {
            ChatButton.SetActive(false);
        }
    }
    private void HandlelocationChange()
    {
        // Applies the same mode rule as the drag handler, but at any location.
        switch (GameParams.getGameMode())
        {
            case GameModes.FUN:
                {
                    ChatButton.SetActive(false);
                    break;
                }
            case GameModes.COMPETE:
                {
                    if (emoji != null)
                    {
                        ChatButton.SetActive(true);
                    }
                    else
                    {
                        ChatButton.SetActive(false); ;
                    }
                    break;
                }
        }

        switch (GameParams.playerLocation)
        {
            case PLAYER_STATE.UPPER_SCREEN:
                {
                    break;
                }
            case PLAYER_STATE.ON_PINDECK:
                {
                    break;
                }
            case PLAYER_STATE.START_POS:
                {
                    break;
                }
            case PLAYER_STATE.BALL_RETURNER:
                {
                    break;
                }
        }
    }
}
