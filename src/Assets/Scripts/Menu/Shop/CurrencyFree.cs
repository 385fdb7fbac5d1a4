/*
 * When enabled, shows the free item's credit amount with a leading plus, such as +50.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;


public class CurrencyFree : P8Core.P8Component
{

	public TextMesh Description;
	public GameObject Draw;
	public BFreeCreditsForVisit Button;
	public FreeItem freeItem;

	void OnEnable()
	{

		Description.text = "+"+freeItem.Credits;
	}

}
