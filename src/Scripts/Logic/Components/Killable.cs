/*
 * On the kill message, plays an explosion particle offset by PSModVector and a sound, then
 * destroys the object.
 */
using UnityEngine;
using P8Core.P8Sound;

public class Killable : MonoBehaviour
{
	public Vector3 PSModVector = new Vector3(0, 3, 0);
	public void mKill(){
		// Unity's overloaded equality makes this true for a destroyed component.
		if(this == null) return;
		
		ParticlesServer.SINGLETON.PlayAndReleaseParticle("ENEMYEXPLOSION", transform.position + PSModVector, true, -1f);
		
		SoundServer.SINGLETON.PlaySound("ExplosionVacuum");
		
		GameObject.Destroy(gameObject);
	}
}
