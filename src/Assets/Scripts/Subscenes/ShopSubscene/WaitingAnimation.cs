/*
 * Spins its transform about z while enabled and, for that time, marks each escape press as
 * managed.
 */
using P8Core.P8Input;
using P8Core.P8Time;
using UnityEngine;

public class WaitingAnimation : MonoBehaviour
{
	private bool		_rotating	= false;
	public	float		Factor	= 50f;
	
	private void	OnEnable()
	{
		InputServer.SINGLETON.OnEscapePressed += SINGLETON_OnEscapePressed;
		_rotating = true;
		StartCoroutine(CoRotating());
	}

	void SINGLETON_OnEscapePressed (ref bool managed)
	{
		managed = true;
	}

	private void	OnDisable()
	{
		InputServer.SINGLETON.OnEscapePressed -= SINGLETON_OnEscapePressed;
		_rotating = false;
	}
	
	private System.Collections.IEnumerator CoRotating()
	{
		// Disabling only the component does not stop a coroutine, so OnDisable clears _rotating to
		// end this loop. With Factor 50 and a 0.02 delta, z grows by 1 degree per frame.
		while (_rotating)
		{
			Vector3 euler = transform.localEulerAngles;
			euler.z += TimeServer.RealDeltaTime * Factor;
			transform.localEulerAngles = euler;
			yield return null;
		}
	}
}
