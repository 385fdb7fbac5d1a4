/*
 * Tracks the per-avatar game state for players and enemies: invulnerability, captured pets and a
 * few counters. Teleport messages raise and lower an invulnerability counter. Pet capture and
 * release keep an ordered pet list and raise events when the first pet is gained or the list
 * empties. The avatar registers itself with the avatar manager on Awake and unregisters on
 * destroy. Grid, transform and knockout components are looked up lazily and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core;

public class Avatar : MonoBehaviour, ITeleportation
{


	public PlayerSoot Player;
	public bool IsLikeMe(Avatar avatar)
	{
		// A player is like another player, and a non-player is like another non-player. A null
		// avatar never matches.
		if(avatar == null) return false;
		
		return (IsPlayer && avatar.IsPlayer) || (!IsPlayer && !avatar.IsPlayer);
	}
	
	public bool IsPlayer{
		get{
			return Player != null;
		}
	}
	
	public void PlayerInitialization(PlayerSoot player)
	{
		Player = player;
		// MaxPets is set to 0 before the config read, which may overwrite it through the ref
		// argument.
		MaxPets = 0;
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.AVATAR_MAX_PETS, ref MaxPets);
	}
	
	#region health
	public void mTeleportate(Portal portal)
	{
		// Invulnerability is a counter, so overlapping teleports stack. Two starts followed by one
		// finish leave it at 1, and the avatar stays invulnerable.
		Invulnerable++;
	}
	public void mTeleportationFinished(Portal portal)
	{
		Invulnerable--;
	}
	public int _invulnerable = 0;
	
	public int Invulnerable{
		get{
			return _invulnerable;
		}
		set{
			_invulnerable = value;
			// Negative values clamp to 0, so an extra finish cannot make later teleports end
			// early.
			_invulnerable = (_invulnerable < 0) ? 0 : _invulnerable;
		}
	}
	
	public bool IsInvulnerable{
		get{
			return Invulnerable > 0;
		}
	}
	#endregion
	
	#region pets
	List<Pet> _pets = new List<Pet>();
	public List<Pet> Pets{
		get{
			return _pets;
		}
	}
	
	public int TimesPetRobbed = 0;
	public int EnemiesKilled = 0;
	public int MaxPets = 1;
	public int DefaultRopeLenght = 1;
	public int CleaningPower = 1;

	public bool CanGetMorePets{
		get{
			return MaxPets > Pets.Count;
		}
	}

	public Pet Pet{
		get{
			if(Pets.Count > 0){
				return Pets[0];
			}
			
			return null;
		}
	}
	
	public Pet LastPet{
		get{
			if(Pets.Count > 0){
				return Pets[Pets.Count - 1];
			}
			
			return null;
		}
	}
	
	public bool NoPet{
		get{
			return Pets.Count == 0;
		}
	}
	
	public bool HasPet{
		get{
			return !NoPet;
		}
	}
	
	public void mCatchPet(Pet pet)
	{
		if(pet == null) return;
		
		// Capture is ignored when the avatar is full or already holds this pet. Pet returns the
		// first captured pet and LastPet returns the most recent.
		if(CanGetMorePets && !Pets.Contains(pet)){
				Pets.Add(pet);
				pet.BeingCaptured(this);
		
			if(OnGetPet != null){
				OnGetPet(this);
			}
		}
	}
	
	public void mFreePet(Pet pet)
	{
		if(pet == null) return;
		
		if(Pets.Remove(pet)){
			pet.Free();
		}
		
		// OnNoPet fires whenever the list ends up empty, even if the given pet was not in it.
		if(NoPet && OnNoPet != null){
			OnNoPet(this);
		}
	}	
	
	public void ThrowPetStolen(Pet pet)
	{
		if(OnPetStolen != null){
			OnPetStolen(this);
		}
	}	
	
	public delegate void PetHandler(Avatar owner);
	public event PetHandler OnNoPet = null;
	public event PetHandler OnGetPet = null;
	public event PetHandler OnPetStolen = null;
	#endregion
	
	#region common properties
	void Awake()
	{
		AvatarManager.SINGLETON.RegisterAvatar(this);
	}
	
	void OnEnable(){
		// Enabling clears any leftover invulnerability and restores cleaning power to 1.
		Invulnerable = 0;
		CleaningPower = 1;
	}
	
	void OnDestroy()
	{
		AvatarManager.SINGLETON.UnregisterAvatar(this);
	}
	
	public Transform _transform = null;
	public Transform TransformCached
	{
		get{
			if(_transform == null) {_transform = transform;}
			return _transform;
		}
	}
	
	public GridController _gridController = null;
	public GridController GridController
	{
		get{
			if(_gridController == null) {_gridController = GetComponent<GridController>();}
			return _gridController;
		}
	}

	public Knuckeable _knuckeableCached = null;
	public Knuckeable KnuckeableCached
	{
		get{
			if(_knuckeableCached == null) {_knuckeableCached = GetComponent<Knuckeable>();}
			return _knuckeableCached;
		}
	}

	public bool CanBeKnockedOut{
		get{
			// An avatar cannot be knocked out while it is invulnerable, when it has no Knuckeable
			// component, or while it is already knocked out.
			if(IsInvulnerable) return false;
			if(KnuckeableCached == null) return false;
			if(KnuckeableCached.IsKnockedOut) return false;
			return true;
		}
	}
	#endregion
}
