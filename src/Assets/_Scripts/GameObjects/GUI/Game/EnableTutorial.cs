/*
 * On Awake, shows this object and plays the tutorial sound only if the flag under KEY_TO_CHECK is
 * set. It then clears the flag, so later loads start hidden.
 */
using P8Core;
using P8Core.P8Sound;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class EnableTutorial : MonoBehaviour {
    public string KEY_TO_CHECK = "SWIPE_TUTORIAL";

    private void Awake() {
        bool enableTutorial = false;
        ConfigServer.SINGLETON.LightBoard.GetBool(KEY_TO_CHECK, ref enableTutorial);
        if (enableTutorial) {
            SoundServer.SINGLETON.PlaySound("Tutorial");
        }
        gameObject.SetActive(enableTutorial);
        ConfigServer.SINGLETON.LightBoard.SetBool(KEY_TO_CHECK, false);
    }
}
