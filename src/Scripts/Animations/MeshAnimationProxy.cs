/*
 * Drives an avatar built from several mesh objects, one per facing, of which one is active.
 * Direction picks the mesh, and the action methods pick clips. Freeze broadcasts a freeze message
 * to this object and its children. A time gate set by AvoidNewAnimations and counted in Update
 * makes Play refuse new clips; Knocked, Win and Lost reopen it first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using P8Core.Interface;
using P8Core.P8Sound;
using P8Core.P8Time;

public class MeshAnimationProxy : P8Core.P8Component, IAnimatedAvatar
{
	// class for Mesh
	[Serializable]
	public class TMeshObj
	{
		public GameObject MeshObj;
		public string Name;
		public GameObject[] Invert;
		public GameObject[] HiddenGameObjects;
		
		/// <summary>
		/// Filled lazily by the properties below and skipped by serialization, so each array is
		/// built once, on first use.
		/// </summary>
		[NonSerialized] private SpriteAnimation[] _sprites;
		[NonSerialized] private SpriteComponent[] _spritesToInvert;
		[NonSerialized] private SpriteAnimation[] _spritesAnimToInvert;
		
		public SpriteAnimation[] AllAnimations
		{
			get
			{
				if(_sprites == null)
				{
					_sprites = GetSpritesAnimations(MeshObj);
				}
				return _sprites;
			}
		}
		
		public SpriteComponent[] Invert_All_Sprites
		{
			get
			{
				if(_spritesToInvert == null)
				{
					_spritesToInvert = GetSpritesToInvert();
				}
				return _spritesToInvert;
			}
		}
		public SpriteAnimation[] Invert_All_Animations
		{
			get
			{
				if( _spritesAnimToInvert == null)
				{
					_spritesAnimToInvert = GetSpritesAnimToInvert();
				}
				return _spritesAnimToInvert;
			}
		}
		
		private SpriteAnimation[] GetSpritesAnimations( GameObject go)
		{
			return go.GetComponentsInChildren<SpriteAnimation>();
		}
		
		private SpriteAnimation[] GetSpritesAnimToInvert()
		{
			// Only Invert objects that carry the component are kept, so the array may be shorter
			// than Invert.
			List<SpriteAnimation> l_list = new List<SpriteAnimation>( Invert.Length);
			for(int i = 0; i < Invert.Length; ++i)
			{
				SpriteAnimation l_anim = Invert[i].GetComponent<SpriteAnimation>();
				if(l_anim != null)
				{
					l_list.Add( l_anim) ;
				}
			}
			return l_list.ToArray();
		}
		private SpriteComponent[] GetSpritesToInvert()
		{
			List<SpriteComponent> l_list = new List<SpriteComponent>( Invert.Length);
			for(int i = 0; i < Invert.Length; ++i)
			{
				SpriteComponent l_anim = Invert[i].GetComponent<SpriteComponent>();
				if(l_anim != null)
				{
					l_list.Add( l_anim) ;
				}
			}
			return l_list.ToArray();
		}
	};
	
	public TMeshObj[] _meshList;	// Lista de meshes
	public int _initActive;
	public GameObject[] _childSpriteAnimated;

	private float _timeToEnableAnimations ;
	private float _accumTime;
	
	
	protected int _meshActiveIndex;
	protected string _currenMeshName=string.Empty;
	protected string _currenAnimation=string.Empty;
	
	public int CurrentMeshIndex{	get{return _meshActiveIndex;}	}
	public string CurrentMeshName{	get{return _currenMeshName;}	}
	public string CurrentAnimationName	{	get{return _currenAnimation;}	}
	
	private MultiGridModel.GridPositions _currentDirection = MultiGridModel.GridPositions.S;
	
	protected SpriteAnimationByTime.TFreezeMsgData _data = new SpriteAnimationByTime.TFreezeMsgData();
	
	protected override void Start ()
	{
		base.Start();

		// _meshActiveIndex starts at 0, so the call for index 0 is skipped and each later index is
		// switched to once, which runs its activation, mirroring and hiding. With 3 meshes and
		// _initActive 0, the calls switch to 1, then 2, then back to 0.
		for(int i = 0; i < _meshList.Length; ++i )
		{
			ChangeActiveMesh(i);
		}
		
		ChangeActiveMesh(_initActive);
	}
    
    public void ChangeActiveMesh(int meshIndex)
    {
		// Out-of-range indices and the index already active are ignored.
		if( meshIndex < 0 || meshIndex >= _meshList.Length )
		{
			return;
		}
		
		if(_meshActiveIndex != meshIndex)
		{
			// InvertSprites acts on _meshActiveIndex. Calling it before the index changes
			// un-mirrors the old mesh, and calling it after mirrors the new one.
			InvertSprites(false);
			
			for(int i = 0; i < _meshList.Length; ++i)
			{
				_meshList[i].MeshObj.SetActive(false);
			}
			
			_meshActiveIndex = meshIndex;
			_meshList[_meshActiveIndex].MeshObj.SetActive(true);
			
			 TMeshObj l_meshObj = _meshList[meshIndex];
			
			this._currenMeshName = l_meshObj.Name;
			
			Transform meshObjTrans = l_meshObj.MeshObj.transform;
			for (int i = 0; i < meshObjTrans.childCount; ++i)
			{
				Transform obj = meshObjTrans.GetChild(i);
				obj.gameObject.SetActive(true);
			}
			
			InvertSprites(true);

			// Runs after the children are activated, so these objects stay hidden.
			for (int i = 0; i < l_meshObj.HiddenGameObjects.Length; ++i)
			{
				l_meshObj.HiddenGameObjects[i].SetActive(false);
			}
		}
    }
    
    public void ChangeActiveMesh(string mesh)
    {
		int l_mesh = -1;
		// Stops at the first mesh with a matching name; an unknown name leaves the active mesh as
		// it is.
		for(int i = 0; l_mesh == -1 && i < _meshList.Length; ++i )
		{
			l_mesh = (_meshList[i].Name == mesh) ? i : -1;
		}
		
		if( l_mesh != -1 )
		{
			ChangeActiveMesh(l_mesh);
		}
		
    }
	
	private void AvoidNewAnimations( float time )
	{
		_accumTime = 0.0f;
		_timeToEnableAnimations = time;
	}
	
	private void EnableNewAnimations()
	{
		// With both values at zero, the check 0 < 0 fails, so Play is open at once.
		_accumTime = _timeToEnableAnimations = 0.0f;
	}
	
	public bool Play( string anim, float speed)
	{
		// After AvoidNewAnimations(0.5), Play returns false until Update has added at least 0.5 of
		// DeltaTime.
		if( _accumTime < _timeToEnableAnimations )
		{
			return false;
		}
		
		return _Play( anim, speed);
	}
	
	private void InvertSprites(bool a_invert)
	{
		for( int i = 0; i < _meshList[_meshActiveIndex].Invert_All_Sprites.Length; ++i)
		{
			_meshList[_meshActiveIndex].Invert_All_Sprites[i].Mirrored(a_invert);
		}
		
		for( int i = 0; i < _meshList[_meshActiveIndex].Invert_All_Animations.Length; ++i)
		{
			_meshList[_meshActiveIndex].Invert_All_Animations[i].Mirrored(a_invert);
		}
	}
	
	private bool _Play( string anim, float speed)
	{
		// The name is recorded even when the clip is missing and false is returned.
		_currenAnimation = anim;
		
		Animation l_animation = _meshList[_meshActiveIndex].MeshObj.GetComponent<Animation>();
		if(l_animation[anim] != null)
		{
			l_animation[anim].speed = speed;
			
			// A clip that is already playing is not restarted; only its speed changes.
			if(l_animation.IsPlaying(_currenAnimation))
			{ 
				return true;
			}
			return l_animation.Play(anim);
		}
		else
		{
			
			return false;
		}
	}
	
	public void Stop()
	{
		Animation l_animation = _meshList[_meshActiveIndex].MeshObj.GetComponent<Animation>();
		l_animation.Stop();
	}
	
	protected override void Update ()
	{
		base.Update();
		
		if(_accumTime < _timeToEnableAnimations)
		{
			_accumTime += P8Core.P8Time.TimeServer.DeltaTime;
		}
	}
	
	public MultiGridModel.GridPositions Direction
	{
		get
		{
			return _currentDirection;
		}
		set
		{
			// Only a change of value switches the mesh, so setting the same direction again does
			// nothing.
			if(_currentDirection != value)
			{
				_currentDirection = value;
				this.UpdateDirection( _currentDirection );
			}
		}
	}
	
	private void UpdateDirection( MultiGridModel.GridPositions Direction)
	{	
		// W, E and N map to their named meshes; S and every other value fall back to frente.
		switch(Direction)
		{
			case	MultiGridModel.GridPositions.W:
				ChangeActiveMesh("lateral_i");
				break;
			
			case	MultiGridModel.GridPositions.E:
				ChangeActiveMesh("lateral_d");
				break;
			
			case	MultiGridModel.GridPositions.N:
				ChangeActiveMesh("espalda");
				break;
			
			default:
				ChangeActiveMesh("frente");
				break;
		}
	}
	
	public void Walk( MultiGridModel.GridPositions dir )
	{
		Play("walk", 3);		
	}
	
	public void Run( MultiGridModel.GridPositions dir )
	{
		Play( "run", 3 );
	}
	
	public void Hurry( MultiGridModel.GridPositions dir )
	{
		Play("hurried", 2);	
	}
	
	public void Knocked( float time )
	{
		// The gate is reopened first so the ko clip is not refused. It is closed last, for time,
		// so later clips wait until the eyes are restored.
		EnableNewAnimations();
		// Calls UpdateDirection directly, so the S mesh is shown without changing the Direction
		// value. Setting Direction back to its previous value afterwards does not switch the mesh.
		UpdateDirection( MultiGridModel.GridPositions.S );
		Play("ko_loop", 2);
		Freeze(true, "ko");
		Invoke("restoreEyes", time);
		AvoidNewAnimations(time);
	}
	
	private void restoreEyes()
	{
		Freeze( false, "parpadear" );
	}
	
	public void Idle()
	{
		Play("idle_"+(UnityEngine.Random.Range(0,1)+1),1);	
	}
	
	public void Freeze( bool freeze, string spriteAnim )
	{
		_data.AnimPlay = spriteAnim;
		_data.Freeze = freeze;
		// DontRequireReceiver lets the broadcast pass without error when nothing handles
		// FreezeAnimationMsg.
		BroadcastMessage("FreezeAnimationMsg", _data, SendMessageOptions.DontRequireReceiver );
		
	}
	
	public void Win()
	{
		EnableNewAnimations();
		
		Play("win",1);
	}
	
	public void StealPet()
	{
		SoundServer.SINGLETON.PlaySound("SootLostVacuum");
		// The sound plays even when the gate refuses the clip; the 0.5 block starts only if Play
		// succeeds.
		if( Play("theft", 1))
		{
			AvoidNewAnimations(0.5f);
		}
	}
	
	public void Lost()
	{
		EnableNewAnimations();
		Play("lost",1);
	}
}
