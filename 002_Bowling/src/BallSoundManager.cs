/*
 * Drives the bowling ball's collision responses. Unity collision callbacks pick sounds by the tag
 * of what was hit, log each sound started or stopped to the replay manager, and record contact
 * points into a trajectory that is drawn on a shared line renderer and saved. While the ball rests
 * on the lane, OnCollisionStay maps its position to a cell of the selected oil map. It sets the
 * shared road material's friction from that oil and the ball's properties, and moves oil along the
 * ball's path. Per-throw flags such as firstKegCollision and collidedWithTable decide which
 * branches run, and resetBallParams clears them for the next throw.
 */
using Models;
using System.Collections.Generic;
using UnityEngine;

public class BallSoundManager : MonoBehaviour
{
	/// <summary>
	/// Ball surface area per mesh element and road area per oil-map cell, both set in Start; their
	/// sum weights the oil exchange in redistributeOilOnLane.
	/// </summary>
	private float sball;
	private float sroad;
	private float srelation;

	public AudioSource[] ball_roll_road;
	public AudioFader[] ball_roll_road_fader;
	public AudioSource ball_roll_gutters;
	public AudioFader ball_roll_gutters_fader;
	public AudioSource ball_hit_gutters;
	public AudioSource ball_hit_wall;
	public AudioSource ball_hit_wall_borders;
	public AudioSource[] ball_hit_first_jalmeria;
	public AudioSource[] ball_hit_next_jalmeria;
	public AudioSource ball_hit_table;
	public AudioSource[] fall_on_the_road;
	public AudioSource fall_on_approuch;
	/// <summary>
	/// Latched on the first Table contact; afterwards gutter contacts start no roll sound, do not
	/// end the throw and do not save the trajectory again.
	/// </summary>
	private bool collidedWithTable;
	private bool firstKegCollision = true;

	[HideInInspector]
	public bool ballFallOnApprouch;
	[HideInInspector]

	public bool ballFirstFall;


	private Vector3 initial_position;
	/// <summary>
	/// Set when the ball leaves the Road while the roll sound plays; Update fades the roll sound
	/// out once the ball has moved away from initial_position.
	/// </summary>
	private bool exit_road = false;

	/// <summary>
	/// Clears the per-throw state. Setting the old oil indices to -1 makes the next redistributeOil
	/// call only record a start cell instead of moving oil from the previous throw's last cell.
	/// </summary>
	public void resetBallParams()
	{
		firstKegCollision = true;
		collidedWithTable = false;
		gutterBall = false;
		ind_h_old = -1;
		ind_w_old = -1;
	}
	public bool notCollidedWithFirst()
	{
		return firstKegCollision;
	}

	public RunPsycsTest test;
	public Transform hole;
	public float forceMagnitude;
	public ReplayManager replayMan;

	public PhysicMaterial road_material;

	public void Start()
	{
		// Fixed mode updates each source's Doppler velocity in the physics step, the same step
		// that moves the ball's rigidbody.
		for (int i = 0; i < ball_roll_road.Length; i++)
			ball_roll_road[i].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		for (int i = 0; i < ball_hit_first_jalmeria.Length; i++)
			ball_hit_first_jalmeria[i].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		for (int i = 0; i < ball_hit_next_jalmeria.Length; i++)
			ball_hit_next_jalmeria[i].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		for (int i = 0; i < fall_on_the_road.Length; i++)
			fall_on_the_road[i].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		ball_roll_gutters.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		ball_hit_wall.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		ball_hit_wall_borders.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		ball_hit_table.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		fall_on_approuch.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		// Sphere area split over the ball mesh elements: with COUNT_O 10 and COUNT_U 20 the area
		// is divided by 10 * 18 = 180.
		sball = 4f * Mathf.PI * test.ballRadius * test.ballRadius / (COUNT_O * (COUNT_U - 2));			// sphere surface area
		sroad = GameParams.m_road_width * GameParams.keg_first_dist / (GameParams.OIL_MAP_LENGTH * GameParams.OIL_MAP_WIDTH);						// average area per element in map
		srelation = sball / sroad;
		// Angular spacing of the mesh grid: with the defaults oStep is π/9 and uStep is 2π/19.
		oStep = Mathf.PI / (float)(COUNT_O - 1);
		uStep = 2f * Mathf.PI / (float)(COUNT_U - 1);
	}

