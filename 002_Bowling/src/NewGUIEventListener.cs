/*
 * On a pointer click, invokes the inspector OnClick event and then the code subscribers of
 * ClickEvent, but only while the Toggle on this object is interactable. RemoveAll drops code
 * subscribers only.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class NewGUIEventListener : MonoBehaviour, IPointerClickHandler
{
	public UnityEvent OnClick;

	public event Action ClickEvent;
    
	public void OnPointerClick(PointerEventData eventData)
	{
		if (GetComponent<Toggle>().IsInteractable())
		{ 
			OnClick.Invoke();
			if (ClickEvent != null)
				ClickEvent();
		}
	}

	public void RemoveAll()
	{
		ClickEvent = null;
	}
}
