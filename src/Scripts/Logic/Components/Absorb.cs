/*
 * Each time its car reaches a new grid position, this sends mAbsorb, with its transform and
 * itself, to the model entry at that cell. It listens only while enabled.
 */
using UnityEngine;
using P8Core;

public class Absorb : P8Component
{

	ICar _car;
	public ICar Car{ 
		get{
			if(_car == null){
				_car = P8Utils.GetInterface<ICar>(this);
			}
			
			return _car;
		}
	}

	void OnEnable(){
		Car.OnNewPositionReached += Car_OnNewPositionReached;
	}
	
	void OnDisable(){
		Car.OnNewPositionReached -= Car_OnNewPositionReached;
	}
	
	void Car_OnNewPositionReached (ICar owner)
	{
		Grid.Model[owner.GridController.CurrentGridPosition].SendMessage(transform, "mAbsorb", this);
	}
}
