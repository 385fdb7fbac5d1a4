/*
 * At Start, after the base setup, adds the subscene named by SUBSCENE_TO_LOAD.
 */
using UnityEngine;
using P8Core;

public class GoSceneIfIAP : P8Core.P8Component
{
	public string SUBSCENE_TO_LOAD;
	
	protected override void Start()
	{
		base.Start();
		Core.SINGLETON.AddSubScene(this.SUBSCENE_TO_LOAD);
	}
}
