/*
 * Fills MissionText with the next state of the scene's GS_Target, with newlines turned into
 * spaces.
 */
using UnityEngine;

public class SetMissionText : MonoBehaviour
{
	public TextMesh MissionText;
	
	void Start () {
		GS_Target target = FindObjectOfType( typeof(GS_Target) ) as GS_Target;
		GameState nextState = target.NextState;

		MissionText.text = nextState.ToString().Replace("\n"," ");
	}
}
