/*
 * Level button on the map: Awake names its GameObject after MapToLoad, and a release while enabled
 * opens the SLevelPreview sub-scene and records MapToLoad under CHOSEN_MAP.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core;

public class LoadPreviewMap : MonoBehaviour, IButton
{
    public string MapToLoad = string.Empty;

	void Awake()
    {
        this.name = MapToLoad;
    }

    public void mButtonDown(Press press)
    {

    }

    public void mButtonUp(Press press)
    {
        if (!enabled)
            return;

        Core.SINGLETON.AddSubScene("SLevelPreview");
        ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP] = MapToLoad;

    }

    public void mButtonRelease()
    {
        
    }
}
