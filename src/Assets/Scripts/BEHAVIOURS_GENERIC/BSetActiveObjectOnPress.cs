/*
 * On button-up while enabled, sets m_GameObjectToSet active or inactive according to m_SetActive;
 * press and release do nothing.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BSetActiveObjectOnPress : P8Component, IButton
{

	public GameObject m_GameObjectToSet;
	public bool m_SetActive;

	#region IButton implementation
	public void mButtonDown (Press press)
	{
	}
	public void mButtonUp (Press press)
	{
		if(!enabled) return;
		m_GameObjectToSet.SetActive (m_SetActive);
	}
	public void mButtonRelease ()
	{
	}
	#endregion
}
