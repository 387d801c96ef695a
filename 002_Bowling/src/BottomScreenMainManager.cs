/*
 * Chooses which bottom-panel window to show from the current game mode, and chooses again whenever
 * GameParams.gameModeChanged fires while the object is enabled. Windows are found by looking for a
 * component of the wanted IBottomScreen type in the Windows list. The first match is opened after
 * the window on top of History is popped and closed. Each open pops one entry before pushing one,
 * so the stack holds at most the currently open window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Менеджер нижней панельки. Переключает окошки сообразно ситуации.
// Каждое окно (IBottomScreen) имеет OnOpen() и OnClose();
// открытое окно сохраняется в History (Stack), а при переключении предыдущее закрывается.
public class BottomScreenMainManager : MonoBehaviour
{
	public List<GameObject> Windows;
	public List<GameObject> Popups;
	private Stack<GameObject> History = new Stack<GameObject>();

	void showWindow(GameObject wnd)
	{
		(wnd.GetComponent(typeof(IBottomScreen)) as IBottomScreen).OnOpen();
		History.Push(wnd);
	}
	void showWindowType(System.Type wndType)
	{
		// If no window has the requested component, nothing is closed and the current window stays
		// open.
		foreach(GameObject window in Windows)
		{
			if(window.GetComponent(wndType)!= null)
			{
				showWindowGeneral(window);
				break;
			}
		}
	}
	void showWindowGeneral(GameObject wnd)
	{
		// The previous window is closed before the new one opens, so asking for the window already
		// open closes and reopens it.
		if(History.Count > 0)
		{
			GameObject current = History.Pop();
			if(current != null)
			{
				(current.GetComponent(typeof(IBottomScreen)) as IBottomScreen).OnClose();
			}
		}
		showWindow(wnd);
	}

	public void OnDisable()
	{
		GameParams.gameModeChanged -= HandlegameModeChanged;
	}
	public void OnEnable()
	{
		GameParams.gameModeChanged += HandlegameModeChanged;
		// Enabling the manager picks a window at once, not only on later mode changes.
		showWindowCurrentMode();
	}

	void HandlegameModeChanged()
	{
		showWindowCurrentMode();
	}
	void showWindowCurrentMode()
	{
		switch(GameParams.getGameMode())
		{
			case GameModes.COMPETE:
				showWindowType(typeof(BS_CompetitionLastShot));
			break;
			case GameModes.FUN:
				showWindowType(typeof(BS_PlayNowLastShot));
			break;
			case GameModes.HOTSPLITS:
				showWindowType(typeof(BS_SeltenorLastShot));
			break;
			case GameModes.TRAIN:
			// Training picks its window from the practice type; any other practice type opens
			// nothing.
			switch(OfflinePracticeInfo.prType)
			{
				case OfflinePracticeInfo.PracticeType.MANUAL:
					showWindowType(typeof(BS_ManualPratice));
				break;
				case OfflinePracticeInfo.PracticeType.PRESET:
				case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
					showWindowType(typeof(BS_SeltenorPractice));
				break;

			}
			break;
			case GameModes.NONE:
				// With no active mode, only a finished hot-splits game opens a final window; the
				// other previous modes leave the current window as it is.
				switch(GameParams.getPrevGameMode())
				{
					case GameModes.COMPETE:
					break;
					case GameModes.FUN:
					break;
					case GameModes.HOTSPLITS:
						showWindowType(typeof(BS_SeltenorFinal));
					break;
					case GameModes.TRAIN:
					switch(OfflinePracticeInfo.prType)
					{
						case OfflinePracticeInfo.PracticeType.MANUAL:
						break;
						case OfflinePracticeInfo.PracticeType.PRESET:
						case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
						break;
					}
					break;
					case GameModes.NONE:
						Debug.LogError("Unpredictable behaviour buttom screen");
					break;
				}
			break;
		}
	}

}
