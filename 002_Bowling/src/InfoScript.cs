/*
 * Each time the component is enabled, in the editor or in play, it scans every loaded collider and
 * writes the name, class, material, trigger flag and parent of each static one to col.txt. It
 * gathers their distinct shared physic materials by name and writes each material's friction and
 * bounce settings to mat.txt.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
 
 
[ExecuteInEditMode]
public class InfoScript : MonoBehaviour {
	
	Dictionary<string, PhysicMaterial> materials;
	
	void OnEnable () {
		materials = new Dictionary<string,PhysicMaterial>();
		Collider[] colliders = FindObjectsOfType<Collider>();
		string colliderData = string.Empty;
		for (int i = 0; i < colliders.Length; i ++) {
			// Colliders on non-static objects are skipped and do not appear in either file.
			if (colliders[i].gameObject.isStatic) {
				PhysicMaterial shared = colliders[i].sharedMaterial;
				colliderData += "\n------------------\n"
							+ "Name " + colliders[i].name
							+ "\nCollider Class " + colliders[i].GetType().ToString().Replace("UnityEngine.", string.Empty)
							+ "\nMaterial " + (shared != null ? shared.name.Replace("(Instance)", string.Empty) : string.Empty)
							+ "\nTrigger " + colliders[i].isTrigger;
				if (colliders[i].transform.parent != null) {
					colliderData += "\n Parent name " + colliders[i].transform.parent.gameObject.name;
				}
				// Reading collider.sharedMaterial returns the asset itself, so keys are asset
				// names and each asset appears once.
				if (shared != null && !materials.ContainsKey(shared.name)) {
					materials.Add(shared.name, shared);
				}
			}
		}
		// File.WriteAllText overwrites the file, and a relative name resolves against the
		// process's current directory.
		File.WriteAllText("col.txt", colliderData);
		// Emptied here so mat.txt holds only the material records.
		colliderData = string.Empty;
		foreach (PhysicMaterial material in materials.Values) {
			colliderData += "\n------------------\n"
						+ "Name " + material.name
						+ "\nDynamic Friction " + material.dynamicFriction
						+ "\nStatic Friction " + material.staticFriction
						+ "\nBounciness " + material.bounciness
						+ "\nFriction Combine " + material.frictionCombine.ToString()
						+ "\nBounce Combine " + material.bounceCombine.ToString();
		}
		File.WriteAllText("mat.txt", colliderData);
	}
}
