/*
 * An unchanging pair of an item prefab and the percentage that ItemBoxManager reads for it from
 * the config board.
 */
using UnityEngine;

public class PercentItem
{
    int _percentage;
    Item _item;
    public PercentItem (Item item, int percentage){
        _item = item;
        _percentage = percentage;
    }

    public int Percentage {
        get {
            return _percentage;
        }
    }
    public Item Item {
        get {
            return _item;
        }
    }
}
