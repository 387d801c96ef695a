/*
 * Gathers the scene objects the bowling lanes use, such as pins, lanes, bumpers, returner balls,
 * gloves and shoes, and publishes one component through the static _instance, which Awake and
 * OnEnable set and OnDisable clears. initBallsOnReturner fills the shared onReturnerRenderer map
 * from ball item IDs to pooled ball objects. It places each ball in its slot, wires its buttons
 * and textures it. roolOutCurBallReturner, activateAllOnReturner and resetBallPositions then
 * rebuild bodies, reactivate balls or move them back to their slots. Pin helpers switch between
 * detail sets, apply per-mode textures and lay out the ten-pin triangle, and the partial Glove
 * adds a strength value read from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using Models;
using Common;

public partial class Glove {
	/// <summary>
	/// Loaded by loadStrengths from the PlayerPrefs key formed by appending PREF_GLOVE_STRENGTHS to
	/// the glove id.
	/// </summary>
	public float strengths;
	public int centerMassShift;
	/// <summary>
	/// Returns true only when the strength is positive after loading. A missing key leaves the
	/// current value in place, so a glove never saved, with the default of 0, returns false.
	/// </summary>
	public bool loadStrengths () {
		if (PlayerPrefs.HasKey (id + ClientProfileData.PREF_GLOVE_STRENGTHS)) {
			strengths = PlayerPrefs.GetFloat (id + ClientProfileData.PREF_GLOVE_STRENGTHS);
		}
		return strengths > 0;
	}
}




public class InventaryData : MonoBehaviour {
	
	
	/// <summary>
	/// getTextureForPins scans these entries in order and returns the texture array of the first
	/// entry whose game mode list contains the requested mode.
	/// </summary>
	public LightMapManager.LightMaps[] pinTextures;
	/// <summary>
	/// X offset added to the local positions of the second-lane pin spots in placePinSpots.
	/// </summary>
	public static float secondShift = 1.83691f;
	public static int SLOTS_NUMBER = 5;
	public float ballMaxRmp;
	public float rpmFactor;
	/// <summary>
	/// Cache behind ballMaxOmega, where 0 means not yet computed.
	/// </summary>
	private float ballMaxOmega_;
	/// <summary>
	/// Converts ballMaxRmp from revolutions per minute to radians per second on the first read, so
	/// 300 gives 300 × 2π / 60 ≈ 31.42. After that the cached value is returned, so a later change
	/// to ballMaxRmp has no effect, and a ballMaxRmp of 0 is recomputed on every read.
	/// </summary>
	public float ballMaxOmega {
		get {
			if (ballMaxOmega_ == 0) {
				ballMaxOmega_ = ballMaxRmp * 2 * Mathf.PI / 60;
			}
			return ballMaxOmega_;
		}
	}
	public GameObject mirrorRenderer;
	
	/// <summary>
	/// Parallel to ballsOnReturner by index: the ball at index i is placed at the local position of
	/// slot i.
	/// </summary>
	public Transform[] ballSlotsOnReturner;
	public GameObject[] ballsOnReturner;
	/// <summary>
	/// Static, so every instance shares it. It maps a ball item ID to the pooled ball object from
	/// ballsOnReturner that shows it, and initBallsOnReturner replaces it whenever it rebuilds.
	/// </summary>
	public static Dictionary<int, GameObject> onReturnerRenderer = new Dictionary<int, GameObject>();
	/// <summary>
	/// Game mode of the last rebuild. initBallsOnReturner compares it with the current mode to
	/// decide whether to skip the rebuild.
	/// </summary>
	public static GameModes ballForMode = GameModes.FUN;
	/// <summary>
	/// Parallel to ballsOnReturner. Its length bounds the loop that hides unused slots, so the two
	/// arrays must be the same length.
	/// </summary>
	public BallOnReturnerInfo[] ballsOnReturnerInfo;
	public GameObject ballRenderer;
	public GameObject roolOutRenderer;
	
	
	public GameObject secondMirrorRenderer;
	public GameObject secondBallRenderer;
	public GameObject[] shoesModel;
	public GameObject[] shoesModelSecond;
	public Glove[] gloves;
	public Glove[] glovesSecond;
	public RunPsycsTest dataObject;
	public GameObject referencePracticeBall;
	public Texture2D secondShoes;	
	
	public GameObject[] kegels;
	public GameObject[] kegels_renderers;
	public GameObject[] kegels_renderers_h;
	public GameObject[] kegels_renderers_l;
	public GameObject grabli_model;
	
	public GameObject[] pinsArsenal;
	public GameObject[] pinsArsenalMirror;
	
	public GameObject[] pin_spots;
	public GameObject[] pin_spots_second;
	public GameObject[] pin_spots_practice;
	public GameObject[] pin_spots_practice1;
	public GameObject[] pinseterJalmeriaRenderer;
	public GameObject[] pindeckJalmeriaRenderer;
	public GameObject[] pinsPracticeRenderSecond;
	public GameObject[] second_kegels_renderers;
	public GameObject[] second_kegels_renderers_h;
	public GameObject[] second_kegels_renderers_l;
	public GameObject[] firstLanes;
	public GameObject[] secondLanes;
	
	/// <summary>
	/// World x offset for both practice pin spot sets in placePinSpots.
	/// </summary>
	public static float xDisplaycement = 60;
	public GameObject[] foulLine;
	public GameObject[] foulLineSecond;
	public BumperManager[] bumperManager;
	public BumperManager[] bumperManagerSecond;
	public GameObject path;	
	
	public GameObject[] mirrorPinsRender;
	public GameObject[] mirrorPinsPindeck;
	public GameObject[] mirrorPinsRenderSecond;
	
	public LoadDLCContentTextureMaterial materialDLCPins;
	public LoadDLCContentTextureMaterial materialDLCPinsMirror;
	public LoadDLCContentTexture dlcTextureGlove;
	
	public Material pinMaterial;
	public Material mirrorPinMaterial;
	public Material practiceMaterial;
	
	
	public LineRenderer lineThrought;
	public LineRenderer lineBall;
	public LineRenderer lineZone;	
	
	public GameObject manageProjection;
	
	public GameObject manageProjectionCircles;
	
	public Material[] lineMaterials;
	public float[] lineWidth;
	
	
	/// <summary>
	/// Shared reference the static helpers read. Of them, only downBumpers checks it for null.
	/// </summary>
	public static InventaryData _instance = null;

	/// <summary>
	/// Calls RiseWalls(false, true) on each non-null first-lane bumper, and does nothing while no
	/// instance is set.
	/// </summary>
	public static void downBumpers() {
		if (_instance != null) {
			foreach (BumperManager bumperManager in _instance.bumperManager) 
			{
				if (bumperManager != null) 
					bumperManager.RiseWalls(false, true);
			}
		}
	}
	
	
	/// <summary>
	/// Hides the second-lane bumper objects and skips null entries. activateBumpersSecond below
	/// does the reverse.
	/// </summary>
	public static void deactivateBumpersSecond() {
		foreach (BumperManager bumperManager in _instance.bumperManagerSecond) 
		{
			if (bumperManager != null) 
				bumperManager.gameObject.SetActive(false);
		}
			
	}
	
	public static void activateBumpersSecond() {
		foreach (BumperManager bumperManager in _instance.bumperManagerSecond) 
		{
			if (bumperManager != null) 
				bumperManager.gameObject.SetActive(true);
		}
			
	}
	
	
	
	
	public static void downBumpersSecond() {
		foreach (BumperManager bumperManager in _instance.bumperManagerSecond) 
		{
			if (bumperManager != null) 
				bumperManager.RiseWalls(false, true);
		}
			
	}
	
	/// <summary>
	/// First rebuilds the bodies of every returner ball, which clears their motion state. Then each
	/// inactive ball gets an overlap check at its current position, is activated, stopped and
	/// retextured from its shop item, while active balls are left where they are.
	/// </summary>
	public void activateAllOnReturner() {
		foreach (var item in onReturnerRenderer) {
			resetRigidBodyLight (item.Value);
		}
						
		foreach (var item in onReturnerRenderer) {
			GameObject g = item.Value;
			if (!g.activeSelf) {
				// These are direct casts, so an ID that resolves to a non-ball item throws
				// InvalidCastException.
				mdl_Item_Ball bi = (mdl_Item_Ball)ClientItemManager.getItem(item.Key);
				mdl_Shop_Item_Ball mdl = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(bi);
				// Runs before SetActive, so the inactive ball's own collider is not yet in the
				// physics scene and cannot trigger the overlap.
				manageBallsOnReturner (g.transform.position);
				g.SetActive(true);
				// GetComponent here returns the Rigidbody that resetRigidBody just created, not
				// the destroyed one.
				g.GetComponent<Rigidbody>().velocity = Vector3.zero;
				g.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				
				prepareBallRenderer(g, mdl);
			}
		}
	}
	
	
	
	/// <summary>
	/// Shows the _h renderers of both lanes and hides the _l ones. enableLowpolyPins below does the
	/// opposite.
	/// </summary>
	public void enableHighpolyPins () {
		foreach (GameObject go in kegels_renderers_h) {
			go.SetActive (true);
		}
		foreach (GameObject go in second_kegels_renderers_h) {
			go.SetActive (true);
		}
		foreach (GameObject go in kegels_renderers_l) {
			go.SetActive (false);
		}
		foreach (GameObject go in second_kegels_renderers_l) {
			go.SetActive (false);
		}
		
	}
	

	public void enableLowpolyPins () {
		foreach (GameObject go in kegels_renderers_h) {
			go.SetActive (false);
		}
		foreach (GameObject go in second_kegels_renderers_h) {
			go.SetActive (false);
		}
		foreach (GameObject go in kegels_renderers_l) {
			go.SetActive (true);
		}
		foreach (GameObject go in second_kegels_renderers_l) {
			go.SetActive (true);
		}
		
	}
	internal void deactivateObjects (GameObject[] objs) {
		foreach (GameObject go in objs) {
			go.SetActive (false);
		}
	}
	
	public void activateObjects (GameObject[] objs) {
		foreach (GameObject go in objs) {
			go.SetActive (true);
		}
	}
	
	
	public void activateSecondPins () {
		foreach (GameObject go in second_kegels_renderers) {
			go.SetActive (true);
		}
	}
	
	public void deactivateSecondPins () {
		foreach (GameObject go in second_kegels_renderers) {
			go.SetActive (false);
		}
	}
	
	
	public void activateSecondLane () {
		foreach (GameObject go in secondLanes) {
			go.SetActive (true);
		}
	}
	
	public void deactivateSecondLane () {
		foreach (GameObject go in secondLanes) {
			go.SetActive (false);
		}
	}
	
	/// <summary>
	/// The mask is every layer except GUI and Boots. If a collider on any other layer overlaps a
	/// sphere of ballRadius at position, every returner ball snaps back to its slot. If a layer
	/// name is missing, NameToLayer returns -1, and in C# 1 &lt;&lt; -1 equals 1 &lt;&lt; 31.
	/// </summary>
	public void manageBallsOnReturner (Vector3 position) {
		int layer = ~((1 << LayerMask.NameToLayer ("GUI")) | (1 << LayerMask.NameToLayer ("Boots")));
		if ( Physics.CheckSphere (position, dataObject.ballRadius
			, layer)) {
			resetBallPositions ();
		}
	}	
	
	
	public static void resetRigidBodyLight (GameObject owner) {
		resetRigidBody (owner);
	}
	
	
	
	/// <summary>
	/// Replaces the object's Rigidbody, and any HingeJoint, with new components, which discards
	/// velocity, sleep state and other runtime state. The joint must go first because Unity won't
	/// destroy a Rigidbody that a joint depends on. Only the settings copied below are carried
	/// over, so others such as constraints, interpolation or isKinematic take their defaults.
	/// </summary>
	public static void resetRigidBody (GameObject owner) {
		HingeJoint hj = owner.GetComponent <HingeJoint> ();
		bool hjAvailable = false;
		Vector3 anchor = Vector3.zero;
		Vector3 axis = Vector3.zero;
		bool autoConfigureConnectedAnchor = false;
		bool useLimits = false;
		JointLimits limits = new JointLimits ();
		if (hj != null) {
			hjAvailable = true;
			anchor = hj.anchor;
			axis = hj.axis;
			autoConfigureConnectedAnchor = hj.autoConfigureConnectedAnchor;
			useLimits = hj.useLimits;
			limits = hj.limits;
			GameObject.DestroyImmediate (hj);
		}
		Rigidbody oldRB = owner.GetComponent <Rigidbody> ();
		if (oldRB == null) {
			return;
		}
		float mass = oldRB.mass;
		bool useGravity = oldRB.useGravity;
		float drag = oldRB.drag;
		float angularDrag = oldRB.angularDrag;
		Vector3 centerOfMass = oldRB.centerOfMass;
		Vector3 inertiaTensor = oldRB.inertiaTensor;
		CollisionDetectionMode collisionDetectionMode = oldRB.collisionDetectionMode;
		// DestroyImmediate is required so the AddComponent on the next line succeeds. A deferred
		// Destroy would leave the old body in place for the rest of the frame.
		GameObject.DestroyImmediate (oldRB);
		Rigidbody newRB = owner.AddComponent <Rigidbody> ();
		newRB.mass = mass;
		newRB.useGravity = useGravity;
		newRB.drag = drag;
		newRB.angularDrag = angularDrag;
		newRB.collisionDetectionMode = collisionDetectionMode;
		
		// Every rebuilt body gets these caps, whatever the old body had.
		newRB.maxDepenetrationVelocity = 100000;
		newRB.maxAngularVelocity = 100000;
		// Setting these explicitly stops Unity from recomputing them from the colliders, so the
		// old values stay in force.
		newRB.centerOfMass = centerOfMass;
		newRB.inertiaTensor = inertiaTensor;
		if (hjAvailable) {
			// Only the anchor, axis, auto-configure flag and limits are copied to the new joint.
			HingeJoint nhj = owner.AddComponent <HingeJoint> ();
			nhj.anchor = anchor;
			nhj.axis = axis;
			nhj.autoConfigureConnectedAnchor = autoConfigureConnectedAnchor;
			nhj.useLimits = useLimits;
			nhj.limits = limits;
		}
	}
	
	
	/// <summary>
	/// Rebuilds every returner body first. If the selected ball is in the map, it is activated at
	/// pos with a downward velocity of 1 unit/s and textured from the current ball. Otherwise all
	/// inactive returner balls are brought back.
	/// </summary>
	public void roolOutCurBallReturner (Vector3 pos) {
		foreach (var item in onReturnerRenderer) {
			resetRigidBodyLight (item.Value);
		}				
		
		if (onReturnerRenderer.ContainsKey (ClientItemManager.selectedBallID)) {
			
			GameObject g = onReturnerRenderer[ClientItemManager.selectedBallID];
			g.SetActive(true);
			g.transform.position = pos;
			g.GetComponent<Rigidbody>().velocity = new Vector3 (0, -1, 0);
			
			mdl_Item_Ball bi = ClientItemManager.getCurrentBall();
			mdl_Shop_Item_Ball mdl = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(bi);
			
			prepareBallRenderer(g, mdl);
		}
		else {
			activateAllOnReturner ();
		}
	}
	
	
	/// <summary>
	/// Zeroes the velocities of every mapped ball, whether active or not.
	/// </summary>
	public void freezeOnReturnerObjects () {
		foreach (var item in onReturnerRenderer) {
			GameObject g = item.Value;
			g.GetComponent<Rigidbody>().velocity = Vector3.zero;
			g.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
	}
	
	public void deactivateBallOnReturner (int id) {
		if (onReturnerRenderer.ContainsKey(id)) 
			onReturnerRenderer[id].SetActive(false);
	}
	
	
	/// <summary>
	/// Each mapped object must be one of ballsOnReturner, because a -1 from findBallOnReturner
	/// would throw when indexing the slots.
	/// </summary>
	public void resetBallPositions () {
		foreach (var item in onReturnerRenderer) {
			GameObject g = item.Value;
			int position = findBallOnReturner(g);
			g.transform.localPosition = ballSlotsOnReturner[position].localPosition;
			g.GetComponent<Rigidbody>().velocity = Vector3.zero;
			g.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Searches ballsOnReturner by reference and returns -1 when the object is not in the pool.
	/// </summary>
	private int findBallOnReturner (GameObject o) {
		for (int i = 0; i < ballsOnReturner.Length; i++) {
			if (ballsOnReturner[i] == o)
				return i;
		}
		return -1;
	}
	public void initBallsOnReturner (bool force = false) {
		// Keys are ball item IDs, and the dictionary's enumeration order decides which pool slot
		// each ball takes.
		Dictionary<int, Models.mdl_Item> dict = ClientItemManager.getBallsOnReturner();
		bool update = true;
		
		// The rebuild is skipped when the game mode and the set of ball IDs both match the last
		// build and the stored objects belong to this instance, unless forced.
		bool idsSame = new HashSet<int> (dict.Keys).SetEquals (onReturnerRenderer.Keys);
		foreach (GameObject g in onReturnerRenderer.Values) {
			if (findBallOnReturner (g) < 0) {
				idsSame = false;
			}
		}
		if (ballForMode == GameParams.getGameMode() && idsSame) {
			update = false;
		}
		
		if (force) {
			update = true;
		}
		
		if (update) {
			// A new dictionary replaces the shared map, so the old mapping is dropped.
			onReturnerRenderer = new Dictionary<int, GameObject> ();
			int ind = 0;
			foreach (KeyValuePair<int, mdl_Item> item in dict) {
				mdl_Item_Ball bi = (mdl_Item_Ball)item.Value;
				mdl_Shop_Item_Ball mdl = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem (bi);
				// ind walks the pool in step with the dictionary, so there must be no more balls
				// than entries in ballsOnReturner and ballsOnReturnerInfo, or this indexing
				// throws.
				ballsOnReturner[ind].SetActive (true);
				ballsOnReturner[ind].transform.localPosition = ballSlotsOnReturner[ind].localPosition;
				ballsOnReturnerInfo[ind].gameObject.SetActive (true);
				
				ballsOnReturnerInfo[ind].SetBallID (bi.base_ide, ballsOnReturner[ind]);
				onReturnerRenderer.Add (item.Key, ballsOnReturner[ind]);
				// Done on every rebuild because a slot can hold a different ball ID than before.
				placeInputDelegate (item.Key, ind);
				prepareBallRenderer (ballsOnReturner[ind], mdl);
				ballsOnReturner[ind].GetComponent<Rigidbody>().mass = BallDescription.getMass (mdl, bi);
				// spinType is cast to an index into the per-spin arrays of the item and the shop
				// model, so each array needs an entry for every spin type in use.
				BallDescription.prepareIndication (
					ballsOnReturner[ind]
					, bi.drillingRotationC[(int)bi.spinType]
					, bi.angularVelocityRotationC[(int)bi.spinType]
					, mdl.centerMassRotation[(int)bi.spinType]
				); 
				// Every rebuilt ball starts turned 270 degrees about Y.
				ballsOnReturner[ind].transform.localRotation = Quaternion.Euler (new Vector3 (0, 270, 0));
				ind++;
			}
			
			// Hides the unused pool entries. With 3 balls and 5 slots, indices 0–2 are filled and
			// 3–4 are hidden.
			for (int i = ind; i < ballsOnReturnerInfo.Length; i++)  {
				ballsOnReturner[i].SetActive (false);
				ballsOnReturnerInfo[i].gameObject.SetActive (false);
			}
			ballForMode = GameParams.getGameMode ();	
		}
		else {
			// If nothing changed, only the info panels of visible slots are refreshed.
			for (int i = 0; i < ballsOnReturner.Length; i++)  {
				if (ballsOnReturnerInfo[i].gameObject.activeSelf) {
					ballsOnReturnerInfo[i].Update ();
				}
			}			
		}
	}
	
	
	
	/// <summary>
	/// The arc and select buttons get the same handler: choose the ball, then complete the practice
	/// throw when simulation is on in TRAIN mode. RemoveAllListeners removes the listeners added in
	/// code, so repeated rebuilds don't stack handlers.
	/// </summary>
	private void placeInputDelegate (int ballID, int idd) {
		
		int id = ballID;
		UnityEngine.UI.Button b = ballsOnReturnerInfo[idd].buttonArc;
		UnityEngine.UI.Button b2 = ballsOnReturnerInfo[idd].buttonSelect;
		b2.onClick.RemoveAllListeners ();
		b2.onClick.AddListener (() => {

			dataObject.chooseBall(id);	
			if (ForCalculations.doSimulate && GameParams.getGameMode () == GameModes.TRAIN) {
				dataObject.throughtBallPracticeComplete ();
			}			
		}		
		);
		b.onClick.RemoveAllListeners ();
		b.onClick.AddListener (() => {
			dataObject.chooseBall(id);	
			if (ForCalculations.doSimulate && GameParams.getGameMode () == GameModes.TRAIN) {
				dataObject.throughtBallPracticeComplete ();
			}			
		}
		);
	}
	
	/// <summary>
	/// Any instance being disabled clears the shared reference, after which downBumpers does
	/// nothing.
	/// </summary>
	private void OnDisable () {
		_instance = null;
	}
	private void OnEnable () {
		_instance = this;
	}
	
	/// <summary>
	/// Sets the shared reference before any Start runs and loads the saved state of the first-lane
	/// gloves.
	/// </summary>
	private void Awake () {
		_instance = this;
		loadStateGloves ();
	}
	
	public void loadStateGloves () {
		foreach (var item in gloves) {
			item.loadState ();
		}
	}
	
	/// <summary>
	/// Returns the first glove with a matching id, or null. getGloveByIDSecond does the same over
	/// glovesSecond.
	/// </summary>
	public Glove getGloveByID (int num) {
		for (int i = 0; i < gloves.Length; i++)
			if (gloves[i].id == num) 
				return gloves[i];
		return null;
	}
	
	
	public Glove getGloveByIDSecond (int num) {
		for (int i = 0; i < glovesSecond.Length; i++)
			if (glovesSecond[i].id == num) 
				return glovesSecond[i];
		return null;
	}
	
	/// <summary>
	/// Returns the first description for the spin type, or null if none matches.
	/// </summary>
	public StyleDescription getStyleDescription (SpinType type) {
		foreach (StyleDescription d in styleDescription) {
			if (d.spinType == type) 
				return d;
		}
		return null;
	}
	
	
	public StyleDescription[] styleDescription;
	
	
	
	
	public void deactivateShoes () {
		foreach (var item in shoesModel) {
			item.SetActive (false);
		}
	}

	public void deactivateShoesSecond () {
		foreach (var item in shoesModelSecond) {
			item.SetActive (false);
		}
	}
	
	
	/// <summary>
	/// The spin type is used as an index, so shoesModel needs one model per SpinType value in enum
	/// order. The Second overload reads shoesModelSecond.
	/// </summary>
	public void manageShoesRenderer (mdl_Shop_Item_Shoes sh, SpinType spin, bool ordinary) {
		manageShoesRenderer (sh, shoesModel[(int)spin], ordinary);
	}
	
	public void manageShoesRendererSecond (mdl_Shop_Item_Shoes sh, SpinType spin, bool ordinary) {
		manageShoesRenderer (sh, shoesModelSecond[(int)spin], ordinary);
	}
	
	public void manageShoesRenderer (mdl_Shop_Item_Shoes sh, GameObject model, bool ordinary) {
		// Takes the first loader among the children, inactive ones included, and throws if the
		// model has none.
		LoadDLCContentTexture l = model.GetComponentsInChildren<LoadDLCContentTexture>(true)[0];
		// A non-ordinary pair always shows the fixed secondShoes texture. An ordinary pair loads
		// the shop item's texture.
		if (!ordinary)
			l.textureLoaded (secondShoes);
		else {
			l.loadTextureForItem(sh, DLC_SUB_TYPE.DLCST_NONE);
		}
	}
	
	
	/// <summary>
	/// A null shop item leaves the renderer unchanged. Otherwise the texc flag is passed to
	/// loadTextureForItem as 1 or 0, and the finger holes are colored.
	/// </summary>
	public void prepareBallRenderer (GameObject renderer, mdl_Shop_Item_Ball bd) {
		
		if (bd != null) {
			LoadDLCContentTexture l = renderer.GetComponentInChildren <LoadDLCContentTexture> ();
			int texc = bd.texc ? 1 : 0;
			l.loadTextureForItem (bd, DLC_SUB_TYPE.DLCST_NONE, texc);
			BallDescription.colorFingers (renderer, bd);
		}
	}
	
	public void preparePinRenderer (mdl_Shop_Item_Pins bd) {
		
		if (bd != null) {
			materialDLCPins.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE);	
			materialDLCPinsMirror.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE);	
		}
	}

	/// <summary>
	/// Only the glove texture loader is updated here, and a null item does nothing.
	/// </summary>
	public void prepareGloveRenderer (GameObject renderer, mdl_Shop_Item_Gloves bd) {
		
		if (bd != null) {
			dlcTextureGlove.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE);	
		}
	}
	
	
	/// <summary>
	/// Both ball renderers are detached first. If either sits under a glove model, it would
	/// otherwise become inactive in the hierarchy along with that model.
	/// </summary>
	public static void deactivateGloves () {
		_instance.ballRenderer.transform.parent = null;
		_instance.secondBallRenderer.transform.parent = null;
		foreach (Glove d in _instance.gloves) {
			for (int i = 0; i < d.model.Length; i++)
				d.model[i].SetActive (false);
		}
		
		foreach (Glove d in _instance.glovesSecond) {
			for (int i = 0; i < d.model.Length; i++)
				d.model[i].SetActive (false);
		}
	}
	
	public static void deactivateBallRenderers () {
		_instance.ballRenderer.SetActive (false);
		_instance.ballRenderer.transform.parent = null;
		_instance.secondBallRenderer.SetActive (false);
		_instance.secondBallRenderer.transform.parent = null;
	}
	
	
	public static void deactivateFoulLine () {
		foreach (GameObject go in _instance.foulLine) {
			go.active = false;
		}		
	}

	/// <summary>
	/// Chains from the current mode to that mode's textures, then applies them to all pin groups.
	/// </summary>
	public void applyTexturePins () {
		applyTexturePins (GameParams.getGameMode ());
	}
	public void applyTexturePins (GameModes gameModes) {
		applyTexturePins (getTextureForPins (gameModes));
	}
	
	
	/// <summary>
	/// Returns null when no entry lists the mode. applyTexturePins then indexes tex[0] and throws,
	/// so every mode in use needs an entry.
	/// </summary>
	public Texture2D[] getTextureForPins (GameModes gameModes) {
		foreach (var item in pinTextures) {
			foreach (var tempGameModes in item.gameModes) {
				if (tempGameModes == gameModes)
					return item.lightMapData;
			}
		}
		
		return null;
	}
	
	
	
	/// <summary>
	/// Regular pin groups get pinMaterial and mirror groups get mirrorPinMaterial.
	/// </summary>
	public void applyTexturePins (Texture2D[] tex) {
		applyTexturePins (kegels_renderers, tex, pinMaterial);
		applyTexturePins (pinseterJalmeriaRenderer, tex, pinMaterial);
		applyTexturePins (pindeckJalmeriaRenderer, tex, pinMaterial);
		applyTexturePins (second_kegels_renderers, tex, pinMaterial);
		applyTexturePins (mirrorPinsRender, tex, mirrorPinMaterial);
		applyTexturePins (mirrorPinsPindeck, tex, mirrorPinMaterial);
		applyTexturePins (mirrorPinsRenderSecond, tex, mirrorPinMaterial);
	}
	
	public void applyTexturePins (GameObject[] go, Texture2D[] tex, Material m = null) {
		foreach (GameObject g in go) {
			// The bool conversion is false for both null and destroyed objects, so those entries
			// are skipped.
			if ((bool)g) {
				MeshRenderer[] rendereres = g.GetComponentsInChildren <MeshRenderer> (true);
				foreach (var r in rendereres) {
					if (m != null) {
						r.material = m;
					}
					// Only the first texture is used. Writing it through sharedMaterial changes
					// the material for every renderer that shares it.
					r.sharedMaterial.mainTexture = tex[0];
				}
			}
		}
	}
	
	public static void deactivateFoulLineSecond () {
		foreach (GameObject go in _instance.foulLineSecond) {
			go.active = false;
		}		
	}
	
	
	/// <summary>
	/// Lays out the standard triangle in rows of 1, 2, 3 and 4, each neighbour keg_centers_dist
	/// away at 60 degrees. With a distance of 1, xdiff is 0.5 and zdiff ≈ 0.866, so pin 4 is offset
	/// (1, 1.732, 0) before adding (disp, keg_first_dist, 0). pins must have at most 10 entries,
	/// and col, when given, at least as many as pins.
	/// </summary>
	public void placeKegs (GameObject[] pins, float disp, GameObject[] col = null) {
		float xdiff = Mathf.Cos (60f * Mathf.Deg2Rad) * GameParams.keg_centers_dist;
		float zdiff = Mathf.Sin (60f * Mathf.Deg2Rad) * GameParams.keg_centers_dist;
		
		Vector3[] delta = new Vector3[]{
			new Vector3 (0, 0, 0),
			new Vector3 (xdiff, zdiff, 0),
			new Vector3 (-xdiff, zdiff, 0),
			
			new Vector3 (2 * xdiff, 2 * zdiff, 0),
			new Vector3 (0, 2 * zdiff, 0),
			new Vector3 (-2 * xdiff, 2 * zdiff, 0),
			
			new Vector3 (3 * xdiff, 3 * zdiff, 0),
			new Vector3 (1 * xdiff, 3 * zdiff, 0),
			new Vector3 (-1 * xdiff, 3 * zdiff, 0),
			new Vector3 (-3 * xdiff, 3 * zdiff, 0)
		};
		
		for (int i = 0; i < pins.Length; i++) {
			pins[i].transform.position = delta[i] + new Vector3 (disp, GameParams.keg_first_dist, 0);
			pins[i].transform.rotation = Quaternion.identity;
			if (col != null) {
				col[i].transform.position = delta[i] + new Vector3 (disp, GameParams.keg_first_dist, 0);
				col[i].transform.rotation = Quaternion.identity;
			}
		}		
	}
	
	
	/// <summary>
	/// Uses the same triangle offsets but iterates over _instance.kegels, so every pin spot array
	/// must be at least that long. Null or destroyed spots are skipped. The first and second lanes
	/// set local positions, and the practice spots set world positions offset by xDisplaycement.
	/// </summary>
	public void placePinSpots () {
		float xdiff = Mathf.Cos (60f * Mathf.Deg2Rad) * GameParams.keg_centers_dist;
		float zdiff = Mathf.Sin (60f * Mathf.Deg2Rad) * GameParams.keg_centers_dist;
		
		Vector3[] delta = new Vector3[]{
			new Vector3 (0, 0, 0),
			new Vector3 (xdiff, zdiff, 0),
			new Vector3 (-xdiff, zdiff, 0),
			
			new Vector3 (2 * xdiff, 2 * zdiff, 0),
			new Vector3 (0, 2 * zdiff, 0),
			new Vector3 (-2 * xdiff, 2 * zdiff, 0),
			
			new Vector3 (3 * xdiff, 3 * zdiff, 0),
			new Vector3 (1 * xdiff, 3 * zdiff, 0),
			new Vector3 (-1 * xdiff, 3 * zdiff, 0),
			new Vector3 (-3 * xdiff, 3 * zdiff, 0)
		};
		for (int i = 0; i < _instance.kegels.Length; i++) {
			if ((bool)_instance.pin_spots[i]) {
				_instance.pin_spots[i].transform.localPosition = delta[i] + new Vector3 (0, GameParams.keg_first_dist, 0.002f);
			}
			if ((bool)_instance.pin_spots_second[i]) {
				_instance.pin_spots_second[i].transform.localPosition = delta[i] + new Vector3 (secondShift, GameParams.keg_first_dist, 0.002f);
			}
			if ((bool)_instance.pin_spots_practice[i]) {
				_instance.pin_spots_practice[i].transform.position = delta[i] + new Vector3 (xDisplaycement, GameParams.keg_first_dist, 0.002f);
			}
			if ((bool)_instance.pin_spots_practice1[i]) {
				_instance.pin_spots_practice1[i].transform.position = delta[i] + new Vector3 (xDisplaycement, GameParams.keg_first_dist, 0.002f);
			}
		}		
	}
	
	
	
	
}
