/*
 * Swaps renderer r between mat1 and mat2 through two parameterless methods.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour {
	public Material mat1;
	public Material mat2;
	public Renderer r;
	void changeToMat1()
	{
		r.material = mat1;
	}
	void changeToMat2()
	{
		r.material = mat2;
	}
}
