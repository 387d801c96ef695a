/*
 * Plays a pin's impact sounds from Unity collision callbacks and records each sound it plays in
 * the replay. OnCollisionEnter picks a sound bank by the other object's tag. It turns the speed
 * along the contact normal into a hardness index through determineHardnessToWall or
 * determineHardnessToPin, then starts that source unless it is already playing. For pin-on-pin
 * hits the two pins share the otherKeg field, so one contact gives one sound, not two. The
 * determineCollision methods sort a contact point into top, middle or bottom bands along a pin's
 * local z axis.
 */
using UnityEngine;

/// <summary>
/// Unordered pair of bands touched in a pin-on-pin contact; a mixed pair has one member, so
/// MIDDLE_TOP also covers top-against-middle.
/// </summary>
public enum KegKegCollision
{
	TOP_TOP,
	MIDDLE_TOP,
	BUTTOM_TOP,
	MIDDLE_MIDDLE,
	MIDLE_BUTTOM,
	BUTTOM_BUTTOM,
};

/// <summary>
/// Band along a single pin's local z axis, split by the top and buttom thresholds.
/// </summary>
public enum KegPlaineCollision
{
	TOP,
	MIDDLE,
	BUTTOM,
};

public class JalmeriaSoundManager : MonoBehaviour {
	/// <summary>
	/// The wall, road and pin-to-pin banks are indexed by hardness 0 to 2, so each needs at least
	/// three sources; pin_roll can have any length and is scanned for a free source.
	/// </summary>
	public AudioSource[] hit_keg_wals;
	public AudioSource [] hit_keg_road;
    public AudioSource[] pin_to_pin_buttom;
    public AudioSource[] pin_roll;
	private Vector3 initial_position;
	
	/// <summary>
	/// Local z thresholds: z at or above top is TOP, z at or above buttom is MIDDLE, and anything
	/// lower is BUTTOM; MIDDLE can only occur when buttom is below top.
	/// </summary>
	public float top, buttom;
	
	public RunPsycsTest test;
	
	[HideInInspector]
	public GameObject otherKeg;

    public ReplayManager replayMan;

    /// <summary>
    /// Shares of the speed range: a speed below dontPlayPercent times the minimum plays nothing,
    /// the soft share gives index 0, the next middle share gives index 1, and the rest gives index
    /// 2.
    /// </summary>
    float dontPlayPercentPin = 0.3f;
    float softToPin = 0.25f;
    float middleToPin = 0.5f;
    float hardToPin = 0.25f;

    float dontPlayPercentWall = 0.3f;
    float softToWall = 0.25f;
    float middleToWall = 0.5f;
    float hardToWall = 0.25f;

    [HideInInspector]
    public bool enabledSound = true;

    // Use this for initialization
    public void Start () {
		
        // Puts every source in the four banks on Dynamic velocity updates; each array must be
        // assigned, even if it is empty.
        for (int i = 0; i < hit_keg_wals.Length; i++)
        {
            hit_keg_wals[i].velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
        }

        for (int i = 0; i < hit_keg_road.Length; i++)
        {
            hit_keg_road[i].velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
        }

        for (int i = 0; i < pin_to_pin_buttom.Length; i++)
        {
            pin_to_pin_buttom[i].velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
        }

        for (int i = 0; i < pin_roll.Length; i++)
        {
            pin_roll[i].velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
        }
    }

	public void OnCollisionEnter(Collision collisionInfo) {
		if (enabledSound)
        {	
		    // Walls and the table share the wall bank.
		    if (collisionInfo.gameObject.tag == "Wall" || collisionInfo.gameObject.tag == "Table")
            {

			    // Speed along the first contact normal; Abs makes the direction of the normal
			    // irrelevant.
			    float ns = Vector3.Dot(collisionInfo.relativeVelocity, collisionInfo.contacts[0].normal);
			    int id = determineHardnessToWall(Mathf.Abs(ns));

                // An impact that is too soft plays nothing and records nothing.
                if (id == -1) return;

                // A source that is still playing is not restarted and adds no replay event, so
                // quick repeat hits stay silent until it ends.
                if (!hit_keg_wals[id].isPlaying)
                {
                    hit_keg_wals[id].Play();
                    replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.PIN, SoundEvent.SndEvtType.PLAY, hit_keg_wals[id].name);
                }
            }
            else if (collisionInfo.gameObject.tag == "Jalmeria")
            {
                // If pin A's callback runs first, it sets B.otherKeg to A; B's callback then finds
                // A in otherKeg, skips the sound and clears the field, so one contact gives one
                // sound.
                if (collisionInfo.gameObject != otherKeg)
                {
                    collisionInfo.gameObject.GetComponent<JalmeriaSoundManager>().otherKeg = this.gameObject;

                    float ns = Vector3.Dot(collisionInfo.relativeVelocity, collisionInfo.contacts[0].normal);
                    int id = determineHardnessToPin(Mathf.Abs(ns));

                    if (id == -1) return;

                    if (!pin_to_pin_buttom[id].isPlaying)
                    {
                        pin_to_pin_buttom[id].Play();
                        replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.PIN, SoundEvent.SndEvtType.PLAY, pin_to_pin_buttom[id].name);
                    }
                }
                // Cleared on every pin contact, so the skip applies only to the one matching
                // callback.
                otherKeg = null;
            }