	/**
     * Returns road_fall  id of corresponding sfx is found
     *
     * id 0      Ball falls on start stage, and idles for a while
     * id 1      Ball is falled down on the start stage
     * id 2      Ball falls on the road
     */
	public int determineFallID()
	{
		// The first call of a throw also latches ballFirstFall, so a slow first landing
		// (|velocity.z| 0.3) gives 0, a later slow landing gives 1, and any landing at 0.5 or
		// faster gives 2. resetBallParams does not clear this flag.
		if (!ballFirstFall)
		{
			ballFirstFall = true;
			if (Mathf.Abs(GetComponent<Rigidbody>().velocity.z) < 0.5f)
				return 0;
			else
				return 2;
		}
		else {
			if (Mathf.Abs(GetComponent<Rigidbody>().velocity.z) < 0.5f)
				return 1;
			else
				return 2;
		}
	}


	public static ThroughtData currentThrough;
	public Texture2D ballOilTexture;

	public static int COUNT_O = 10;                                                 // count of vertices in each segment of 'ball' limb
	public static int COUNT_U = 20;                                                 // count of segment in 'ball' limb
	public static int textureSize = 256;

	public static void disaplayAllParams(GameObject sphere, RunPsycsTest t)
	{

	}


	float statBalance;

	List<Vector3> throughtTrajectory = new List<Vector3>();
	
	/** *
	 * Handles situation when collider was hit by something
	 * 
	 * Performs actions as
	 * 1) Plays corresponding sound sfx
	 * 2) Mutates ball trajectory
	 */
	public void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Road") {
			// Checking only the first roll source keeps repeated bounces from restarting the roll
			// fade-ins and the fall logic while the ball is already rolling.
			if (!ball_roll_road[0].isPlaying)
			{
				// don't play this sound if ball falls on start stage and has no spin
				if (GetComponent<Rigidbody>().angularVelocity.magnitude > 0.5f) {
					// Stored so Update can tell when the ball has actually moved on after it
					// leaves the road.
					initial_position = transform.position;
					for (int i = 0; i < ball_roll_road.Length; i++)
					{
						ball_roll_road_fader[i].FadeIn();
						replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_roll_road[i].name);
					}
					exit_road = false;
				}
				
				// This runs before determineFallID, because that call sets ballFirstFall and would
				// hide the first landing.
				if (!ballFirstFall)
				{
					throughtTrajectory = new List<Vector3>();
					statBalance = Managers.PlayerManager.getCurrentSmartness();
					statBalance = GameParams.MAX_STATS;

					// Height above which contact points are recorded. Because statBalance equals
					// MAX_STATS on this line, the factor (1 - 1) is 0 and the threshold is 0.
					statBalance = (laneHeight - drawOnZero) * (1.0f - statBalance / GameParams.MAX_STATS);
					if (collisionInfo.contacts[0].point.y > statBalance)
						throughtTrajectory.Add(collisionInfo.contacts[0].point + new Vector3(0f, 0f, 0.02f));
				}

				int index = determineFallID();

