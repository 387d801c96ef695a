using UnityEngine;

/// <summary>
/// The rolling ball as the lane triggers (BallPos) see it. pos is where it runs: 0 the lane's
/// centre, 1 the left gutter, 2 the right one; a nonzero startpos is the zone it started in and
/// wins over pos.
/// </summary>
public class Ball : MonoBehaviour
{
    public string parentName;
    public int pos;
    public int startpos;
}
