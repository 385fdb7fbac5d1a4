/*
 * Pet-stealing behaviour for an avatar. Touching a pet through an OnOverPet component, added if
 * missing, starts mInvokeBattle. If the owner is invulnerable, this avatar is knocked out. If the
 * pet has another owner, it is freed, sacrificed, and credits, kill counts and effects are
 * applied. An unowned pet is caught by this avatar, up to MaxStolenPets times. Steal performs the
 * ownership transfer and tracks how often an owner was robbed.
 */
using UnityEngine;
using P8Core.P8Sound;

public class StealPet : MonoBehaviour
{
    public string Snatch_Animation_Name = "snatch";
    public int MaxStolenPets = int.MaxValue;
    /// <summary>
    /// May be null, in which case ownership checks are skipped and ownerless pets are stolen with
    /// no new owner.
    /// </summary>
    public Avatar _avatar;

	public OnOverPet _overPetComponent;
	public OnOverPet OverPetComponent
	{
		get
		{
			if(_overPetComponent == null)
			{
                _overPetComponent = GetComponent<OnOverPet>();
                if (_overPetComponent == null)
                {
                    _overPetComponent = gameObject.AddComponent<OnOverPet>();
                }
			}
			return _overPetComponent;
		}
	}

	public SpriteAnimation _spriteAnimation;
	public SpriteAnimation SpriteAnimation
	{
		get
		{
			if(_spriteAnimation == null)
			{
				_spriteAnimation = GetComponent<SpriteAnimation>();
			}
			return _spriteAnimation;
		}
	}

    void OnEnable()
    {
     
        OverPetComponent.OnTouchPet += OverPetComponent_OnTouchPet;
    }

    void OverPetComponent_OnTouchPet(Pet pet)
    {
        mInvokeBattle(pet);
    }

    void OnDisable()
    {
        OverPetComponent.OnTouchPet -= OverPetComponent_OnTouchPet;
    }

    /// <summary>
    /// Ignores a null pet, a disabled component, and pets owned by this avatar or by an avatar
    /// IsLikeMe matches.
    /// </summary>
    public void mInvokeBattle(Pet pet)
    {
        if(pet == null)
        {
            return;
        }
        if (!enabled)
        {
            return;
        }
        if (_avatar != null)
        {
            if(pet.AvatarOwner == _avatar)
            {
                return;
            }
            if (_avatar.IsLikeMe(pet.AvatarOwner))
            {
                return;
            }
        }

        // An invulnerable owner wins the encounter and knocks out the would-be thief instead.
        if (pet.AvatarOwner != null && pet.AvatarOwner.Invulnerable > 0)
        {
            Knuckeable.KnockOut(_avatar);
        }
        else if (pet.AvatarOwner)
        {
            if(pet.AvatarOwner.GridController != null)
            {
                pet.AvatarOwner.GridController.Stop(false);
            }

            // The owner is kept in a local because Steal frees the pet from that owner before the
            // owner is notified.
            Avatar lastOwner = pet.AvatarOwner;
            // With no new owner, the pet is only freed; it is then sacrificed, not kept.
            Steal(pet.AvatarOwner, pet, null);
            lastOwner.ThrowPetStolen(pet);

            ParticlesServer.SINGLETON.PlayAndReleaseParticle("PETCATCHED", pet.TransformCached.localPosition, false, -1);
            SoundServer.SINGLETON.PlaySound("ExplosionVacuum");
            PetSourcesManager.SINGLETON.SacrifePet(pet);
            if (_avatar != null)
            {
                _avatar.EnemiesKilled++;
            }

            if (_avatar != null && _avatar.IsPlayer)
            {
                int inc = 0;
                ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_ON_GET_VACCUM", ref inc);
                _avatar.Player.IncreaseWallet(inc);
            }

            // Losing a pet counts as an enemy kill for non-player owners and costs configured
            // credits for a player owner.
            if(!lastOwner.IsPlayer && GUIGameServer.SINGLETON != null)
            {
                GUIGameServer.SINGLETON.EnemyKilled();
            }
            else if (lastOwner.IsPlayer)
            {
                int dec = 0;
                ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_ON_LOSE_VACCUM", ref dec);
                lastOwner.Player.DecreaseWallet(dec);
            }
        }
        else if(_stolenPets < MaxStolenPets)
        {
            Steal(null, pet, _avatar);
            _stolenPets++;
        }
    }

	private int _stolenPets = 0;

    /// <summary>
    /// Frees the pet from its old owner, counts the robbery and, for a player, stores the count in
    /// config. It then gives the pet to the new owner; either side may be null.
    /// </summary>
    public static void Steal(Avatar owner, Pet pet, Avatar newOwner)
    {
        if(owner != null)
        {
            owner.mFreePet(pet);
            owner.TimesPetRobbed++;
            if(owner.IsPlayer)
            {
                ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.ROBBED_PET_TIMES, owner.TimesPetRobbed);
            }
        }
        if(newOwner != null)
        {
            newOwner.mCatchPet(pet);
        }
    }
}
