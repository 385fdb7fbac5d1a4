using UnityEngine;

/// <summary>
/// The item box on the board (GridPrefabsServer's ITEMBOX): the player stepping on it with an empty inventory gets an
/// item drawn by the map's ITEM_BOX percentages, found where the box lies (ITEM_FROM_GROUND).
/// </summary>
public class ItemBoxOnLevel : MonoBehaviour, ImOver
{
    public void mOver (GridController invoker)
    {
        Avatar avatar = invoker.GetComponent<Avatar>();
        if (avatar == null || !avatar.IsPlayer || !avatar.Player.InventoryEmpty)
            return;
        int chance = Random.Range(0, 100);
        foreach (PercentItem percentItem in ItemBoxManager.SINGLETON.PercentItemList) {
            chance -= percentItem.Percentage;
            if (chance < 0) {
                avatar.Player.CurrentItemAtInventory = ItemShopServer.SINGLETON.GetItem(percentItem.Item.itemID);
                avatar.Player.CurrentItemAtInventory.transform.position = transform.position;
                ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.ITEM_FROM_GROUND, true);
                return;
            }
        }
    }
}