				// play a fall sound if it's not already playing
				if (!fall_on_the_road[index].isPlaying)
				{
					fall_on_the_road[index].Play();
					replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, fall_on_the_road[index].name);
				}

				test.PlayFoulSound();
			}
		}
		else if (collisionInfo.gameObject.tag == "Gutter")
		{

			// The roll sound and the gutter-ball handling are skipped once the ball has reached
			// the Table.
			if (!ball_roll_gutters.isPlaying && !collidedWithTable)
			{
				ball_roll_gutters_fader.FadeIn();
				ball_hit_gutters.Play();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_roll_gutters.name);
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_gutters.name);
			}

			if (firstKegCollision && !collidedWithTable)
			{
				if (GameParams.getGameMode() == GameModes.TRAIN)
				{
					test.toUpperScreenFail(false);
				}

				// A gutter before any pin ends a candlepin throw here, while for bowling the throw
				// goes on.
				switch (GameParams.gameType)
				{
					case GAME_TYPE.GT_Bowling:

						break;
					case GAME_TYPE.GT_CandlePin:
						test.endThrought(false);
						break;
				}
			}
			// The trajectory so far is drawn and saved on every Gutter contact.
			InventaryData._instance.lineBall.positionCount = throughtTrajectory.Count;
			InventaryData._instance.lineBall.SetPositions(throughtTrajectory.ToArray());
			GameParams.saveTrajectory(throughtTrajectory, TRAJECTORY_TYPE.BALL, ClientItemManager.selectedBallID);

		}
		else if (collisionInfo.gameObject.tag == "Wall")
		{
			if (!ball_hit_wall.isPlaying)
			{
				ball_hit_wall.Play();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_wall.name);
			}
		}
		else if (collisionInfo.gameObject.tag == "Jalmeria")
		{
			// The relative velocity projected on the contact normal gives the impact speed; its
			// magnitude selects the soft, middle or hard sound.
			float dot = Vector3.Dot(collisionInfo.relativeVelocity, collisionInfo.contacts[0].normal);
			
			
			int index = determineHardness(Mathf.Abs(dot));

			if (firstKegCollision)
			{
				// check if it's first collision, so play different sound
				if (!ball_hit_first_jalmeria[index].isPlaying)
				{
					ball_hit_first_jalmeria[index].Play();
					replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_first_jalmeria[index].name);
				}
				// Cleared after the first-hit sound so later pin contacts use ball_hit_next_jalmeria;
				// resetBallParams sets it back for the next throw.
				firstKegCollision = false;


				// Pin-hit bookkeeping runs once per throw: the replay is marked, the ball position
				// is stored and the trajectory is drawn and saved.
				replayMan.firstCollision();
				disaplayAllParams(test.sphere, test);
				OfflinePracticeInfo.ballHitPin =  gameObject.transform.position;
				InventaryData._instance.lineBall.positionCount = throughtTrajectory.Count;
				InventaryData._instance.lineBall.SetPositions(throughtTrajectory.ToArray());
				GameParams.saveTrajectory(throughtTrajectory, TRAJECTORY_TYPE.BALL, ClientItemManager.selectedBallID);
			}
			else if(!ball_hit_next_jalmeria[index].isPlaying)
			{
				ball_hit_next_jalmeria[index].Play();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_next_jalmeria[index].name);
			}

		}
		else if (collisionInfo.gameObject.tag == "Approuch")
		{
			// ballFallOnApprouch latches, and resetBallParams does not clear it.
			if (!fall_on_approuch.isPlaying && !ballFallOnApprouch)
			{
				ballFallOnApprouch = true;
				fall_on_approuch.Play();
			}
		}
		else if (collisionInfo.gameObject.tag == "Table")
		{
			if (!ball_hit_table.isPlaying)
			{
				ball_hit_table.Play();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_table.name);
			}

			// Guarded so the trajectory is saved only on the first Table contact; the flag is set
			// afterwards.
			if (!collidedWithTable)
			{
				InventaryData._instance.lineBall.positionCount = throughtTrajectory.Count;
				InventaryData._instance.lineBall.SetPositions(throughtTrajectory.ToArray());
				GameParams.saveTrajectory(throughtTrajectory, TRAJECTORY_TYPE.BALL, ClientItemManager.selectedBallID);
			}

			collidedWithTable = true;
		}
		else if (collisionInfo.gameObject.tag == "Bumper")
		{
			if (!ball_hit_wall_borders.isPlaying)
			{
				ball_hit_wall_borders.Play();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_hit_wall_borders.name);
			}
		}
	}

	public float soft = 0.25f;
	public float middle = 0.5f;
	public float hard = 0.25f;

	/**
 * Returns the id of corresponding sfx is found
 * 
 * id 0      range 0..25% of max hit sound velocity (which is max velocity of the ball)
 * id 1      range 25..75% of max hit sound velocity (which is max velocity of the ball)
 * id 2      range 75% and higher of the max velocity (which is the velocity of the ball)
 */
	/// <summary>
	/// Makes a guess how the hit sound should sound like, depending on the hit velocity
	/// </summary>
	/// <param name="vel">Velocity along the collision vector</param>
	/// <returns>id of corresponding sfx<returns>
	public int determineHardness(float vel)
	{
		// The speed is scaled by 3.6 before it is compared with the thresholds. For example, with
		// minVelocity 0, maxVelocitySound 40, soft 0.25 and middle 0.5, the limits are 10 and 30.
		// A 2 gives 7.2 and id 0, a 5 gives 18 and id 1, and a 10 gives 36 and id 2.
		vel = vel * 3.6f;
		float lowest = test.minVelocity;
		float highest = test.maxVelocitySound;
		

		if (vel < (highest - lowest) * soft + lowest)
			return 0;
		else if (vel < (highest - lowest) * (soft + middle) + lowest)
			return 1;
		else return 2;
	}

	private int ind_w_old = -1;
	private int ind_h_old = -1;

	/// <summary>
	/// Used to derive the height threshold statBalance for recording trajectory points.
	/// </summary>
	private float laneHeight = 19.2f;
	private float drawOnZero = 3.0f;

    /// <summary>
    /// Performed once every frame per every collider is collideing
    /// </summary>
    /// <param name="collisionInfo"></param>
    public void OnCollisionStay(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Road")
		{
			Vector3 vPosition = transform.position;
			// Position is mapped to oil-map indices. x runs from -width/2 to +width/2 as uPercent
			// 0 to 1, and y divided by keg_first_dist gives oPercent. For example, with width 1, x
			// 0.1 gives 0.6, and with OIL_MAP_WIDTH 40 that rounds to column 24.
			float uPercent = (vPosition.x + GameParams.m_road_width / 2) / GameParams.m_road_width;
			float oPercent = vPosition.y / GameParams.keg_first_dist;
			int ind_w = Mathf.RoundToInt(GameParams.OIL_MAP_WIDTH * uPercent);
			int ind_h = Mathf.RoundToInt(GameParams.OIL_MAP_LENGTH * oPercent);
			// Positions off the map are clamped to the edge cell so the friction lookup stays in
			// range, but no oil is moved for them.
			bool changeOil = true;
			if (ind_w < 0)
			{
				ind_w = 0;
				changeOil = false;
			}
			if (ind_w > GameParams.OIL_MAP_WIDTH - 1)
			{
				ind_w = GameParams.OIL_MAP_WIDTH - 1;
				changeOil = false;
			}
			if (ind_h < 0)
			{
				ind_h = 0;
				changeOil = false;
			}
			if (ind_h > GameParams.OIL_MAP_LENGTH - 1)
			{
				ind_h = GameParams.OIL_MAP_LENGTH - 1;
				changeOil = false;
			}
			if (OfflinePracticeInfo.ComputerThrought)
				changeOil = false;
			float ball_oil_height = GameParams.oilMaps[GameParams.OIL_SELECTED - 1]
				.m_oil_map_oil[ind_w, ind_h];
			float oilStopperMoreFriction = 0.0f;
			float oilStopperLessFriction = 0.0f;
			// With no recorded throw, the equipped ball and its shop data set the friction, and
			// only this branch moves oil on the lane.
			if (currentThrough == null)
			{
				Models.mdl_Item_Ball ballItem = ClientItemManager.getCurrentBall();
				if (ballItem != null)
				{
					Models.mdl_Shop_Item_Ball ballShop = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ballItem);
					// Oil at most 1 uses the friction table scaled by the ball's hook, adjusted by
					// its condition ratio. Otherwise friction is scaled by spin and by length.
					if (ball_oil_height <= 1f)
					{
						ball_oil_height = GameParams.ballOilMatrix[2].oilToFriction[(int)ballItem.polishingC].getFriction((int)ball_oil_height);
						ball_oil_height = GameParams.HOOK_INFLUENCE *
							((GameParams.getBallValueDurability(
								(ballShop.hook + ballItem.hook), ballItem.conditionCurrent / ballItem.conditionMax)
							- GameParams.MIN_HOOK + 1)
							/ (GameParams.MAX_HOOK - GameParams.MIN_HOOK + 1)
							) * ball_oil_height;
					}
					else
					{
						float ballOmega = GetComponent<Rigidbody>().angularVelocity.magnitude;
						// Spin is clamped so the factor ballOmega * rpmFactor / ballMaxOmega never
						// exceeds rpmFactor. For example, omega 30, maximum 60 and rpmFactor 2
						// give 1.
						if (ballOmega > InventaryData._instance.ballMaxOmega)
							ballOmega = InventaryData._instance.ballMaxOmega;
						ball_oil_height = GameParams.ballOilMatrix[2].oilToFriction[(int)ballItem.polishingC].getFriction((int)ball_oil_height);
						ball_oil_height = ball_oil_height * 
							ballOmega * InventaryData._instance.rpmFactor / InventaryData._instance.ballMaxOmega;

						ball_oil_height = GameParams.LENGHT_INFLUENCE * 
							((GameParams.getBallValueDurability(GameParams.MAX_LENGHT - (ballShop.lenght + ballItem.lenght), ballItem.conditionCurrent / ballItem.conditionMax) + 1)
							/ (GameParams.MAX_LENGHT - GameParams.MIN_LENGHT + 1))
							* ball_oil_height;
					}
					if(changeOil)
						redistributeOil(ind_w, ind_h);

				}
			}
			else
			{
				// With a ThroughtData set, the ball type and polishing come from it, and dry cells
				// (oil exactly 0) skip the spin scaling.
				Models.mdl_Shop_Item_Ball ballShop = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(currentThrough.ballID);
				if (ball_oil_height == 0)
				{
					ball_oil_height = GameParams.ballOilMatrix[(int)ballShop.ballType]
						.oilToFriction[(int)currentThrough.polishing].getFriction((int)ball_oil_height);
				}
				else
				{
					float ballOmega = GetComponent<Rigidbody>().angularVelocity.magnitude;
					if (ballOmega > InventaryData._instance.ballMaxOmega)
						ballOmega = InventaryData._instance.ballMaxOmega;
					Debug.Log("Omega magnitude " + ballOmega + " Max " + InventaryData._instance.ballMaxOmega);
					ball_oil_height = GameParams.ballOilMatrix[(int)ballShop.ballType]
						.oilToFriction[(int)currentThrough.polishing].getFriction((int)ball_oil_height);
					ball_oil_height = ball_oil_height  * 
						ballOmega * InventaryData._instance.rpmFactor / InventaryData._instance.ballMaxOmega;
				}
			}
			
			ball_oil_height = ball_oil_height * (1.0f - oilStopperLessFriction) * (1f - oilStopperMoreFriction);
			// road_material is shared by the road collider, so the friction set here applies to
			// every contact until the next frame sets it again.
			road_material.staticFriction = ball_oil_height;
			road_material.dynamicFriction = ball_oil_height;


			// Points are recorded only until the first pin hit.
			if (firstKegCollision)
			{
				if (collisionInfo.contacts[0].point.y > statBalance)
					throughtTrajectory.Add(collisionInfo.contacts[0].point + new Vector3(0f, 0f, 0.02f));
			}
		}
		else if (collisionInfo.gameObject.tag == "Gutter")
		{

			if (!ball_roll_gutters.isPlaying && !collidedWithTable)
			{
				ball_roll_gutters_fader.FadeIn();
				replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, ball_roll_gutters.name);
			}

			if (firstKegCollision && !collidedWithTable && !gutterBall)
			{

				// A gutter ball is flagged during the throw before any pin or table contact, once
				// z is below half the ball radius.
				if (GameParams.playerLocation == PLAYER_STATE.THROWING)
					if (transform.position.z < (test.ballRadius / 2))
					{
						gutterBall = true;
					}

			}

			// The skip button is shown only for a flagged gutter ball while throwing; otherwise it
			// is hidden on each gutter contact frame.
			if (gutterBall && GameParams.playerLocation == PLAYER_STATE.THROWING)
			{
				if (!test.skipbutton.activeSelf)
				{
					test.skipbutton.SetActive(true);
					if (GameParams.getGameMode() == GameModes.TUTORIAL && GameParams.getGameSubMode() == GameSubMode.TUTORIAL_1)
					{
						test.infoManager.SetNullResult();
					}
				}
			}
			else {
				if (test.skipbutton.activeSelf)
					test.skipbutton.SetActive(false);
			}
		}
		else if (collisionInfo.gameObject.tag == "Table")
		{
			if (test.isMirroredThrough)
			{
				// Force is applied each contact frame toward the hole, or away from it for a
				// mirrored throw.
				GetComponent<Rigidbody>().AddForce(-(hole.position - transform.position).normalized * forceMagnitude);
			}
			else
			{
				GetComponent<Rigidbody>().AddForce((hole.position - transform.position).normalized * forceMagnitude);
			}
		}
	}

	public void redistributeOil(int ind_w, int ind_h)
	{
		// The first call after a reset only records the cell. A squared distance of 0 moves
		// nothing, and 1 or 2 (a neighbouring or diagonal cell) moves oil once.
		if (ind_w_old != -1 && ind_h_old != -1)
		{
			int x = ind_w - ind_w_old;
			int y = ind_h - ind_h_old;
			int delta_2 = x * x + y * y;
			if (delta_2 <= 2)
			{
				if (delta_2 > 0)
				{
					redistributeOilOnLaneDspl(ind_w_old, ind_h_old, ind_w, ind_h);
				}
			}
			else
			{
				// Longer jumps are walked one cell at a time so oil is moved along the whole path.
				if (y == 0)
				{
					if (ind_w_old < ind_w)
					{
						for (int w = ind_w_old + 1; w <= ind_w; w++)
						{
							redistributeOilOnLaneDspl(w - 1, ind_h, w, ind_h);
						}
					}
					else
					{
						for (int w = ind_w_old - 1; w >= ind_w; w--)
						{
							redistributeOilOnLaneDspl(w + 1, ind_h, w, ind_h);
						}
					}
				}
				else
				{
					// When rows change, the path follows w = k*h + b, one row per step. For
					// example, from (2,5) to (6,7) k is 2 and b is -8, giving moves (2,5)→(4,6)
					// and (4,6)→(6,7).
					float k = x;
					k /= y;
					float b = ind_w - k * ind_h;
					if (ind_h_old < ind_h)
					{
						for (int h = ind_h_old + 1; h <= ind_h; h++)
						{
							redistributeOilOnLaneDspl(Mathf.RoundToInt(k * (h - 1) + b), h - 1, Mathf.RoundToInt(k * (h - 0) + b), h - 0);
						}
					}
					else
					{
						for (int h = ind_h_old - 1; h >= ind_h; h--)
						{
							redistributeOilOnLaneDspl(Mathf.RoundToInt(k * (h + 1) + b), h + 1, Mathf.RoundToInt(k * (h + 0) + b), h + 0);
						}
					}
				}
			}
		}
		// Updated on every call, even when no oil moved.
		ind_w_old = ind_w;
		ind_h_old = ind_h;
	}
	/// <summary>
	/// Shared by all instances: each move takes 20% of the source cell's oil.
	/// </summary>
	public static float displacement_percent = 0.2f;
	public void redistributeOilOnLaneDspl(int ind_w_1, int ind_h_1, int ind_w_2, int ind_h_2)
	{
		float height_1 = GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w_1, ind_h_1];
		float height_2 = GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w_2, ind_h_2];
		// Moves a share of oil from cell 1 to cell 2, capped at 99.99, so the total is kept. For
		// example, 50 and 95 give a share of 10, capped to 4.99, leaving 45.01 and 99.99. A full
		// target cell is left unchanged.
		if (height_2 < 99.99f)
		{
			float dspl = height_1 * displacement_percent;
			if (height_2 + dspl >= 99.99f)
				dspl = 99.99f - height_2;
			height_2 += dspl;
			height_1 -= dspl;
			GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w_1, ind_h_1] = height_1;
			GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w_2, ind_h_2] = height_2;
		}
	}

	static void Swap<T>(ref T lhs, ref T rhs)
	{
		T temp;
		temp = lhs;
		lhs = rhs;
		rhs = temp;
	}

	/// <summary>
	/// Evens out the ball's oil and the cell's oil. Both end at the area-weighted mean (ball*sball
	/// + cell*sroad) / (sball + sroad). For example, sball 1, sroad 3, ball 8 and cell 0 both
	/// become 2. Only the cell is stored; the ball value comes back through ref.
	/// </summary>
	public bool redistributeOilOnLane(int ind_w, int ind_h, ref float ball_oil_height)
	{
		float height_of_oil = GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w, ind_h];
		if ((height_of_oil < ball_oil_height))
		{
			float coef = 1f;
			float half = coef * ((float)(ball_oil_height - height_of_oil));
			float d_h = half * sball;
			ball_oil_height = ball_oil_height - half * coef + d_h / (sball + sroad);
			height_of_oil = height_of_oil + d_h / (sball + sroad);
		}
		else if (ball_oil_height < height_of_oil)
		{
			float coef = 1f;
			float half = coef * ((float)(height_of_oil - ball_oil_height));
			float d_h = half * sroad;
			ball_oil_height = ball_oil_height + d_h / (sball + sroad);
			height_of_oil = height_of_oil - half * coef + d_h / (sball + sroad);
		}
		GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil[ind_w, ind_h] = height_of_oil;
		return true;
	}

	public void OnTriggerEnter(Collider other)
	{
		// Entering the hole trigger hides the ball renderer and flags the ball in the hole for the
		// test object.
		if (other.tag == "Hole")
		{
			InventaryData._instance.ballRenderer.SetActive(false);
			test.ballInHole = true;
		}
	}

	public void OnCollisionExit(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Road")
		{
			//if its not THE position of the ball per exit (i.e. ball dropped from the stage), then stop it's rolling sound
			if (ball_roll_road[0].isPlaying) {

				exit_road = true;
			}

		}
		else if (collisionInfo.gameObject.tag == "Gutter")
		{
			if (ball_roll_gutters.isPlaying)
			{
				// The gutter roll fades out only if the ball leaves above height 19.
				if (transform.position.y > 19f)
				{
					ball_roll_gutters_fader.FadeOut();
					replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.STOP, ball_roll_gutters.name);
				}
			}
		}
	}

	#region roll
	float uStep;
	float oStep;
	#endregion roll

	public void Update()
	{
		if (exit_road)
		{
			// Stops the road roll once z differs from the landing z by more than 0.005 in either
			// direction.
			if (transform.position.z > initial_position.z + 0.005f || transform.position.z < initial_position.z - 0.005f)
			{
				for (int i = 0; i < ball_roll_road.Length; i++)
				{ 
					ball_roll_road_fader[i].FadeOut();
					replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.STOP, ball_roll_road[i].name);
				}
				exit_road = false;
			}
		
		}
	}

	public void resetTrajectory()
	{
		// Collapses the drawn trajectory to one point placed at (1000, 1000, 1000).
		InventaryData._instance.lineBall.positionCount = 1;
		InventaryData._instance.lineBall.SetPosition(0, new Vector3(1000f, 1000f, 1000f));
	}

	[HideInInspector]
	public bool gutterBall;
}
