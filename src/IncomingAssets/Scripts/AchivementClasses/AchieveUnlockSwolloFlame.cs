/*
 * Unlocks once the ACHIEVE_SWOLLOFLAME flag on the light board reads true; each check re-reads it
 * into _unleashed, and updates from the server do nothing.
 */
using P8.Achievement;
using P8Core.K8;
using P8Core.P8Log;
using P8Core.P8State;

/// <summary>
/// Achieves the swollo flame.
/// </summary>
public class AchieveUnlockSwolloFlame : Achivement {

	public  AchieveUnlockSwolloFlame(string id) {
		Init(id);
	}

	bool _unleashed;

	protected override bool _CheckUnlocked() {
		ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.ACHIEVE_SWOLLOFLAME, ref _unleashed);

		return _unleashed;
	}

	public override void UpdateFromServer() {
	}
}
