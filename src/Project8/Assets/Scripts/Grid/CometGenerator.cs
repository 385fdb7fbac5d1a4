/*
 * Spawns comets from a factory primed with two Prefab_Comet instances and passes each comet to
 * P8Utils.FactoryRelease with MinTime. It then waits a random MinTime–MaxTime span; _accumTime
 * starts at zero, so the first comet comes on the first Update.
 */
using UnityEngine;

using P8Core.P8Common;
using P8Core.P8Time;

public class CometGenerator : MonoBehaviour {

	public GameObject 	Prefab_Comet;
	private float		_accumTime;
	public float		MinTime = 1f;
	public float		MaxTime = 5f;
	
	GameObjectFactory _cometFactory 	= new GameObjectFactory();
	
	void Start () {
		_cometFactory.Initialize( this.transform, Prefab_Comet, 2 );
	}
	
	void Update () {
		_accumTime -= TimeServer.DeltaTime;
		if( _accumTime <=0 ){
			GenerateComet();
			ResetTime();
		}
	}
	
	void GenerateComet(){
		GameObject comet = _cometFactory.Get();
		P8Utils.FactoryRelease( comet, MinTime );
	}

	void ResetTime(){
		_accumTime = Random.Range( MinTime, MaxTime );
	}
}
