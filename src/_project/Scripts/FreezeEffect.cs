using UnityEngine;

/// <summary>The frost shown on a frozen avatar; mUnfreeze stops its particles.</summary>
public class FreezeEffect : MonoBehaviour
{
	public void mUnfreeze()
	{
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < systems.Length; i++)
		{
			systems[i].Stop();
		}
	}
}
