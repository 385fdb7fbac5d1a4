/*
 * Each time it is enabled, gives the logo the Chinese material when the language is Chinese and
 * the western one otherwise, then enables every listed behaviour.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class LogoChanging : MonoBehaviour {

	public GameObject Logo;
	public Material WesternLogo;
	public Material ChineseLogo;

	public MonoBehaviour[] ToEnableArray;
	
	void OnEnable()
	{
		if (LocalizationServer.SINGLETON.Language == SystemLanguage.Chinese) 
		{
			Logo.GetComponent<Renderer>().material = ChineseLogo;
		}
		else
		{
			Logo.GetComponent<Renderer>().material = WesternLogo;
		}

		foreach (MonoBehaviour mono in ToEnableArray)
		{
			mono.enabled = true;
		}
	}
}
