/*
 * On Awake, points this object's SliderPropagator at the player avatar and the game camera, so
 * both singletons must already exist.
 */
using UnityEngine;
using P8Core;

public class SliderPlugAvatar : P8Component
{
	void Awake()
	{
		SliderPropagator sliderPropagator = GetComponent<SliderPropagator>();
		sliderPropagator.PropagateWay = SliderPropagator.EnumPropagateTo.GameObject;
		sliderPropagator.TargetsToPropagate.Add(AvatarManager.SINGLETON.Player0.gameObject);
		sliderPropagator.TargetsToPropagate.Add(GameCamera.SINGLETON.gameObject);
	}
}
