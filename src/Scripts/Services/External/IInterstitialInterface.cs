using UnityEngine;

/// <summary>An interstitial ad: the object that shows it, and whether this platform shows it.</summary>
public interface IInterstitialInterface
{
	GameObject Owner { get; }
	bool IsEnableByPlatform { get; }
}
