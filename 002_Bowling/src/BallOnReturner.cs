/*
 * Plays one sound on the first contact with a "Returner"-tagged object and another on the second.
 * The two flags are static, so they are shared by every instance, and this class never clears
 * them.
 */
using UnityEngine;

public class BallOnReturner : MonoBehaviour {
    public static bool firstCollision = false;
    public static bool secondCollision;
    public AudioSource firstCol;
    public AudioSource secondCol;
    [HideInInspector]
    public bool dublicate;

    public void OnCollisionEnter(Collision collisionInfo) {
        if (collisionInfo.gameObject.tag == "Returner") {
            if (!dublicate) {
                // If A and B both carry this component and A's handler runs first, A marks B; B's
                // handler then skips the sounds and clears its flag, so one contact plays only
                // once.
                collisionInfo.gameObject.GetComponent<BallOnReturner>().dublicate = true;
                if (!firstCollision) {
                    firstCol.Play();
                    firstCollision = true;
                } else if (!secondCollision) {
                    secondCol.Play();
                    secondCollision = true;
                }
            }
            dublicate = false;
        }
    }
}
