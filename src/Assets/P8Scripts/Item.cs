/*
 * A pooled power-up item whose behaviour lives in an ItemPower component, taken from the same
 * object when none is assigned. ActivateItem binds the item to an avatar, starts a timer of
 * ItemDuration seconds and enables per-frame checks that forward to ItemPower.UpdateItem. The item
 * ends when the timer fires or when the owner reads as null. Both paths call OnItemDuration, which
 * deactivates the power, removes the item from a player owner and resets state before the object
 * is released to the factory.
 */
using UnityEngine;
using System;
using P8Core;

public class Item : P8Core.P8Component
{
    public Material Icon = null; //DEPRECATED
    public string IconFrame = string.Empty;
    public ExpressionOnBalloon.ExpressionEnum Expression = ExpressionOnBalloon.ExpressionEnum.NONE;

    public int Price = 0;

    public ItemPower ItemPower = null;

    /// <summary>
    /// This is the ID for the inventory. (Main Item Type). This is the ONLY thing that has to be the same, for child powerUPS, inventory etc.
    /// </summary>	
    public string itemID = string.Empty;
    public float ItemDuration = 1f;

    public string Description = null;

    public string Name = null;
    bool _checkAvatar = false;
    Avatar _avatarOwner = null;

    public Avatar AvatarOwner {
        get {
            return _avatarOwner;
        }
        private set {
            _avatarOwner = value;
        }
    }

    void Awake ()
    {
        if (this.ItemPower == null)
            this.ItemPower = GetComponent<ItemPower>();
        Reini();
    }

    #region PUBLIC_INTERNAL_METHODS
    void Reini ()
    {
        // float.MaxValue keeps the timed update idle until ActivateItem sets a real duration.
        TimeToUpdate = float.MaxValue;
        _checkAvatar = false;
        AvatarOwner = null;
    }

    public void ActivateItem (Avatar avatar)
    {
        if (AvatarOwner != null)
            Debug.LogError("The Item is already in use");
        AvatarOwner = avatar;
        // Restarts the timer so the full ItemDuration counts from activation.
        ResetUpdatedTime();
        TimeToUpdate = this.ItemDuration;
        this.ItemPower.ActivateItem(AvatarOwner, this);
        _checkAvatar = true;
    }

    #endregion

    #region MONO_BEHAVIOUR_METHODS

    protected override void Update ()
    {
        base.Update();
        if (_checkAvatar) {
            // When the owner reads as null, the item ends early instead of waiting for the timer.
            if (AvatarOwner == null) {
                OnItemDuration();
                P8Utils.FactoryRelease(this.gameObject);
            } else
                this.ItemPower.UpdateItem(this);
        }
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);
        // Runs once ItemDuration has passed since ActivateItem.
        Finish();

        P8Utils.FactoryRelease(this.gameObject);
    }

    public void Finish ()
    {
        OnItemDuration();
    }


    #endregion


    protected virtual void OnItemDuration ()
    {
        // AvatarOwner is null when this is reached through the Update path, and
        // ItemPower.DeactivateItem receives it as is.
        this.ItemPower.DeactivateItem(AvatarOwner, this);
        if (AvatarOwner != null && AvatarOwner.IsPlayer) {
            AvatarOwner.Player.RemovePlayerItem(this);
        }
        Debug.Log("DEACTIVATING ITEM " + this.ItemPower.name);
        // Reini clears the owner and the check flag, so the pooled object starts fresh when it is
        // next used.
        Reini();
    }
}
