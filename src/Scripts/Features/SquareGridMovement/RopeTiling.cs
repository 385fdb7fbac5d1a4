/*
 * Each frame sets the line material's horizontal texture scale to scale_X_Factor times the
 * pet-to-owner world distance. Rope assigns the Rope field from its own Start.
 */
using UnityEngine;

public class RopeTiling : MonoBehaviour 
{
    public Rope Rope;
	
	private Vector2 texScale;
	public  LineRenderer line;
	private Material _lineMaterial;
	public float scale_X_Factor = 1.0f;

	void Start () 
	{
		texScale = Vector2.one;
		
		if( line == null )
		{
			line = GetComponent<LineRenderer>();
		}
		
		if( line != null )
		{
			// Renderer.material returns this renderer's own instance, so scale changes affect only
			// this line.
			_lineMaterial = line.material;
		}
	}
	
	void Update () 
	{
		if( Rope != null && Rope.Pet != null && Rope.Pet.AvatarOwner != null && line != null )
		{
			texScale.x = scale_X_Factor * Vector3.Distance(Rope.Pet.TransformCached.position, Rope.Pet.AvatarOwner.TransformCached.position);
			_lineMaterial.mainTextureScale = texScale;
		}
	}
}