            else if (collisionInfo.gameObject.tag == "Road")
            {
                float ns = Vector3.Dot(collisionInfo.relativeVelocity, collisionInfo.contacts[0].normal);
                // Road hits use the wall thresholds but have their own bank.
                int id = determineHardnessToWall(Mathf.Abs(ns));

                if (id == -1) return;

                if (!hit_keg_road[id].isPlaying)
                {
                    hit_keg_road[id].Play();
                    replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.PIN, SoundEvent.SndEvtType.PLAY, hit_keg_road[id].name);
                }


                // Also starts one rolling sound on the first idle source; if every source is busy,
                // none is added.
                for (int i = 0; i < pin_roll.Length; i++)
                {
                    if (!pin_roll[i].isPlaying)
                    {
                        pin_roll[i].Play();
                        replayMan.addSoundEventToLastFrame(gameObject, SoundEvent.ObjType.PIN, SoundEvent.SndEvtType.PLAY, pin_roll[i].name);
                        break;
                    }
                }
            }
        }
	}

	public KegKegCollision determineCollisionKegKeg(Collision c)
	{
		// Contact point in this pin's local space, so its z is measured along this pin's own axis.
		Vector3 point = c.contacts[0].point;
		point = transform.InverseTransformPoint(point);

		KegPlaineCollision a;
		if(point.z >= top)
			a = KegPlaineCollision.TOP;
		else if (point.z >= buttom)
			a = KegPlaineCollision.MIDDLE;
		else 
			a = KegPlaineCollision.BUTTOM;
		
		// The same world point in the other pin's space, sorted with this pin's thresholds.
		point = c.contacts[0].point;
		point = c.gameObject.transform.InverseTransformPoint(point);
		
		KegPlaineCollision b;
		if(point.z >= top)
			b = KegPlaineCollision.TOP;
		else if (point.z >= buttom)
			b = KegPlaineCollision.MIDDLE;
		else 
			b = KegPlaineCollision.BUTTOM;
		
		// Folds the ordered pair into the unordered enum; for example, a TOP with b BUTTOM and a
		// BUTTOM with b TOP both give BUTTOM_TOP.
		switch(a)
		{
			case KegPlaineCollision.TOP:
			switch(b)
			{
				case KegPlaineCollision.TOP:
				return KegKegCollision.TOP_TOP;
				case KegPlaineCollision.MIDDLE:
				return KegKegCollision.MIDDLE_TOP;
				case KegPlaineCollision.BUTTOM:
				return KegKegCollision.BUTTOM_TOP;
			}
			break;
			
			case KegPlaineCollision.MIDDLE:
			switch(b)
			{
				case KegPlaineCollision.TOP:
				return KegKegCollision.MIDDLE_TOP;
				case KegPlaineCollision.MIDDLE:
				return KegKegCollision.MIDDLE_MIDDLE;
				case KegPlaineCollision.BUTTOM:
				return KegKegCollision.MIDLE_BUTTOM;
			}
			break;
			
			case KegPlaineCollision.BUTTOM:
			switch(b)
			{
				case KegPlaineCollision.TOP:
				return KegKegCollision.BUTTOM_TOP;
				case KegPlaineCollision.MIDDLE:
				return KegKegCollision.MIDLE_BUTTOM;
				case KegPlaineCollision.BUTTOM:
				return KegKegCollision.BUTTOM_BUTTOM;
			}
			break;
		}
		// Reached only if a band lies outside the three enum values.
		return KegKegCollision.MIDDLE_MIDDLE;
		
	}

    public int determineHardnessToPin(float vel)
    {
        // The speed is multiplied by 3.6, the m/s to km/h factor, and compared with 70 percent of
        // the test's minVelocity and maxVelocitySound. Example: with those at 10 and 30, minVel is
        // 7 and maxVel is 21; below 2.1 gives -1, below 10.5 gives 0, below 17.5 gives 1, and
        // anything higher gives 2, so 4 m/s becomes 14.4 and gives 1.
        vel *= 3.6f;
        float minVel = 0.7f * test.minVelocity;
        float maxVel = 0.7f * test.maxVelocitySound;

        if (vel < minVel * dontPlayPercentPin)
        {
            return -1;
        }
        if (vel < (maxVel - minVel) * softToPin + minVel)
        {
            return 0;
        }
        if (vel < (maxVel - minVel) * (softToPin + middleToPin) + minVel)
        {
            return 1;
        }
        return 2;
    }

    public int determineHardnessToWall(float vel)
    {
        // Same rule as determineHardnessToPin but using the wall fractions, which currently hold
        // the same values, so walls and pins share thresholds until those fields change.
        vel *= 3.6f;
        float minVel = 0.7f * test.minVelocity;
        float maxVel = 0.7f * test.maxVelocitySound;

        if (vel < minVel * dontPlayPercentWall)
        {
            return -1;
        }
        if (vel < (maxVel - minVel) * softToWall + minVel)
        {
            return 0;
        }
        if (vel < (maxVel - minVel) * (softToWall + middleToWall) + minVel)
        {
            return 1;
        }
        return 2;
    }

	/// <summary>
	/// Single-pin form of the banding used in determineCollisionKegKeg, using only the first
	/// contact.
	/// </summary>
	public KegPlaineCollision determineCollision(Collision c)
	{
		Vector3 point = c.contacts[0].point;
		point = transform.InverseTransformPoint(point);
		if(point.z >= top)
			return KegPlaineCollision.TOP;
		else if (point.z >= buttom)
			return KegPlaineCollision.MIDDLE;
		else 
			return KegPlaineCollision.BUTTOM;
	}
}
