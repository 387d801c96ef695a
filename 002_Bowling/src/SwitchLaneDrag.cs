/*
 * Lets the player drag the ball sideways at the ball returner to switch lanes. Pointer-down stores
 * the ball position and the pointer's hit on the z = 0 plane. Dragging moves the ball by the
 * pointer's offset in x and y. On release over a GrabliCollider-layer object with more than 0.5
 * units of sideways movement, the CHANGE_LANE setting flips between 0 and 1 and is applied. Each
 * handler acts only at the ball returner when lane change is allowed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwitchLaneDrag : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler
{
	private bool dragging;
	public GameObject ballDrag;
	private Vector3 _intialPosition;
	private Vector3 _initialDragPosition;
	public RunPsycsTest test;

	public void OnDrag(PointerEventData eventData)
	{
        if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER && GameParams.allowedSettingChange(SettingType.CHANGE_LANE))
        {

		dragging = true;
		Ray myRay = this.test.selectManager.GetComponent<Camera> ().ScreenPointToRay (eventData.position);
		Plane hPlane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 0));
		float distance = 0; 
		// While the pointer ray hits an AimPoints object within 100 units, the ball keeps its last
		// position.
		if(!Physics.Raycast(myRay, 100f, 1 << LayerMask.NameToLayer("AimPoints"))){
		hPlane.Raycast(myRay, out distance); 
		Vector3 _real = myRay.direction * distance + myRay.origin;
		_real -= _initialDragPosition;
		ballDrag.transform.position = new Vector3(_real.x + _intialPosition.x, _real.y + _intialPosition.y, ballDrag.transform.position.z);

		}
        }
	}

	public void OnEndDrag(PointerEventData eventData)
	{
        if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER && GameParams.allowedSettingChange(SettingType.CHANGE_LANE))
        {

		dragging = false;

		Ray myRay = this.test.selectManager.GetComponent<Camera> ().ScreenPointToRay (eventData.position);
		Plane hPlane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 0));
		float distance = 0; 
		
		if(Physics.Raycast(myRay, 100f, 1 << LayerMask.NameToLayer("GrabliCollider"))){


			if(Mathf.Abs(_intialPosition.x-ballDrag.transform.position.x)>0.5f){
				int fff=GameParams.GetSetting(SettingType.CHANGE_LANE);
				// Any value other than 0 becomes 0, so the setting always ends at 0 or 1.
				if(fff==0){fff=1;}else{fff=0;}
				GameParams.SetSetting(SettingType.CHANGE_LANE, fff);

				test.applySetting(SettingType.CHANGE_LANE, fff);
							}
				
			}
			// Runs after every permitted release, whether or not the lane changed.
			test.rotateDragger();
        }
	
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER && GameParams.allowedSettingChange(SettingType.CHANGE_LANE))
        {

		Ray myRay = this.test.selectManager.GetComponent<Camera> ().ScreenPointToRay (eventData.position);
		Plane hPlane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 0));
		
		float distance = 0; 
		hPlane.Raycast(myRay, out distance); 

		Vector3 _real = myRay.direction * distance + myRay.origin;
		_intialPosition = ballDrag.transform.position;
		_initialDragPosition = _real;
        }
	}
}
