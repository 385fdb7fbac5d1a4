/*
 * Turns on and applies a DuplicateUpSprite once the grid has finished initializing, if this
 * object's parameters asked for it.
 */
using UnityEngine;
using P8Core;

public class CheckUpDuplicable : P8Component 
{
    bool upDuplication;
    public DuplicateUpSprite DuplicateUpSprite;

    void mGridInitialized( Grid grid)
    {
        GridSetter gridSetter = GetComponent<GridSetter>();
        // Also requires a GridSetter on this object; otherwise the sprite stays as it is.
        if (upDuplication && gridSetter)
        {
           DuplicateUpSprite.gameObject.SetActive(true);

           DuplicateUpSprite.Apply();
          

        }
    }

    public void mSetInitialParameters(string parameter)
    {
        bool available = false;
        // With the SHADOWS quality setting off, the parameters are ignored and upDuplication stays
        // false.
        QualityServer.SINGLETON.Settings.GetBool("SHADOWS", ref available);
        if (available)
        {
            BlackBoard blackBoard = GameEditor.ProcessParameters(parameter);
            if (blackBoard.ExistParameter("duplicable"))
            {
                upDuplication = blackBoard.GetParameter<bool>("duplicable");
            }
        }
    }

}
