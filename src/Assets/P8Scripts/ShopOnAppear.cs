/*
 * Slides the shop box into its resting local position when it is enabled and ItemBoxManager has
 * flagged the opening for animation.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class ShopOnAppear : MonoBehaviour
{
    public float TimeToTravel = 1;

    public Vector3 StartPositionVector_LS = Vector3.one;
    Vector3 _endPosition_LS;

    void OnEnable ()
    {
        bool play_Animation = false;
        ConfigServer.SINGLETON.LightBoard.GetBool("PLAY_SHOP_ANIMATION", ref play_Animation);
        _endPosition_LS = this.transform.localPosition;
        if (play_Animation){
            // Clearing the flag makes the slide play once per opening instead of on every enable.
            ConfigServer.SINGLETON.LightBoard.SetBool("PLAY_SHOP_ANIMATION",false);
            this.transform.localPosition = _endPosition_LS + StartPositionVector_LS;
            StartCoroutine(UTILS.CoPosition(this.transform, this.transform.localPosition, _endPosition_LS, TimeToTravel));
        }    
    }

    void OnDisable ()
    {
        // Snaps back to the resting position so a disable mid-slide does not leave the offset,
        // which the next OnEnable would read as its end point.
        this.transform.localPosition = _endPosition_LS;
    }
}
