/*
 * Enlarges the object to 1.5 times its starting scale while pressed and restores that scale on
 * release; movement events are ignored.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class SScaleOnPress : P8Component, IFingerSlider {

    private Vector3 _scale;

    protected override void Start()
    {
        base.Start();
        // Captured once, so a scale that other code sets later is overwritten on the next press or
        // release.
        _scale = transform.localScale;
    }

    #region IFingerSlider implementation
    public void mMovement(MovementStruct movement)
    {
    }

    public void mButtonDown(Press press)
    {
        transform.localScale = _scale * 1.5f;
    }

    public void mButtonRelease()
    {
        transform.localScale = _scale;
    }
    #endregion
}
