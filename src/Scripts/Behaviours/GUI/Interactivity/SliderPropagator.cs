/*
 * Relays finger-slider input (press, release and movement) from this object to others. Start
 * collects every IFingerSlider found on the TargetsToPropagate objects. When that yields any, each
 * event is called directly on them and PropagateWay is ignored. When none are found, the event is
 * re-sent by method name through Unity messaging, routed by PropagateWay to the listed targets,
 * down the hierarchy, or to the parent. The boxed Press or MovementStruct travels as the message
 * argument.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class SliderPropagator : P8Component, IFingerSlider {
    public enum EnumPropagateTo
    {
        GameObject,
        Children,
        Parent
    }
	
    public EnumPropagateTo PropagateWay;
    public List<GameObject> TargetsToPropagate = new List<GameObject>();
    /// <summary>
    /// Filled once in Start; whether it is empty decides between direct calls and the message
    /// fallback for every later event.
    /// </summary>
    private List<IFingerSlider> _iFingers = new List<IFingerSlider>();

    protected override void Start ()
    {
        base.Start ();
        // Targets are scanned in list order, so direct calls reach implementers in that same
        // order.
        if(TargetsToPropagate != null)
        {
            for (int i = 0; i < TargetsToPropagate.Count; i++) {
                _iFingers.AddRange(P8Utils.GetInterfaces<IFingerSlider> (TargetsToPropagate[i]));
            }
        }
    }

    #region IFingerSlider implementation

    public void mButtonDown (Press press)
    {
        if(_iFingers.Count > 0)
        {
            for (int i = 0; i < _iFingers.Count; i++) {
                _iFingers[i].mButtonDown(press);
            }
        }
        else
        {
            // Fallback path: the receiver's method name must match this string exactly, since
            // SendMessage looks methods up by name.
            Propagate ("mButtonDown", press);
        }
    }

    public void mButtonRelease ()
    {
        if(_iFingers.Count > 0)
        {
            for (int i = 0; i < _iFingers.Count; i++) {
                _iFingers[i].mButtonRelease();
            }
        }
        else
        {
            Propagate ("mButtonRelease");
        }
    }

    public void mMovement (MovementStruct movement)
    {
        if(_iFingers.Count > 0)
        {
            for (int i = 0; i < _iFingers.Count; i++) {
                _iFingers[i].mMovement(movement);
            }
        }
        else
        {
            Propagate ("mMovement", movement);
        }
    }

    #endregion
    private void Propagate(string message)
    {
        switch (PropagateWay) {
            case EnumPropagateTo.GameObject:
                // With no listed targets the GameObject route sends nothing; DontRequireReceiver
                // keeps targets without a matching method from logging an error.
                if(TargetsToPropagate.Count > 0)
                {
                    for (int i = 0; i < TargetsToPropagate.Count; i++) {
                        TargetsToPropagate[i].SendMessage(message, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case EnumPropagateTo.Children:
                BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
                break;
            case EnumPropagateTo.Parent:
                transform.parent.SendMessage(message, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    /// <summary>
    /// Same routing as the overload above, but passes o as the single argument of the receiving
    /// method.
    /// </summary>
    private void Propagate(string message, object o)
    {
        switch (PropagateWay) {
            case EnumPropagateTo.GameObject:
                if(TargetsToPropagate.Count > 0)
                {
                    for (int i = 0; i < TargetsToPropagate.Count; i++) {
                        TargetsToPropagate[i].SendMessage(message, o, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case EnumPropagateTo.Children:
                BroadcastMessage(message, o, SendMessageOptions.DontRequireReceiver);
                break;
            case EnumPropagateTo.Parent:
                transform.parent.SendMessage(message, o, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }
}
