/*
 * Button handler that plays every listed particle system on button down; release and up do
 * nothing, and a null array is skipped.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BPlayParticlesOnPress : MonoBehaviour , IButton {

	public ParticleSystem[] particlesToPlay;

	#region IButton Members
	
	public void mButtonDown(Press press)
	{
		if (particlesToPlay != null)
		{
			foreach (ParticleSystem ps in particlesToPlay)
			{
				ps.Play();
				
			}
		}

	}
	
	public void mButtonRelease()
	{
	}

	public void mButtonUp(Press press)
	{
	}
	#endregion
}
