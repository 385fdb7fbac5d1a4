/*
 * A shop button that cycles through the affordable items held by ItemBoxManager. Every
 * ChangeOnSeconds it shows a random item's icon and price and makes that item the manager's
 * current shop item. Pressing the button down freezes the rotation, and the button-up event buys
 * the item shown.
 */
using UnityEngine;
using System;
using P8Core.P8GUI;


public class ItemShopBox : P8Core.P8Component, P8Core.P8GUI.IButton
{
    //COMPONENTS
    public TextMesh Price = null;

    public SpriteComponent Icon = null;
    Item _prefabItemShop = null;

    bool _disableChangeItem = false;

    public float ChangeOnSeconds = 4;

    public ItemShopBox ()
    {
    }

    #region MONO_BEHAVIOUR_METHODS
    protected override void Start ()
    {
        base.Start();
        // Zero makes the first timed update pick a new item straight away.
        TimeToUpdate = 0;
        ApplyItem(GetRandomItem());
        ResetUpdatedTime();
    }

    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);
        ApplyItem(GetRandomItem());
        // After the first pick, the item changes every ChangeOnSeconds, 4 s by default.
        TimeToUpdate = ChangeOnSeconds;
    }

    void OnEnable ()
    {
        TimeToUpdate = 0;
        _disableChangeItem = false;
    }
    #endregion

    #region PRIVATE_METHODS
    Item GetRandomItem ()
    {
        // A null result makes ApplyItem keep the current item, so the display stays fixed while
        // the button is pressed.
        if (_disableChangeItem)
            return null;
        if (ItemBoxManager.SINGLETON.ItemsForShopping.Count > 0) {
            int i = UnityEngine.Random.Range(0, ItemBoxManager.SINGLETON.ItemsForShopping.Count);
            return ItemBoxManager.SINGLETON.ItemsForShopping[i];
        }
      
        return null;
    }

    void ApplyItem (Item item)
    {
        _prefabItemShop = item;

        // With no affordable item, the icon, the price and CurrentItemInShop all keep their
        // previous values.
        if (_prefabItemShop != null) {
            Icon.ChangeFrame(_prefabItemShop.IconFrame, false);
            Price.text = UTILS.FormatMoney(_prefabItemShop.Price);
            ItemBoxManager.SINGLETON.CurrentItemInShop = _prefabItemShop;
        }
    }
    #endregion

    #region P8WIDGET METHODS

    #region IBUTTON METHODS
    public void mButtonDown (P8Core.P8Input.Press press)
    {
        _disableChangeItem = true;
    }

    public void mButtonUp (P8Core.P8Input.Press press)
    {
        if (this.enabled == false)
            return;
        ItemBoxManager.SINGLETON.BuyItemInShop();
    }

    public void mButtonRelease ()
    {
        _disableChangeItem = false;
    }
    #endregion

    #endregion
}
