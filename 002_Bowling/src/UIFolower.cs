using UnityEngine;

public class UIFolower : MonoBehaviour
{

    public GameObject Follower;
    public float posZ;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        gameObject.transform.position = Follower.transform.position;
        // Overrides only local Z, so X and Y track Follower while depth stays at posZ.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, posZ);
	}
}
