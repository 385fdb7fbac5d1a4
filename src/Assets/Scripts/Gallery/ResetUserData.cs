/*
 * Button that resets player data on release. It can take the whole currency balance from the shop
 * and reload the wallet, and it can clear both config boards and reinitialize levels.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class ResetUserData : MonoBehaviour, IButton 
{

	public bool ResetMoney = true;
	public bool ResetMap = true;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void mButtonDown(Press press)
	{
			
	}
	
	public void mButtonRelease()
	{
	}
	
	public void mButtonUp(P8Core.P8Input.Press press)
	{
		if (ResetMoney)
		{
			int currency = ItemShopServer.SINGLETON.Shop.GetCurrencyBalance();
			ItemShopServer.SINGLETON.Shop.TakeCurrency(currency);
			// Reloads the wallet so it matches the emptied shop balance.
			PlayersServer.SINGLETON.Player0.UpdateWalletFromDB();
		}
		
		if (ResetMap)
		{
			ConfigServer.SINGLETON.LightBoard.Clear();
			ConfigServer.SINGLETON.PersistentBoard.Clear();
			LevelServer.SINGLETON.Initialize();
		}
	}
}
