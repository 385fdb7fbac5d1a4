/*
 * On Awake, hides its object and shows it again only when the current language is English, Spanish
 * or Chinese and that language's flag is set; any other language leaves it hidden.
 */
using UnityEngine;

public class ShowOnLocalization : MonoBehaviour {

	public bool English = true;
	public bool Spanish = true;
	public bool Chinese = true;
	private void Awake()
	{
		gameObject.SetActive(false);
		if (LocalizationServer.SINGLETON.Language == SystemLanguage.English)
		{
			gameObject.SetActive(English);
		}
		else if (LocalizationServer.SINGLETON.Language == SystemLanguage.Spanish)
		{
			gameObject.SetActive(Spanish);
		}
		else if (LocalizationServer.SINGLETON.Language == SystemLanguage.Chinese)
		{
			gameObject.SetActive(Chinese);
		}
	}
}
