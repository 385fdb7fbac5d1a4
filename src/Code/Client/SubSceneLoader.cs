/*
 * Asks the core to add the sub-scene named in SUBSCENE_TO_LOAD when this component starts.
 */
using UnityEngine;
using P8Core;

public class SubSceneLoader : P8Component
{
    public string SUBSCENE_TO_LOAD;

    protected override void Start()
    {
        base.Start();
        Core.SINGLETON.AddSubScene(SUBSCENE_TO_LOAD);
    }
}
