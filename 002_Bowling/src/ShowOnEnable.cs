/*
 * Raises inspector events: OnEnab then OnEnableExtend on enable, OnDis then OnDisExtend on
 * disable, and OnEvnt when OnEvent is called. Deb logs its text as an error.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShowOnEnable : MonoBehaviour {
	public UnityEvent OnEvnt;
	public UnityEvent OnEnab;
	public ExtendedEvent OnEnableExtend;

	public UnityEvent OnDis;
	public ExtendedEvent OnDisExtend;

	public void Deb(string t){
		Debug.LogError(t);
	}

	void OnEnable(){
		OnEnab.Invoke();
		OnEnableExtend.Invoke();
	}

	void OnDisable(){
		OnDis.Invoke();
		OnDisExtend.Invoke();
	}

	public void OnEvent(){
		OnEvnt.Invoke();
	}
}
