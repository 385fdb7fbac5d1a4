/*
 * Hands data between the game scene and the battle scene. On Awake the manager hides the game
 * scene object and takes the BattleParameters stored in ConfigServer. On destroy it stores them
 * back and shows the game scene again. BattleParameters holds both fighters, the pet and, once
 * assigned, the winner and loser.
 */
using UnityEngine;
using P8Core;
using P8Unity;

public class BattleManager : P8Component {

	private static BattleManager	_instance;
	private GameObject				_sGame;
	private BattleParameters		_battle;

	//-- Methods
	public static BattleManager SINGLETON {
		get {
			return _instance;
		}
	}

	public BattleParameters Battle { get { return _battle; } }
	
	void Awake() {
		_instance	= this;
		_sGame		= ConfigServer.SINGLETON.GetParameter(GLOBALS.GAME_SCENE) as GameObject;
		_sGame.SetActive(false);

		_battle = ConfigServer.SINGLETON.GetParameter(GLOBALS.BATTLE_PARAMETERS) as BattleParameters;
	}

	protected override void OnDestroy ()
	{
		// Stored back before the game scene is shown again, so any Winner and Loser set during the
		// battle go back with it.
		ConfigServer.SINGLETON.AddParameter(GLOBALS.BATTLE_PARAMETERS,_battle);
		_sGame.SetActive(true);
		_instance = null;


		base.OnDestroy ();
	}
}

public class BattleParameters {
	
	public Avatar Attacker;
	public Avatar Defender;
	public Avatar Winner;
	public Avatar Loser;
	public Pet	  Pet;

	/// <summary>
	/// Winner and Loser are not set here and stay null until assigned.
	/// </summary>
	public BattleParameters(Avatar attacker,Avatar defender,Pet pet){
		Attacker	= attacker;
		Defender	= defender;
		this.Pet	= pet;
	}

	public bool IamWinner(Avatar a){
		return this.Winner == a;
	}

	public bool IamLoser(Avatar a){
		return this.Loser == a;
	}

	public bool IamAttacker(Avatar a){
		return this.Attacker == a;
	}

	public bool IamDefender(Avatar a){
		return this.Defender == a;
	}

}
