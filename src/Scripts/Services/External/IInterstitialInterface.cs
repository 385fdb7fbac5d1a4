/// <summary>An interstitial ad (FakeShowInterstitial).</summary>
public interface IInterstitialInterface {
}
