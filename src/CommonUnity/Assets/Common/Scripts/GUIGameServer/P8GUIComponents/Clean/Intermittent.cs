using UnityEngine;

/// <summary>Blinks the renderers of its object (and children) while enabled: Period seconds shown, Period hidden.</summary>
public class Intermittent : MonoBehaviour
{
	public float Period = 0.25f;
	Renderer[] _renderers;
	float _accumTime;
	bool _visible;
	
	void OnEnable()
	{
		_renderers = GetComponentsInChildren<Renderer>();
		_accumTime = 0f;
		SetVisible(true);
	}
	
	void Update()
	{
		_accumTime += Time.deltaTime;
		if(_accumTime >= Period)
		{
			_accumTime -= Period;
			SetVisible(!_visible);
		}
	}
	
	void OnDisable()
	{
		SetVisible(true);
	}
	
	void SetVisible(bool visible)
	{
		_visible = visible;
		for(int i = 0; i < _renderers.Length; i++)
		{
			_renderers[i].enabled = visible;
		}
	}
}
