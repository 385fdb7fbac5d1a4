/*
 * Marks its GameObject as an IEnableByPlatform entry for the lookups that use it. Its getter
 * returns true, so it always reports enabled.
 */
using UnityEngine;

public class IsFreeItemsEnabled : MonoBehaviour, IEnableByPlatform
{
	public bool IsEnableByPlatform
	{
		get
		{
			return true;
		}
	}

	public GameObject GameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	void Start()
	{
		if(this.IsEnableByPlatform == false)
		{
			this.enabled = false;
		}
	}
}
