/*
 * Keeps a baked shadow under this object. mBake first creates it from Prefab_BakedShadows as a
 * child, with ShadowLocalPos, ShadowScale and the baked-shadow layer and tag. Every call then sets
 * its height to the grid floor plus GLOBALS.BAKED_SHADOW_Y_INCREMENT.
 */
using UnityEngine;
using P8Core.P8Common;
using P8Core.P8Time;

public class BakeShadows : MonoBehaviour {
	public GameObject Prefab_BakedShadows;
	public GameObject Shadow;
	public Vector3 ShadowScale = new Vector3(1, 1, 1);
	public Vector3 ShadowLocalPos = new Vector3(0f, -0.5f, 0.5f);

	void Awake() { 
		
	}
	
	public void mBake(){
		
		if(Shadow == null){
			Shadow = Instantiate(Prefab_BakedShadows);
			Transform t = Shadow.transform;
			t.parent = this.transform;
			t.localPosition = ShadowLocalPos;
			t.localScale = ShadowScale;
			this.Shadow.layer = LayerMask.NameToLayer(GLOBALS.TAG_BAKED_SHADOW);
			this.Shadow.tag = GLOBALS.TAG_BAKED_SHADOW;
		}

		float floorTop = Grid.SINGLETON.Floor_Y_WS;
		// Only world Y changes, so X and Z keep the offset that ShadowLocalPos gave.
		this.Shadow.transform.position = new Vector3(this.Shadow.transform.position.x, floorTop + GLOBALS.BAKED_SHADOW_Y_INCREMENT, this.Shadow.transform.position.z);
		
	}
	/// <summary>
	/// Swapping Y between corners 0 and 3 and between corners 2 and 1 flips the quad vertically:
	/// the ResetUvs order (0,0),(1,1),(1,0),(0,1) becomes (0,1),(1,0),(1,1),(0,0).
	/// </summary>
	void InvertY_UVs(ref Vector2[] uvs)
	{
		SwapY(ref uvs, 0, 3);
		SwapY(ref uvs, 2, 1);
	}
	void SwapY(ref Vector2[] v, int i, int j)
	{
		float v_i_Y = v[i].y;
		v[i].y = v[j].y;
		v[j].y = v_i_Y;
	}
	void ResetUvs()
	{
		Vector2[] uvs = new Vector2[4];
		uvs[0] = new Vector2(0f,0f);
		uvs[1] = new Vector2(1f,1f);
		uvs[2] = new Vector2(1f,0f);
		uvs[3] = new Vector2(0f,1f);
	}
}
