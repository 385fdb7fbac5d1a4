/*
 * Writes the next state of the scene's GS_Target into MissionText. It shows the Timer object when
 * the configured time limit is positive, otherwise the Gas object.
 */
using UnityEngine;

public class MissionShowing : P8Core.P8Component
{
	public TextMesh MissionText;
	public GameObject Timer;
	public GameObject Gas;
	
	protected override void Start()
	{
		base.Start();
		GS_Target target = FindObjectOfType( typeof(GS_Target) ) as GS_Target;
		GameState nextState = target.NextState;
		
		MissionText.text = nextState.ToString();
		
		int seconds = 0;
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.TIME_CONDITION,ref seconds);
		Timer.SetActive(seconds > 0);
		Gas.SetActive(seconds <= 0);
	}
}
