/*
 * Builds a flat, colour-graded strip mesh of the given width along Points and assigns it to this
 * object's MeshFilter when enabled. Each point gets two vertices pushed sideways in the XY plane
 * by half the width, perpendicular to the segment it starts, and the last point uses the final
 * segment. Each segment becomes a quad of two triangles. Vertex colours run linearly from Start to
 * End by point index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawLine : MonoBehaviour {

	public float width;
	public Vector3[] Points;
	public Vector3 EndPos;
	public Color Start;
	public Color End;


	/// <summary>
	/// Builds a single-segment quad. E.g. width 2 from (0,0) to (4,0) gives vertices (0,−1), (0,1),
	/// (4,1), (4,−1), coloured Start, Start, End, End.
	/// </summary>
	Mesh CreateMesh(float width, Vector3 StartPos, Vector3 EndPos){
		Mesh m = new Mesh();
		m.name = "ScriptedMesh";
		Vector2 norm = new Vector2(-StartPos.x + EndPos.x, -StartPos.y + EndPos.y);
		// Rotating the direction by 90° about Z gives the sideways offset axis, so (1,0) becomes
		// (0,1).
		Vector2 unit = Quaternion.AngleAxis(90, new Vector3(0,0,1)) * norm;
		m.vertices = new Vector3[]{
			new Vector3(-width/2.0f * unit.normalized.x + StartPos.x, -width/2.0f * unit.normalized.y + StartPos.y, StartPos.z), 
			new Vector3(width/2.0f * unit.normalized.x + StartPos.x, width/2.0f * unit.normalized.y + StartPos.y, StartPos.z),
			new Vector3(width/2.0f * unit.normalized.x + EndPos.x, width/2.0f * unit.normalized.y + EndPos.y, EndPos.z),
			new Vector3(-width/2.0f * unit.normalized.x + EndPos.x, -width/2.0f * unit.normalized.y + EndPos.y, EndPos.z)
		};
		m.colors = new Color[]{Start, Start, End, End};
		m.uv = new Vector2[]{
			new Vector2 (0, 0),
			new Vector2 (0, 1),
			new Vector2(1, 1),
			new Vector2 (1, 0)
		};

		m.triangles = new int[]{0, 1, 2, 0, 2, 3};
		m.RecalculateNormals(); 	
		return m;
	}


	/// <summary>
	/// At least two points are needed for any quad. Vertex 2k is the minus side and 2k+1 the plus
	/// side of point k.
	/// </summary>
	Mesh CreateMesh(float width, Vector3[] Points){

		Mesh m = new Mesh();
		m.name = "ScriptedMesh";
		List<int> t = new List<int>();
		List<Vector2> uvs = new List<Vector2>();
		List<Vector3> v = new List<Vector3>();
		List<Color> col = new List<Color>();
		for(int i = 0; i < Points.Length; i++){
			// E.g. with three points, point 1 gets Start + (End − Start) / 2, the midway colour.
			Color c = Start + (((float)i) * (End - Start)) / (float)(Points.Length - 1);
			col.Add(c);
			col.Add(c);
		}
		for(int j = 0; j < Points.Length - 1; j++){
			// Segment j joins points j and j+1 with triangles (2j, 2j+1, 2j+3) and (2j, 2j+3,
			// 2j+2).
			t.AddRange(new int[]{j*2, j*2+1, j*2+3, j*2, j*2+3, j*2 + 2});
		}
		for (int i = 1; i < Points.Length; i++) {
			Vector3 StartPos = Points[i-1];
			Vector3 EndPos = Points[i];
			Vector2 norm = new Vector2(-StartPos.x + EndPos.x, -StartPos.y + EndPos.y);
			Vector2 unit = Quaternion.AngleAxis(90, new Vector3(0,0,1)) * norm;
			// Only the final segment adds vertices for its end point, so every point is emitted
			// once.
			if(i == Points.Length - 1){
				v.AddRange(new Vector3[]{
					new Vector3(-width/2.0f * unit.normalized.x + StartPos.x, -width/2.0f * unit.normalized.y + StartPos.y, StartPos.z),
					new Vector3(width/2.0f * unit.normalized.x + StartPos.x, width/2.0f * unit.normalized.y + StartPos.y, StartPos.z),
					new Vector3(-width/2.0f * unit.normalized.x + EndPos.x, -width/2.0f * unit.normalized.y + EndPos.y, EndPos.z),
					new Vector3(width/2.0f * unit.normalized.x + EndPos.x, width/2.0f * unit.normalized.y + EndPos.y, EndPos.z),
				});
				// u is 0 for every point but the last, which gets 1. v is 0 on the minus side and
				// 1 on the plus side.
				uvs.AddRange(new Vector2[]{
					new Vector2 (0, 0),
					new Vector2 (0, 1),
					new Vector2 (1, 0),
					new Vector2(1, 1)
					
				});
			}else{
				v.AddRange(new Vector3[]{
					new Vector3(-width/2.0f * unit.normalized.x + StartPos.x, -width/2.0f * unit.normalized.y + StartPos.y, StartPos.z),
					new Vector3(width/2.0f * unit.normalized.x + StartPos.x, width/2.0f * unit.normalized.y + StartPos.y, StartPos.z),
				});
				uvs.AddRange(new Vector2[]{
					new Vector2 (0, 0),
					new Vector2 (0, 1)
				});
			}
		}

		foreach (var item in v) {
			Debug.Log(item);
		}
		m.vertices = v.ToArray();
		m.uv = uvs.ToArray();
		m.triangles = t.ToArray();
		m.colors = col.ToArray();
		m.RecalculateNormals(); 	
		return m;
	}

	void OnEnable () {
		GameObject goDynamic = gameObject as GameObject;
		MeshFilter mf = (MeshFilter)goDynamic.GetComponent(typeof(MeshFilter));
		mf.mesh = CreateMesh(width, Points);
	}
}
