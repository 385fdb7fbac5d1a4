using UnityEngine;
using P8;

/// <summary>
/// Start and Update have empty bodies and do nothing.
/// </summary>
public class GR_Snow : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
