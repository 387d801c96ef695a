/*
 * Places three path nodes (start, break, end) from a ball trajectory's 2D points and renders a
 * spline rope through them on the LineRenderer. When the trajectory has a non-empty storm list, it
 * uses entry act of shop item 32's trajectory list and a fixed spacing of 20 instead of every.
 */
using UnityEngine;

public class PathClass: MonoBehaviour{
	
	private AnimationSpline pathSpline;
	public Transform[] nodes;
		[SerializeField]
	private LineRenderer pathRender;

	public void Draw(Models.mdl_Ball_Trajectory trj, int act, float every)
	{
		// The spline is created on the first draw and reused by later draws.
		if (pathSpline == null)
			pathSpline = new AnimationSpline (WrapMode.Clamp);

		if (trj.storm == null || trj.storm.Count == 0) {
			// Only x and y come from the trajectory; each node keeps its current local z.
			nodes [0].transform.localPosition = new Vector3 (trj.str.x, trj.str.y, nodes [0].transform.localPosition.z);
			nodes [1].transform.localPosition = new Vector3 (trj.brk.x, trj.brk.y, nodes [1].transform.localPosition.z);
			nodes [2].transform.localPosition = new Vector3 (trj.ep.x, trj.ep.y, nodes [2].transform.localPosition.z);

			pathSpline.RenderRope (true, pathRender, nodes, true, false, every, 10000f, Vector3.zero);
		} else {
			Models.mdl_Shop_Item_Ball newShopItem = (Models.mdl_Shop_Item_Ball)Managers.ConfigManager.getShopItemById (32);

			// This replaces the passed trajectory, so act must be a valid index into that item's
			// list.
			trj = newShopItem.ball_trajectory [act];

			nodes [0].transform.localPosition = new Vector3 (trj.str.x, trj.str.y, nodes [0].transform.localPosition.z);
			nodes [1].transform.localPosition = new Vector3 (trj.brk.x, trj.brk.y, nodes [1].transform.localPosition.z);
			nodes [2].transform.localPosition = new Vector3 (trj.ep.x, trj.ep.y, nodes [2].transform.localPosition.z);

			pathSpline.RenderRope (true, pathRender, nodes, true, false, 20f, 10000f, Vector3.zero);
		}
	}
}
