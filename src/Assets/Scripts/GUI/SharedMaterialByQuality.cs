/*
 * On Awake, puts LowQualityMaterial on this object's renderer when the quality settings'
 * LOW_MATERIALS flag is on, then marks itself done so Awake skips the swap after an earlier public
 * call.
 */
using UnityEngine;

public class SharedMaterialByQuality : MonoBehaviour
{
	public Material LowQualityMaterial;

	private bool _materialUpdated = false;

	// Use this for initialization
	void Awake ()
	{	
		if (!_materialUpdated)
		{
			mUpdateMaterial();
		}
	}
	
	public void mUpdateMaterial()
	{
		bool low = false;
		QualityServer.SINGLETON.Settings.GetBool("LOW_MATERIALS", ref low);
		if (low && GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().sharedMaterial =
				LowQualityMaterial;
			
			GetComponent<Renderer>().material =
				GetComponent<Renderer>().sharedMaterial;
		}
		_materialUpdated = true;
	}
}
