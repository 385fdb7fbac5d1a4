using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Called with the name of the animation that stopped and the object it plays on.
/// </summary>
public delegate void OnStop(string anim, GameObject entity);

public class SpriteAnimation : MonoBehaviour
{
	[System.Serializable]
	public class AnimationInfo
	{
		public string Name;				// This is how other scripts will reference this animation

		public string Prefix;			// This is the frame name label in the XML (often the same as the name)
		public int Numerator = 1000;

		public int NumFrames;			// The number of frames in this animation
		public float FramesPerSecond;	// How fast this animation should run

		public bool Loop;				// Will the animation loop or stop at the end
		public bool LoopAndBack;        // Will the animation bounce,from the start to the end and viceversa
		public bool Mirrored;			// Will the animation mirrored
		public int FirstFrame;          // Primer Frame de la animation en el spritesheet

		[System.NonSerialized]
		public string[] Frames;			// Don't edit this at all. The system will generate the frame names
		[System.NonSerialized]
		public float inverse_FramesPerSecond;		
		[System.NonSerialized]
		public int Increment = 1; //Default is 1

		public void Initialize(float speedFactor)
		{
			// Seconds per frame. For example, 12 fps at a speed factor of 1 gives about 0.083 s. A
			// rate or factor of zero gives infinity, so no frame after the first is ever shown.
			inverse_FramesPerSecond = (1.0f / (FramesPerSecond * speedFactor));
			Frames = new string[NumFrames];
			
			for(int i = 0; i < NumFrames; i++)
			{
				// Frame numbers start at FirstFrame. For example, FirstFrame 4 with 3 frames gives
				// numbers 4, 5 and 6.
				Frames[i] = BuildFrameName(i + FirstFrame);
			}
		}

		// This will convert a number of the module 1000
		string BuildFrameName(int i)
		{
			// A single-frame animation uses the bare prefix with no number.
			if (NumFrames == 1) 
				return (Prefix + ".png");

			// The leading digit of Numerator is dropped, so its zeros set the padding. With 1000,
			// frame 7 gives "1007", then "007", so the name is Prefix_007.png.
			string n = (i + Numerator).ToString().Remove(0, 1);
			return (Prefix + "_" + n + ".png");
		}
	}

	public AnimationInfo[] animations;

	public
		string _defaultAnimation;

	public
		bool _debug;

	private bool _awaken = false;
	protected AnimationInfo _currentAnimInfo;
	protected int _currentFrame;
	protected float _timeUntilNextFrame;
	private bool _playing = false;
	public
		SpriteComponent _sprite;
	protected Dictionary<string, AnimationInfo> _animationDictionary = new Dictionary<string, AnimationInfo>();
	protected OnStop _animStopped;

	public float SpeedAnimationFactor = 1.0f;

	void _Awake()
	{
		// Guarded because PlayAnim can run this before Awake does. Two animations sharing a Name
		// make Add throw.
		if (!_awaken)
		{
			if (_sprite == null)
			{
				_sprite = GetComponent<SpriteComponent>();
			}

			foreach (AnimationInfo a in animations)
			{
				a.Initialize(SpeedAnimationFactor);
				_animationDictionary.Add(a.Name, a);
			}
			_awaken = true;
		}
	}

	void Awake ()
	{
		_Awake();
	}

	void Start()
	{
		if(_debug)
		{
			// In debug mode, every stop falls back to the default animation.
			Register(ResetAnim);
		}
		PlayAnim(_defaultAnimation);
	}

	public 
	void ResetAnim(string anim, GameObject entity)
	{
		if(!string.IsNullOrEmpty(anim))
			PlayAnim(_defaultAnimation);
	}

	public 
		void Register(OnStop stop)
	{
		_animStopped += stop;
	}
	
	public 
		void UnRegister(OnStop stop)
	{
		_animStopped -= stop;
	}

	public string CurrentAnimation
	{
		get { 
			return _currentAnimInfo != null ? _currentAnimInfo.Name  : null;
		}
	}

