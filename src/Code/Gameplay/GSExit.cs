/*
 * Exit game state: on activation it saves the first player's wallet if that avatar exists, stops
 * all particles and releases all shop items.
 */
using UnityEngine;

public class GSExit : GameState
{
    #region implemented abstract members of GameState
    protected override void OnActive()
    {
        if (AvatarManager.SINGLETON.Player0 != null)
        {
            AvatarManager.SINGLETON.Player0.Player.SaveWalletInDB();
        }
        ParticlesServer.SINGLETON.StopAllParticles();
        ItemShopServer.SINGLETON.ReleaseAllItems();
    }

    public override void OnUpdate()
    {
    }

    protected override void OnDeactive()
    {
    }
    #endregion
}
