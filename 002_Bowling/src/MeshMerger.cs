/*
 * Combines several meshes into one skinned mesh drawn by a single SkinnedMeshRenderer, while each
 * part still follows its own transform. Start gathers the filters and sizes the combined arrays
 * from summed counts. It then copies each part's triangles, vertices, normals and UVs in order,
 * giving each part its own bone, and hides the source renderers. Finally it replaces this object's
 * MeshRenderer with the skinned renderer.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start() {

		// With no filters assigned, every MeshFilter on this object and its children is used.
		if(meshFilters.Length == 0)
		{
			meshFilters = new MeshFilter[GetComponentsInChildren(typeof(MeshFilter)).Length];
			int curMeshFilter = 0;
			foreach(MeshFilter mF in GetComponentsInChildren(typeof(MeshFilter)))
			{
				meshFilters[curMeshFilter++] = mF;
			}
		}
		
		int vertices = 0;
		int normals = 0;
		int triangles = 0;
		int uvCount = 0;
		foreach(MeshFilter meshFilter in meshFilters) 
		{
			vertices += meshFilter.mesh.vertices.Length;
			normals += meshFilter.mesh.normals.Length;
			triangles += meshFilter.mesh.triangles.Length;
			uvCount += meshFilter.mesh.uv.Length;

			// With no material assigned, the first part's renderer material is used for the whole
			// mesh.
			if(material == null)
			{
				material = meshFilter.gameObject.GetComponent<Renderer>().material;
			}
		}
		
		Vector3[] finalVertices = new Vector3[vertices];
		Vector3[] finalNormals = new Vector3[normals];
		Transform[] finalBones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] weights = new BoneWeight[vertices];
		int[] finalTriangles = new int[triangles];
		Vector2[] finalUVs = new Vector2[uvCount];
		int offset = 0;
		int offsetNormals = 0;
		int offsetTriangles = 0;
		int uvOffset = 0;
		int curBone = 0;
		foreach(MeshFilter meshFilter in meshFilters) {
			
			foreach(int triangle in meshFilter.mesh.triangles) {
				// Triangle indices are shifted by the number of vertices already copied; for
				// example, if the first part has 24 vertices, index 0 of the second part becomes
				// 24.
				finalTriangles[offsetTriangles++] = triangle + offset;
			}
			
			finalBones[curBone] = meshFilter.transform;
			// Identity bind poses mean each part's local vertices are placed by its bone, which is
			// the part's own transform.
			bindPoses[curBone] = Matrix4x4.identity;
			
			foreach(Vector3 vertex in meshFilter.mesh.vertices) {
				
				// Every vertex is bound fully to its part's bone.
				weights[offset].weight0 = 1.0f;
				weights[offset].boneIndex0 = curBone;
				
				finalVertices[offset++] = vertex;
			}
			foreach(Vector3 normal in meshFilter.mesh.normals) {
				finalNormals[offsetNormals++] = normal;
			}
			foreach(Vector2 uvv in meshFilter.mesh.uv) {
				finalUVs[uvOffset++] = uvv;
			}
			curBone++;
			
			// Disable the mesh renderer after the vertex information
			// has been combined and copied
			MeshRenderer meshRenderer =
				meshFilter.gameObject.GetComponent(typeof(MeshRenderer))
					as MeshRenderer;
			if(meshRenderer)
				meshRenderer.enabled = false;
		}
		Mesh finalMesh = new Mesh();
		finalMesh.name = gameObject.name;
		finalMesh.vertices = finalVertices;
		finalMesh.normals = finalNormals;
		finalMesh.boneWeights = weights;
		finalMesh.uv = finalUVs;
		finalMesh.triangles = finalTriangles;
		finalMesh.bindposes = bindPoses;
		MeshRenderer ownRenderer = GetComponent<MeshRenderer>();
		// The MeshRenderer is removed at once because Unity does not allow a SkinnedMeshRenderer
		// beside it on the same object.
		if(ownRenderer)
			DestroyImmediate(ownRenderer);
		SkinnedMeshRenderer r = gameObject.AddComponent(typeof(SkinnedMeshRenderer))
			as SkinnedMeshRenderer;
		r.sharedMesh = finalMesh;
		r.bones = finalBones;
		
		GetComponent<Renderer>().material = material;
	}
}
