/*
 * Animates an item box flying from where a picked-up item appears on screen to this HUD slot. Each
 * enable first hides the box and resets its scale. If the item came from the ground, the box is
 * placed at the item's screen position in GUI space, then moved and scaled from 1 to 1.5 over half
 * of TimeToTravel. After that the scale coroutine hides it again.
 */
using UnityEngine;

public class QuestBoxTravellingEffect : MonoBehaviour
{
    public GameObject ItemBoxOnLevelQuestAnimation;
    public float TimeToTravel = 1;

    PlayerSoot Player {
        get {
            return AvatarManager.SINGLETON.Player0.Player;
        }
    }

    void OnEnable ()
    {
        // Resets the scale and hides the box, so an interrupted earlier run leaves nothing behind.
        mOnEndQuest();
        bool item = false;
        ConfigServer.SINGLETON.LightBoard.GetBool(GLOBALS.ITEM_FROM_GROUND, ref item);
        if (item)
            PlayAnimationFromBoardToInventory();
    }


    void PlayAnimationFromBoardToInventory ()
    {
        // Maps the item's world position through the game camera's viewport into the GUI camera's
        // world space, so the box starts over the item on screen.
        Vector3 viewportPosition = GameCamera.SINGLETON.GetComponent<Camera>().WorldToViewportPoint(Player.CurrentItemAtInventory.transform.position);
        Vector3 worldPosition     = GUIGameServer.SINGLETON.GUICamera.ViewportToWorldPoint(viewportPosition);
        ItemBoxOnLevelQuestAnimation.transform.position = worldPosition;
        ItemBoxOnLevelQuestAnimation.SetActive(true);
        StartCoroutine(UTILS.CoPosition_WS(ItemBoxOnLevelQuestAnimation.transform, worldPosition, this.transform.position, TimeToTravel * 0.5f));
        // Runs alongside the move; mOnEndQuest is called by name when the scaling ends.
        StartCoroutine(UTILS.CoScale(ItemBoxOnLevelQuestAnimation.transform, Vector3.one, Vector3.one * 1.5f, TimeToTravel * 0.5f, gameObject, "mOnEndQuest"));
    
    }

    void mOnEndMoving ()
    {
        StartCoroutine(UTILS.CoScale(ItemBoxOnLevelQuestAnimation.transform, Vector3.one, Vector3.one * 1.5f, TimeToTravel * 0.5f, gameObject, "mOnEndQuest"));
    }

    void mOnEndQuest ()
    {
        ItemBoxOnLevelQuestAnimation.transform.localScale = Vector3.one;
        if (ItemBoxOnLevelQuestAnimation != null)
            ItemBoxOnLevelQuestAnimation.SetActive(false);
    }
}
