using UnityEngine;

/// <summary>Shows in its TextMesh the text of its KEY in the player's language.</summary>
public class LocalizedTextMesh : MonoBehaviour
{
	public string _key = string.Empty;
	
	public string KEY
	{
		set
		{
			_key = value;
			UpdateText();
		}
	}
	
	void OnEnable()
	{
		UpdateText();
	}
	
	void UpdateText()
	{
		if(!string.IsNullOrEmpty(_key))
		{
			GetComponent<TextMesh>().text = LocalizationServer.SINGLETON[_key];
		}
	}
}
