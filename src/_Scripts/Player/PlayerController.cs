/*
 * Drives a CharacterController. While grounded, the up and down arrows start a run along the
 * facing, and left and right turn one degree per frame. Each frame the speed decays by Friction,
 * gravity is added, and Move runs with the TimeServer delta.
 */
using P8Core;
using UnityEngine;
using P8Core.P8Input;
using P8Core.P8Time;
using P8Core.P8GUI;

public class PlayerController : P8Component 
{	
	public float Speed_MS = .5f;
	public float Gravity = .5f;
	public float Friction = .5f;
	public float MinSpeed_MS = .0f;
	public CollisionFlags CollisionFlags;
	public Vector3 Direction = new Vector2();
	
	private Vector3 _dir = new Vector3();
	private CharacterController _controller;	
	private float _speed;

	public Vector3 D_Right, D_Move;
	public bool OnlyChangesFromFloor = true;

	protected override void Start ()
	{
		base.Start();
		
		_controller = GetComponent<CharacterController>();
	}

	protected override void Update ()
	{		
		base.Update();
	
		if( CollidedBelow() )
		{
			if ( Input.GetKey(KeyCode.UpArrow)) Run( transform.forward, 1);
			if ( Input.GetKey(KeyCode.DownArrow)) Run( -transform.forward, 1);
			if ( Input.GetKey(KeyCode.LeftArrow)) 
			{
				var eulers = _controller.transform.localEulerAngles;
				eulers.y -= 1;
				_controller.transform.rotation = Quaternion.Euler(eulers);
			}
			if ( Input.GetKey(KeyCode.RightArrow)) 
			{
				var eulers = _controller.transform.localEulerAngles;
				eulers.y += 1;
				_controller.transform.rotation = Quaternion.Euler(eulers);
			}
		}
		
		var move = new Vector3();
		UpdateRun();
		// Gravity is a constant downward speed and is not accumulated across frames.
		move += -Vector3.up * Gravity;			
		move += _dir;
		// Move also refreshes isGrounded, which CollidedBelow reads on the next frame.
		CollisionFlags = _controller.Move(move * TimeServer.DeltaTime);
		
		D_Move = move;
		D_Right = _controller.transform.right;
	}
	
	void UpdateRun()
	{
		// Speed falls linearly by Friction per second. With Speed_MS 0.5, MinSpeed_MS 0 and
		// Friction 0.5, a full run lasts one second, after which Direction resets.
		_speed = _speed <= .0f ? .0f : _speed - TimeServer.DeltaTime * Friction;
		if( _speed <= .0f )
		{
			Direction = Vector3.zero;
		}
		_dir = Direction * _speed;
	}
		
	public void Run( Vector3 direction, float percent )
	{
		if( !OnlyChangesFromFloor || ( OnlyChangesFromFloor && CollidedBelow()) )
		{
			Direction = direction;
			// Speed_MS 0.5, MinSpeed_MS 0.1 and percent 1 give a speed of 0.4.
			_speed = ( Speed_MS - MinSpeed_MS) * percent;
		}
	}
	
	public void AddRun( Vector3 direction, float percent )
	{
		if( !OnlyChangesFromFloor || ( OnlyChangesFromFloor && CollidedBelow()) )
		{
			// Adds to Direction without touching _speed, so it only has an effect while a run is
			// still decaying.
			Direction += direction * ( Speed_MS - MinSpeed_MS) * percent;
		}
	}
	
	public bool CollidedBelow()
	{
		return _controller.isGrounded;		
	}
}
