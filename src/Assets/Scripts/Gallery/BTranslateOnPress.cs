/*
 * On button down, moves the object from its current local position by TranslateVector over three
 * seconds; each press starts a new move from wherever the object is at that moment.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BTranslateOnPress : MonoBehaviour , IButton {
	
	public Vector3 TranslateVector = new Vector3 (0,0,0);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#region IButton Members
	
	public void mButtonDown(Press press)
	{
		StartCoroutine(UTILS.CoPosition(transform, transform.localPosition, transform.localPosition + TranslateVector, 3.0f));
	}
	
	public void mButtonRelease()
	{
	}

	public void mButtonUp(Press press)
	{
	}
	
	#endregion
}
