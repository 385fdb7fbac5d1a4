/*
 * A HUD button that shows the first player's inventory item; pressing it uses the item when
 * storing is allowed. If it is enabled after a ground pickup, it disables the button and shuffles
 * random icons from ItemBoxManager.PercentItemList for RandomIconTime seconds, with gaps that grow
 * slightly each step. After that it shows the real icon. Showing the item re-enables the button,
 * plays a particle effect and unlocks the item for the shop.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Time;
using System.Collections.Generic;

public class ItemInventoryBox : P8Core.P8Component, P8Core.P8GUI.IButton
{
    public SpriteComponent Icon = null;
    public float RandomIconTime = 1.5f;
    P8Core.P8GUI.P8Button _button = null;
    float _currentTime = 0;
    IAlarmData _inventoryAlarm;

    P8Core.P8GUI.P8Button Button {
        get {
            if (_button == null)
                _button = GetComponent<P8Core.P8GUI.P8Button>();
            return _button;
        }
    }

    PlayerSoot Player {
        get {
            return AvatarManager.SINGLETON.Player0.Player;
        }
    }

    #region MONO_BEHAVIOUR_METHODS
    void OnEnable ()
    {
        _currentTime = 0;
        bool item = false;
        ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.ITEM_FROM_GROUND, ref item);
        if (item) {
            Button.enabled = false;
            // With the default 1.5 s, the first gap is 0.06 s; the ground flag is cleared so the
            // next enable shows the item at once.
            TimeToUpdate = RandomIconTime * 0.04f;
            ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ITEM_FROM_GROUND, false);
        } else {
            // int.MaxValue keeps the timer idle once the real icon is shown.
            TimeToUpdate = int.MaxValue;
            ShowItem();
        }
        ResetUpdatedTime();
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);
        _currentTime += timePassed;
        if (_currentTime >= RandomIconTime) {
            TimeToUpdate = int.MaxValue;
            ShowItem();
        } else {
            Icon.ChangeFrame(RandomIcon(), false);
            // Each gap grows by 0.2%, for example 0.06 s and then about 0.0601 s, so the shuffle
            // slows slightly.
            TimeToUpdate *= 1.002f;
        }
    }


    void ShowItem ()
    {
        // CurrentItemAtInventory must be set, because its IconFrame and itemID are read here.
        Icon.ChangeFrame(Player.CurrentItemAtInventory.IconFrame,false);
        Button.enabled = true;
        PlayItemCatchedParticles();
        ItemShopServer.SINGLETON.UnlockItemForShop(Player.CurrentItemAtInventory.itemID);
    }

    void PlayItemCatchedParticles ()
    {
        ParticlesServer.SINGLETON.PlayAndReleaseParticle("CHANGE_MEDAL_GUI", this.Icon.transform);
    }

    string RandomIcon ()
    {
        List<PercentItem> item = ItemBoxManager.SINGLETON.PercentItemList;
        // Random.Range with int arguments excludes the upper bound, so every index is valid; an
        // empty list would throw here.
        return item[Random.Range(0, item.Count)].Item.IconFrame;
    }

    #endregion

    #region P8WIDGET METHODS

    #region IBUTTON METHODS
    public void mButtonDown (P8Core.P8Input.Press press)
    {
    }

    public void mButtonUp (P8Core.P8Input.Press press)
    {
        // Presses are ignored while this component is disabled.
        if (this.enabled == false)
            return;

        if (AvatarManager.SINGLETON.Player0.Player.CanPlayerStoreItem)
            AvatarManager.SINGLETON.Player0.Player.PlayerUseItemAtInventory(AvatarManager.SINGLETON.Player0);
    }

    public void mButtonRelease ()
    {

    }
    #endregion

    #endregion
}
