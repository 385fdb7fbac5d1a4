/*
 * Abstract base for item effects: Item calls ActivateItem when the item starts, UpdateItem every
 * frame while it has an owner, and DeactivateItem when it ends.
 */
using UnityEngine;

public abstract class ItemPower : P8Core.P8Component
{
    #region MONO_BEHAVIOUR_METHODS
    #endregion

    #region PUBLIC_INTERNAL_METHODS
    public abstract void ActivateItem (Avatar avatar, Item owner);
    public abstract void DeactivateItem (Avatar AvatarOwner, Item owner);
    public virtual void UpdateItem (Item ItemOwner)
    {
    }
    #endregion
}
