/*
 * Shows one of several named mesh objects, plays clips on the visible one's Animation, and
 * forwards sprite animations to child objects registered by name. Start shows the mesh named at
 * _meshList[_initActive] and registers each _childSpriteAnimated object. OnAnimStop then records,
 * for each registered object, the last animation reported as finished.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using P8Core.P8Time;

public class AnimProxy : P8Core.P8Component
{
	/// <summary>
	/// Pairs a registered sprite object with the name of its last finished animation, which stays
	/// empty until OnAnimStop reports one.
	/// </summary>
	protected class TAnimationFinish
	{
		public GameObject Entity;
		public string LastAnimationFinish;
		
		public TAnimationFinish(GameObject obj)
		{
			this.Entity = obj;
			this.LastAnimationFinish =string.Empty;
		}
	}
	
	// class for Mesh
	[Serializable]
	public class TMeshObj
	{
		public GameObject MeshObj;
		public string Name;
		public GameObject[] Invert;
		public GameObject[] HiddenGameObjects;
	};
	
	public TMeshObj[] _meshList;	// Lista de meshes
	public int _initActive;
	public GameObject[] _childSpriteAnimated;
	
	protected int _meshActive;
	protected string _currenAnim=string.Empty;
	
	protected Dictionary<string, TAnimationFinish> _animationSpriteAvailable = new Dictionary<string, TAnimationFinish>();
	
	protected override void Start ()
	{
		base.Start();
		_meshActive = _initActive;
		ChangeActiveMesh(_meshList[_meshActive].Name);
		
		
		for(int i = 0; i < _childSpriteAnimated.Length; ++i)
		{
			// Dictionary.Add throws on a duplicate key, so each _childSpriteAnimated object needs
			// a distinct name.
			_animationSpriteAvailable.Add(_childSpriteAnimated[i].name, new TAnimationFinish(_childSpriteAnimated[i]));
		}
	}

	public void OnAnimStop( string name , GameObject entity) 
	{
		if(_animationSpriteAvailable.ContainsKey(entity.name))
		{
			_animationSpriteAvailable[entity.name].LastAnimationFinish = name;
		}
	}
    
    public void ChangeActiveMesh(string mesh)
    {
		// _currenAnim holds the current mesh name, so asking for the visible mesh again does
		// nothing.
		if(_currenAnim != mesh)
		{
			bool find = false;
			for(int i = 0; i < _meshList.Length; ++i)
			{
				// The loop does not stop at a match, so if two entries share a name the last one
				// wins. With no match every mesh stays hidden and _currenAnim is unchanged.
				if(_meshList[i].Name == mesh)
				{
					find = true;
					_meshActive = i;
				}
				_meshList[i].MeshObj.SetActive(false);
			}
			
			if(find)
			{
				_meshList[_meshActive].MeshObj.SetActive(true);
				_currenAnim = mesh;
				for(int i = 0; i < _meshList[_meshActive].MeshObj.transform.childCount; ++i )
				{
					Transform obj = _meshList[_meshActive].MeshObj.transform.GetChild(i);
					obj.gameObject.SetActive(true);
					 // Children are activated and un-mirrored first, so the Invert and
					 // HiddenGameObjects steps below override them.
					 obj.gameObject.SendMessage("Mirrored", false);
					
				}
								
				// ojos
				foreach(GameObject go in _meshList[_meshActive].Invert)
				{
					go.SendMessage("Mirrored", true);
				}
				
				// HiddenGameObjects
				foreach(GameObject go in _meshList[_meshActive].HiddenGameObjects)
				{
					go.SetActive(false);
				}
			}
		}
    }
	
	public void Play( string anim, float speed)
	{
		// anim must name a clip on the active mesh's Animation; its speed is set before it plays.
		_meshList[_meshActive].MeshObj.GetComponent<Animation>()[anim].speed = speed;
		_meshList[_meshActive].MeshObj.GetComponent<Animation>().Play(anim);
	}
	
	public void PlaySprite(string entityName, string anim)
	{
		if(_animationSpriteAvailable.ContainsKey(entityName))
		{
			_animationSpriteAvailable[entityName].Entity.GetComponent<SpriteAnimation>().PlayAnim(anim);
		}
		else
		{
			// error
		}
	}
	
	public void PlaySprite( string anim)
	{
		// Reaches every PlayAnim receiver on this object and its children, not only the registered
		// ones.
		BroadcastMessage( "PlayAnim", anim 	);	// :=D
	}
	
	protected void OnStop(string anim)
	{
	}
	
	protected override void Update ()
	{
		base.Update();
	}
}
