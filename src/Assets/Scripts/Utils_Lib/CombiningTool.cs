/*
 * Merges tagged meshes that share a material into one combined mesh per material and hides the
 * source renderers. Start runs this once for Tag and then disables the component; CombineByTag
 * groups the objects and makes a holder for each group, and Combine builds the merged mesh on that
 * holder.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombiningTool : MonoBehaviour 
{
	public string Tag;

	void Start () 
	{
		if (!string.IsNullOrEmpty(Tag))
			CombineByTag(transform,Tag);
		enabled = false;
	}

	public static void CombineByTag(Transform transform, string tag)
	{
		var materialMap = new Dictionary<Material, List<Transform>>();

		// Each found object needs a Renderer, or reading sharedMaterial throws.
		var filters = GameObject.FindGameObjectsWithTag(tag);		
		foreach (var f in filters)
		{
			var material = f.GetComponent<Renderer>().sharedMaterial;
			if(!materialMap.ContainsKey(material))
			{
			  materialMap.Add(material, new List<Transform>());
			}
			materialMap[material].Add(f.transform);
		}			

		foreach (var tuple in materialMap)
		{
		  if(tuple.Value.Count>1)
		  {			
			// Vertices are baked in world space, so the holder starts at the origin, and assigning
			// parent keeps its world pose.
			GameObject child= new GameObject("Combined-"+tuple.Key);
			Combine(child.transform, tuple.Key, tuple.Value,false);
      child.transform.parent = transform;
		   }			
		}
	}
	
	public static void Combine(Transform parent, Material material,List<Transform> transforms, bool lookupChildren)
	{			
		if (transforms.Count<=1)
			return;
		
		GameObject target = parent.gameObject;
		Transform transform = target.transform;
		
		// With lookupChildren set, meshes come from every MeshFilter under parent, including
		// parent itself.
		var filters = !lookupChildren?null:transform.GetComponentsInChildren<MeshFilter>();
		if (filters==null)
		{
		  filters = new MeshFilter[transforms.Count];
		  for (int i = 0; i<transforms.Count;i++)
				filters[i]= transforms[i].GetComponent<MeshFilter>();
		}
			
		var combine = new CombineInstance[filters.Length];
		
		for (int i = 0; i < filters.Length; i++) 
		{
		  // Skipped slots keep a null mesh, and the FindAll below drops them.
		  if(filters[i]!=null && filters[i].gameObject!=null && filters[i].gameObject.activeSelf) 
		  {
			combine[i].mesh = filters[i].sharedMesh;
			combine[i].transform = filters[i].transform.localToWorldMatrix;

			filters[i].gameObject.GetComponent<Renderer>().enabled= false;
		  }
		}
		
		var filter = transform.GetComponent<MeshFilter>();
		if (filter == null)
		{
		  filter = transform.gameObject.AddComponent<MeshFilter>();
		}
			
		var renderer = transform.GetComponent<MeshRenderer>();
		// Only a newly added renderer receives the material; an existing one keeps its own.
		if (renderer == null )
		{
		  renderer = transform.gameObject.AddComponent<MeshRenderer>();
		  renderer.sharedMaterial = material;
		}				
			
		
		filter.mesh = new Mesh();
		
		filter.sharedMesh.CombineMeshes(System.Array.FindAll(combine, c => c.mesh != null),true,true);

		target.gameObject.SetActive(true);
	}
}
