/*
 * Shows ObjectToDelay after TimeOn seconds when the PLAY_SHOP_ANIMATION flag is set, or at once
 * otherwise. It hides the object whenever this component is disabled.
 */
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class DelayOn : MonoBehaviour
{
    public GameObject ObjectToDelay;
    public float TimeOn = 1;

    private void OnEnable() {
        bool shopAnimation = false;
        ConfigServer.SINGLETON.LightBoard.GetBool("PLAY_SHOP_ANIMATION", ref shopAnimation);
        if (shopAnimation)
        {
            ObjectToDelay.SetActive(false);
            // Invoke finds mOn by its name, so renaming the method stops the delayed show.
            Invoke("mOn", TimeOn);
        }
        else
        {
            mOn();
        }
	}

	private void OnDisable() {
        ObjectToDelay.SetActive(false);
	}
	
	private void mOn()
	{
        ObjectToDelay.SetActive(true);
	}
}
