/*
 * Merges the meshes of this object and its children into one mesh per material at startup. Start
 * groups each enabled renderer's shared mesh under each of its shared materials and hides those
 * renderers. It then hands each group to MeshCombineUtility.Combine. A single group lands on this
 * object itself, while several groups each get a new child object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	/// This option has a far longer preprocessing time at startup but leads to better runtime performance.
	public bool generateTriangleStrips = true;
	
	void  Start()
	{
		MeshFilter[]  filters = GetComponentsInChildren<MeshFilter>();
		Matrix4x4 myTransform = this.transform.worldToLocalMatrix;
		Hashtable  materialToMesh= new Hashtable();
		
		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter   = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance  instance  = new MeshCombineUtility.MeshInstance();
			instance.mesh      = filter.sharedMesh;
			
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
			{
				// Each mesh is placed relative to this object, so the combined result lines up
				// when drawn under this object's own transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// A renderer may list more materials than its mesh has submeshes, and the
					// extra materials reuse the last submesh; e.g. three materials on a
					// two-submesh mesh give indices 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					ArrayList  objects= (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// The source renderer is hidden so the original and the combined geometry are not
				// both drawn.
				curRenderer.enabled = false;
			}
		}
		
		foreach(DictionaryEntry de in materialToMesh)
		{
			ArrayList  elements= (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[]  instances= (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// With exactly one material, the result replaces this object's own mesh, and a
			// MeshFilter and MeshRenderer are added when absent.
			if (materialToMesh.Count == 1)
			{
				if (this.GetComponent(typeof(MeshFilter)) == null)
					this.gameObject.AddComponent(typeof(MeshFilter));
				
				if (!this.GetComponent("MeshRenderer"))
					this.gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter = (MeshFilter)this.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else
			{
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = this.transform;
				// An identity local transform keeps the matrices built relative to this object
				// valid for the child.
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
