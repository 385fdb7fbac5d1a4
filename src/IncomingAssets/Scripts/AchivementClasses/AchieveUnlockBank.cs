using P8.Achievement;
using P8Core.K8;
using P8Core.P8Log;
using P8Core.P8State;

/// <summary>
/// Receives the notification that the player bought credits
/// </summary>
public class AchieveUnlockBank : Achivement {

	public  AchieveUnlockBank(string id) {
		Init(id);
	}

	bool _buyCredits = false;

	/// <summary>
	/// Unlocked when the GLOBALS.ACHIEVE_IAP flag on the light board reads true.
	/// </summary>
	protected override bool _CheckUnlocked() {
		ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.ACHIEVE_IAP, ref _buyCredits);

		return _buyCredits;
	}

	public override void UpdateFromServer() {
	}
}
