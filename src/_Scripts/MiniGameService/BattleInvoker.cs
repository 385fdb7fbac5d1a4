/*
 * Exposes the most recently awakened instance through SINGLETON as the access point for battle
 * requests taking BattleParameters.
 */
using P8Core;
using UnityEngine;
using P8Core.P8Time;
using httl.json;
using P8Network;
using P8Common;
using P8Core.P8Player;
using P8Core.P8Display;
using P8Core.P8Input;
using P8;
using P8Core.P8GUI;

public class BattleInvoker : P8Component
{
	static BattleInvoker _instance;
	public static BattleInvoker SINGLETON { get { return _instance; } }
	
	void Awake()
	{
		_instance = this;
	}
	
	protected override void Start ()
	{
		base.Start();
	}	
	
	protected override void OnDestroy ()
	{
		// Clearing here keeps SINGLETON from pointing at a destroyed component.
		_instance = null;
		base.OnDestroy();
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()	
	{
	}		
	
	public void StartBattle( BattleParameters battleParameters )
	{	
	}
	
	private void SolveBattle()
	{
	}
}
