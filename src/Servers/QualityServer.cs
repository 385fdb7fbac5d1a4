using UnityEngine;

/// <summary>
/// The graphic quality of the device: Settings holds the effects it can afford (GOD_RAYS, SHADOWS, DEPTH) and whether
/// to use the LOW_MATERIALS, as set on the component.
/// </summary>
public class QualityServer : P8Core.P8Component
{
	static QualityServer _instance = null;

	public static QualityServer SINGLETON {
		get { return _instance; }
	}

	public bool GOD_RAYS = true;
	public bool SHADOWS = true;
	public bool DEPTH = true;
	public bool LOW_MATERIALS = false;

	ConfigBoard _settings = new ConfigBoard(null);

	public ConfigBoard Settings {
		get { return _settings; }
	}

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);

		_settings.SetBool("GOD_RAYS", GOD_RAYS);
		_settings.SetBool("SHADOWS", SHADOWS);
		_settings.SetBool("DEPTH", DEPTH);
		_settings.SetBool("LOW_MATERIALS", LOW_MATERIALS);
	}
}
