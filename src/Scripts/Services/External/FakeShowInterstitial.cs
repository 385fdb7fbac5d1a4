/*
 * Simulates an interstitial ad. Enabling it turns off global input and input on the listed
 * cameras, then slides the Ad object to local position zero. Global input returns when that
 * animation calls OnFinishAnimation, but the cameras stay off until this component is disabled,
 * which restores both.
 */
using UnityEngine;
using P8Core.P8Input;
using P8Core.P8Log;

public class FakeShowInterstitial : MonoBehaviour, IInterstitialInterface {

    public GameObject Ad;
    public Camera[] DisableCameraInput;

    void OnEnable()
    {
        InputServer.SINGLETON.Activated = false;
        DisableInputOnCameras();
        if(LogServer.Enable)
            LogServer.SINGLETON.Log(this,"FAKE Play Interstitial");
        PlayAd();
    }

    void OnDisable()
    {
        EnableInputOnCameras();
        InputServer.SINGLETON.Activated = true;
    }

    #region IInterstitialInterface implementation

    public GameObject Owner {
        get {
            return gameObject;
        }
    }

    public bool IsEnableByPlatform {
        get {
            // Reports availability on every platform.
            return true;
        }
    }

    #endregion

    private void PlayAd()
    {
        // With no Ad assigned nothing animates, so global input stays off until OnDisable.
        if(Ad != null)
        {
            Ad.SetActive(true);
            StartCoroutine(UTILS.CoPosition(Ad.transform, Ad.transform.localPosition,Vector3.zero, 1, gameObject, "OnFinishAnimation"));
        }
    }

    private void OnFinishAnimation()
    {
        InputServer.SINGLETON.Activated = true;
    }
    private void DisableInputOnCameras()
    {
        // A null array means there are no cameras to toggle.
        if(DisableCameraInput == null)
            return;
        foreach(var item in DisableCameraInput){
            InputServer.SINGLETON.DisableCamera(item);
        }
    }

    private void EnableInputOnCameras()
    {
        if(DisableCameraInput == null)
            return;
        foreach(var item in DisableCameraInput){
            InputServer.SINGLETON.EnableCamera(item);
        }
    }
}
