using P8.Achievement;
using P8Core.K8;
using P8Core.P8Log;
using P8Core.P8State;

/// <summary>
/// Receives the notification that the player ended de credits sequence 
/// </summary>
public class AchieveUnlockCredits : Achivement {

	public  AchieveUnlockCredits(string id) {
		Init(id);
	}

	bool _endCredits;

	/// <summary>
	/// Unlocked when the GLOBALS.ACHIEVE_WATCHED_CREDITS flag on the light board reads true.
	/// </summary>
	protected override bool _CheckUnlocked() {
		ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.ACHIEVE_WATCHED_CREDITS, ref _endCredits);

		return _endCredits;
	}

	public override void UpdateFromServer() {
	}
}
