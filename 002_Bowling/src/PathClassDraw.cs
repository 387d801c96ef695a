/*
 * Builds a flat ribbon mesh along a three-point shot path and retextures the pin models. The path
 * runs from the start line through the crossing at y 0 to the end point, and the mesh is drawn
 * with a colour gradient. After drawing, the target pin gets the second pin texture in each pin
 * renderer set held by InventaryData. When the component is disabled, three of those sets get
 * their standard textures back.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathClassDraw: MonoBehaviour{
	
	private AnimationSpline pathSpline;
	public Transform[] nodes;
	public float width;
	public Color Start;
	public Color End;

	public RunPsycsTest dataObject;

	public void Draw(TrajectoryDefinition tr, ForCalculations.SimulationResult res, bool all)
	{
		if (pathSpline == null)
			pathSpline = new AnimationSpline (WrapMode.Clamp);

		float k;

		// k is the slope of the line through (startX, 0) and (endX, endY). If the two x values are
		// equal, k falls back to 0.
		if(tr.startX - tr.endX != 0) {
			k = (0.0f - tr.endY) / (tr.startX - tr.endX);
		}else{
			k = 0;
		}

		// b is the intercept that makes the line pass through (startX, 0).
		float b = 0 - k * tr.startX;

		float startX;
		// Extends the line back to start_line; with k == 0 the start keeps the shot's x.
		if(k != 0) {
			// Solves y = start_line for x. For startX 1, end (3, 4) and start_line -10: k = 2, b =
			// -2, so startX = -4.
			startX = (dataObject.start_line -b)/k;
		}else {
			startX = tr.startX;
		}

		// All three nodes share z 0.001, so the ribbon lies in one plane.
		nodes[0].localPosition = new Vector3(startX, dataObject.start_line, 0.001f);
		nodes[1].localPosition = new Vector3(tr.startX, 0, 0.001f);
		nodes[2].localPosition = new Vector3(tr.endX, tr.endY, 0.001f);

		GameObject gameObject = base.gameObject;

		// Requires a MeshFilter on this object. Every Draw assigns a newly built mesh to it.
		var filter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		filter.mesh = CreateMesh(width, new Vector3[]{nodes[0].localPosition, nodes[1].localPosition, nodes[2].localPosition});

		UpdatePins(res, all);
	}

	public void UpdatePins(ForCalculations.SimulationResult res, bool all)
	{
		GameModes gameMode = GameParams.getGameMode();
		// A NONE mode falls back to the previous mode for choosing pin textures.
		if (gameMode == GameModes.NONE) {
			gameMode = GameParams.getPrevGameMode();
		}

		// The base pin set and its mirror are retextured only when all is true. The pindeck,
		// mirrored pindeck and pinsetter sets are retextured every time.
		if (all) {
			InventaryData._instance.applyTexturePins (InventaryData._instance.kegels_renderers, InventaryData._instance.getTextureForPins(gameMode));
			InventaryData._instance.applyTexturePins (InventaryData._instance.mirrorPinsRender, InventaryData._instance.getTextureForPins(gameMode));
		}
		InventaryData._instance.applyTexturePins (InventaryData._instance.pindeckJalmeriaRenderer, InventaryData._instance.getTextureForPins(gameMode));
		InventaryData._instance.applyTexturePins (InventaryData._instance.mirrorPinsPindeck, InventaryData._instance.getTextureForPins(gameMode));
		InventaryData._instance.applyTexturePins (InventaryData._instance.pinseterJalmeriaRenderer, InventaryData._instance.getTextureForPins(gameMode));

		//change green pin color
		MeshRenderer[] greenPins = InventaryData._instance.kegels_renderers [Mathf.Abs(res.targetPin) - 1].GetComponentsInChildren<MeshRenderer> (true);
		
		if (all) {
			foreach (var mr_it in greenPins) {
				// Texture index 1 of the mode's pin textures marks the target pin.
				mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
			}
			
			greenPins = InventaryData._instance.mirrorPinsRender [Mathf.Abs(res.targetPin) - 1].GetComponentsInChildren<MeshRenderer> (true);
			foreach (var mr_it in greenPins) {
				mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
			}
		}
		
		greenPins = InventaryData._instance.pindeckJalmeriaRenderer[Mathf.Abs(res.targetPin) -1].GetComponentsInChildren<MeshRenderer> (true);
		foreach (var mr_it in greenPins) {
			mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
		}
		
		greenPins = InventaryData._instance.mirrorPinsPindeck[Mathf.Abs(res.targetPin) - 1].GetComponentsInChildren<MeshRenderer> (true);
		foreach (var mr_it in greenPins) {
			mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
		}
		
		greenPins = InventaryData._instance.pinseterJalmeriaRenderer[Mathf.Abs(res.targetPin) - 1].GetComponentsInChildren<MeshRenderer> (true);
		foreach (var mr_it in greenPins) {
			mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
		}
		
		if (all) {
			foreach (var mr_it in greenPins) {
				mr_it.material.mainTexture = InventaryData._instance.getTextureForPins(gameMode)[1];
			}
		}
		//change green pin color done
		
	}

	void OnDisable() {
		// Skips the restore when no InventaryData instance exists. The textures come from the
		// current mode, without the NONE fallback.
		if (InventaryData._instance != null) {
			InventaryData._instance.applyTexturePins (InventaryData._instance.kegels_renderers, InventaryData._instance.getTextureForPins(GameParams.getGameMode()));
			InventaryData._instance.applyTexturePins (InventaryData._instance.pindeckJalmeriaRenderer, InventaryData._instance.getTextureForPins(GameParams.getGameMode()));
			InventaryData._instance.applyTexturePins (InventaryData._instance.pinseterJalmeriaRenderer, InventaryData._instance.getTextureForPins(GameParams.getGameMode()));
		}
	}

	Mesh CreateMesh (float width, Vector3[] Points)
	{
		// Gives each path point a left and a right vertex, offset by width/2 across the segment.
		// Each pair of consecutive points forms one quad.
		var mesh = new Mesh{ name = "ScriptedMesh" };
		List<int> triangles = new List<int> ();
		List<Vector2> vectors_2d = new List<Vector2> ();
		List<Vector3> vectors_3d = new List<Vector3> ();
		List<Color> vertex_color = new List<Color> ();

		for (int i = 0; i < Points.Length; i++)
		{
			// Linear gradient over the points, one colour per vertex pair. With three points:
			// Start, the midpoint colour, End. Needs at least two points, since it divides by
			// Length - 1.
			Color lerp_lerp = Start + i * (End - Start) / (Points.Length - 1);
			vertex_color.Add(lerp_lerp);
			vertex_color.Add (lerp_lerp);
		}

		for (int i = 0; i < Points.Length-1; i++)
		{
				// Segment i spans vertices 2i to 2i+3, split into two triangles.
				triangles.AddRange (new int[6] {
					i*2, i*2+3, i*2+1,
					i*2, i*2+2, i*2+3
				});
		}

		for (int i = 1; i < Points.Length; i++)
		{
			Vector3 a = Points [i - 1];
			Vector3 b = Points [i];

			Vector2 orthoVec = new Vector2 (-a.x + b.x, -a.y + b.y);
			// Rotating the segment direction 90 degrees about z gives the perpendicular used to
			// offset vertices sideways.
			Vector2 ortho = Quaternion.AngleAxis(90, new Vector3(0, 0, 1)) * orthoVec;

			// Each point takes its offset from the segment that starts there. The last segment
			// also adds the pair for its end point, so the vertex count is 2 times the number of
			// points, matching the colours.
			if (i == Points.Length - 1) {
				vectors_3d.AddRange (new Vector3[4] {
					new Vector3(-width/2 * ortho.normalized.x + a.x, -width/2 * ortho.normalized.y + a.y, a.z),
					new Vector3(width/2 * ortho.normalized.x + a.x, width/2 * ortho.normalized.y + a.y, a.z),
					new Vector3(-width/2 * ortho.normalized.x + b.x, -width/2 * ortho.normalized.y + b.y, b.z),
					new Vector3(width/2 * ortho.normalized.x + b.x, width/2 * ortho.normalized.y + b.y, b.z),
				});

				// U is 1 only on the final pair and 0 on all earlier pairs; v runs 0 to 1 across
				// the width.
				vectors_2d.AddRange (new Vector2[4] {
					new Vector2(0, 0),
					new Vector2(0, 1),
					new Vector2(1, 0),
					new Vector2(1, 1)
				});
			}else{
				vectors_3d.AddRange (new Vector3[2] {
					new Vector3(-width/2 * ortho.normalized.x + a.x, -width/2 * ortho.normalized.y + a.y, a.z),
					new Vector3(width/2 * ortho.normalized.x + a.x, width/2 * ortho.normalized.y + a.y, a.z)
				});

				vectors_2d.AddRange (new Vector2[2] {
					new Vector2(0, 0),
					new Vector2(0, 1)
				});
			}
		}

		mesh.vertices = vectors_3d.ToArray ();
		mesh.uv = vectors_2d.ToArray ();
		mesh.triangles = triangles.ToArray ();
		mesh.colors = vertex_color.ToArray ();

		// Normals are rebuilt after the vertices and triangles are set.
		mesh.RecalculateNormals ();

		return mesh;
	}

}
