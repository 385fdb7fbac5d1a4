/*
 * Runs once at Start to choose which child buttons are shown, then disables itself. A child with
 * an IEnableByPlatform component is active exactly when that component reports enabled. Plain
 * children are hidden, and the last plain child is shown as a fallback only if no platform child
 * is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeCreditsButtonManager : MonoBehaviour {
	
	void Start () {
		EnableOnlyOneChild();
		this.enabled = false;
	}
	
	void EnableOnlyOneChild()
	{
		GameObject go = null;
		List<IEnableByPlatform> ie_list = new List<IEnableByPlatform>();
		
		for(int i = 0; i < transform.childCount; ++i)
		{
			IEnableByPlatform ibp = P8Utils.GetInterface<IEnableByPlatform>(transform.GetChild(i));
			if(ibp == null)
			{
				// Only the last plain child is remembered. With plain A, a disabled platform B and
				// plain C, only C ends up active.
				go = transform.GetChild(i).gameObject;
				go.SetActive(false);
			}
			else
			{
				// è un IEnableByPlatform
				ie_list.Add( ibp );
			}
		}
		
		bool enable = false;
		for(int i = 0; i < ie_list.Count; ++i)
		{
			if(ie_list[i].IsEnableByPlatform)
			{
				enable = true;
				ie_list[i].GameObject.SetActive(true);
			}
			else
			{
				ie_list[i].GameObject.SetActive(false);
			}
		}
		
		if(enable == false)
		{
			if(go != null)
			{
				go.SetActive(true);
			}
		}
		
	}
}
