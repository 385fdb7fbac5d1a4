/*
 * Each frame keeps the object's x and z but sets y to Grid.SINGLETON.Floor_Y_WS plus 0.1, holding
 * it just above the floor.
 */
using UnityEngine;
using P8Core;

public class FixShadowToFloor : MonoBehaviour 
{
	private Transform _transform;
	Transform Transform
	{
		get
		{
			if( _transform == null ) 
			{
				_transform = this.transform;
			}
			return _transform;
		}
	}
	
	private Vector3 _pos = new Vector3();
	void Update () 
	{
		_pos.x = Transform.position.x;
		_pos.y = Grid.SINGLETON.Floor_Y_WS + 0.1f;
		_pos.z = Transform.position.z;
		Transform.position = _pos;
	}
}