	void FixedUpdate ()
	{
		if (_playing)
		{
			{
				_timeUntilNextFrame -= P8Core.P8Time.TimeServer.DeltaTime;			
				// Play and stop set the timer to zero, so the first frame shows on the next tick.
				// At most one frame advances per tick, and leftover time is dropped.
				if(_timeUntilNextFrame <= 0.0f)
				{

					_timeUntilNextFrame = _currentAnimInfo.inverse_FramesPerSecond;
					_sprite.UnsafeChangeFrame(_currentAnimInfo.Frames[_currentFrame], _currentAnimInfo.Mirrored);

					// The frame is shown first and then the index moves, so the checks below see
					// the next index.
					_currentFrame += _currentAnimInfo.Increment;

					if(_currentAnimInfo.Loop)
					{
						if(_currentAnimInfo.LoopAndBack)
						{
							if(_currentFrame >= _currentAnimInfo.NumFrames) //Se ha pasado
							{
								// The direction is stored on the AnimationInfo and kept across
								// stops and plays. With 4 frames the order is 0,1,2,3,2,1,0,1,2...
								// and the end frames are never repeated.
								_currentAnimInfo.Increment*=-1;
								_currentFrame = _currentAnimInfo.NumFrames-1;
								_currentFrame += _currentAnimInfo.Increment;
							}
							else if(_currentFrame < 0)
							{
								_currentAnimInfo.Increment*=-1;
								_currentFrame = 1;
							}
						}
						else
						{
							_currentAnimInfo.Increment = 1;
							_currentFrame = _currentFrame % _currentAnimInfo.NumFrames;
						}
					}
					else
					{
						if(_currentAnimInfo.LoopAndBack)
						{
							// Without Loop, the animation plays forward and back once, then stops
							// after frame 0 is shown.
							if(_currentFrame >= _currentAnimInfo.NumFrames) //Se ha pasado
							{
								_currentAnimInfo.Increment*=-1;
								_currentFrame = _currentAnimInfo.NumFrames-1;
								_currentFrame += _currentAnimInfo.Increment;
							}
							else if(_currentFrame < 0)
							{
								// The direction is set forward again before stopping, so the next
								// play starts at frame 0 going up.
								_currentAnimInfo.Increment*=-1;

								StopAnim();// cuando es no seguidilla de  loop and back, se acaba en el principio
							}
						}
						else
						{
							// Stops after the last frame is shown, and the sprite stays on it.
							if(_currentFrame >= _currentAnimInfo.NumFrames)
								StopAnim();
						}
					}
				}
			}
		}
	}

	public void PlayRandom()
	{
		// The upper bound is exclusive, and at least one animation is needed.
		int index = UnityEngine.Random.Range(0, animations.Length);
		PlayAnim(animations[index].Name);
	}

	public 
		void Mirrored(bool mirror)
	{
		for(int i=0;i<animations.Length;i++)
			animations[i].Mirrored = !animations[i].Mirrored;
	}

	public void mPlayAnim(string anim)
	{
		PlayAnim(anim);
	}

	public
	void PlayAnim(string anim)
	{
		if(string.IsNullOrEmpty(anim))
			return;

		// Asking for the animation already playing does nothing, so it does not restart.
		if(Playing && CurrentAnimation == anim)
			return;

		_Awake();
		// An unknown name is ignored and the current animation keeps playing.
		if (_animationDictionary.ContainsKey(anim))
		{
			// Stopping first sends the stop callbacks with the old animation's name.
			if (_playing)
				StopAnim();
			
			_playing = true;
			_currentAnimInfo = _animationDictionary[anim];
		}
	}

	public 
	void mStopAnim()
	{
		StopAnim();
	}

	public 
		void StopAnim()
	{
		_playing = false;
		_currentFrame = 0;
		_timeUntilNextFrame = 0.0f;
		// _currentAnimInfo is kept, so CurrentAnimation still names the stopped animation.
		if (_animStopped != null && _currentAnimInfo != null)
			_animStopped(_currentAnimInfo.Name, gameObject);
	}

	private 
		void OnButtonPressed(bool click)
	{
		if(_debug && click)
		{
			PlayRandom();
		}
	}	

	void OnDestroy()
	{
		if(_debug)
		{
			UnRegister(ResetAnim);
		}
	}

	protected bool Playing
	{
		get {return _playing;}
	}
}
