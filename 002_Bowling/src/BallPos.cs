/*
 * Lane trigger zone that, when a ball with the same parentName enters, reports the crossing x and
 * foul or carted flags to GameEndController and sets the ball's lane position. Start must run
 * first: it sets the zone id from the object name and the gutter bounds from LaneTotalSize.
 */
using UnityEngine;
using System;

/// <summary>
/// Класс определения позишена шара на дорожке.
/// </summary>
public class BallPos : MonoBehaviour {

	public string nameOfTriger = "";
	public bool isFoul = false;
	public bool isCarted = false;

    public float LaneTotalSize = 1.7f;

	private bool isBallEnter = false;
	private Vector2 wallsGap = new Vector2(0.17f, 0.77f);
	private int nameofidpos =0;
    private string parentName;


	void Start () {
        // A name that is not an integer leaves the id at 0, and OnTriggerEnter counts id 0 as a
        // carted zone.
        int.TryParse(gameObject.name, out nameofidpos);
        nameOfTriger = this.transform.parent.parent.name + "_" + nameofidpos.ToString();
		// Bounds sit at 20% and 80% of LaneTotalSize, so the default 1.7 gives 0.34 and 1.36.
		wallsGap = new Vector2(2*LaneTotalSize/10.0f,8*LaneTotalSize/10.0f);
        parentName = GetComponentInParent<DeckType>().parentName;
    }

	/// <summary>
	/// чтобы не раздувался стек.
	/// </summary>
	private Ball theball =null; 

	/// <summary>
	/// Определение постиона шара
	///- 0 - центр дорожки,
	///- 1 - левый желоб,
	///- 2 - правый желоб.
	/// </summary>
	/// <param name="ballPosition">Координатаx шара</param>
	private int ballpos(float ballPosition)
	{
		int res=0;
		// Compares world x directly: with those bounds, 0.34 gives 1, 1.4 gives 2 and 0.9 gives 0.
		if (ballPosition<=wallsGap.x) res=1;
		else if (ballPosition>wallsGap.y) res=2;
		return res;
	}

	/// <summary>
	///- 0 - центр дорожки,
	///- 1 - левый желоб,
	///- 2 - правый желоб.
	/// </summary>
	/// <param name="other">тригер шара</param>
	void OnTriggerEnter( Collider other ){

		if (other.transform.parent != null)
			if (other.transform.parent.gameObject.name.IndexOf("ball") != -1){

					theball =other.transform.parent.gameObject.GetComponent<Ball>();
                if (theball.parentName == parentName)
                {
                    GameEndController.ballX = this.transform.position.x;
                    if (nameofidpos == 3)
                    {
                        isFoul = true;
                        GameEndController.Foul = true;
                    }
                    if (nameofidpos == 0 || nameofidpos == 1)
                    {
                        isCarted = true;
                        GameEndController.isCarted = true;
                    }

                    theball.pos = this.ballpos(this.transform.position.x);

                    //if something goes wrong 
                    if (theball.startpos != 0 && theball.startpos != theball.pos)
                    {
                        theball.pos = theball.startpos;
                        Vector3 velocity = other.attachedRigidbody.velocity;
                        other.attachedRigidbody.velocity = new Vector3(0, velocity.y, velocity.z);
                    }
                }
			}
	}
}
