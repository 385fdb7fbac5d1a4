/*
 * Represents a pet that an avatar can capture and hold by a rope, and that cleans grid tiles while
 * owned. While enabled, it adds itself to the shared playing-pets list and changes mesh and sprite
 * animation to match each grid move direction. Capturing or freeing resets teleport power and rope
 * state and raises OnPetOwnerChanged. While owned, every frame copies the owner's move time and
 * teleport power. A timer of half the move time lets an owned pet with a trail status clean the
 * tile it enters, and clean it again after staying more than three move times.
 */
using System;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8Time;
using UnityEngine;

public class Pet : P8Component
{
    #region Constants and Static Methods
    public string VacuumSoundName(int cleaningPower)
    {
        // A power above 1 picks the stronger vacuum sound, and 1 or less picks the basic one.
        return cleaningPower > 1 ? "Swollotron" : "CL1NTVacuum";
    }
    #endregion




    #region Fields and Properties
    public string PrefabParticle;

    private AudioSource _vacuumSound;
    public AudioSource VacuumSound
    {
        get
        {
            return _vacuumSound;
        }
        set
        {
            _vacuumSound = value;
        }
    }

    private Avatar _avatarOwner;
    public Avatar AvatarOwner
    {
        get
        {
            return _avatarOwner;
        }
    }

    public Transform _transform;
    public Transform TransformCached
    {
        get
        {
            if (_transform == null)
            {
                _transform = this.transform;
            }
            return _transform;
        }
    }

    public Rope _rope;
    public Rope Rope
    {
        get
        {
            if (_rope == null)
            {
                _rope = this.GetComponent<Rope>();
            }
            return _rope;
        }
    }

    public GridController _gridController;
    public GridController GridController
    {
        get
        {
            if (_gridController == null)
            {
                _gridController = GetComponent<GridController>();
            }
            return _gridController;
        }
    }

    public MeshAnimationProxy _animationProxy;
    public MeshAnimationProxy MeshAnimProx
    {
        get
        {
            return _animationProxy;
        }
    }

    public SpriteAnimation _spriteAnimation;
    public SpriteAnimation SpriteAnimation
    {
        get
        {
            return _spriteAnimation;
        }
    }

    /// <summary>
    /// Any value other than NONE lets UpdateByTime clean tiles while the pet is owned.
    /// </summary>
    public TileColor.TileStatus Rastro = TileColor.TileStatus.NONE;

    public delegate void PetOwnerChanged(Pet pet, Avatar oldOwner, Avatar newOwner);
    public event PetOwnerChanged OnPetOwnerChanged;

    private float _accumTimeForCleaning;
    /// <summary>
    /// The grid cell checked on the previous timed update, compared against the current cell to
    /// detect arrival.
    /// </summary>
    private Vector2 _cleaningPoint;
    #endregion




    #region Communication Methods
    public void Free()
    {
        // A free pet gets int.MaxValue teleport power, the same value Update assigns whenever
        // there is no owner.
        this.GridController.TeleportationPower = int.MaxValue;
        this.Rope.PetBeingFree();
        _avatarOwner = null;
    }

    /// <summary>
    /// Frees first so the rope leaves the old owner, then attaches to the new one. Passing null
    /// just frees the pet and still raises the change event with a null new owner.
    /// </summary>
    public void BeingCaptured(Avatar avatar)
    {
        Avatar before = _avatarOwner;
        Free();

        this.GridController.TeleportationPower = int.MaxValue;

        _avatarOwner = avatar;
        if (_avatarOwner != null)
        {
            this.GridController.TeleportationPower = _avatarOwner.GridController.TeleportationPower;

            this.Rope.PetBeingCaptured(_avatarOwner);

            if (_avatarOwner.IsPlayer)
            {
                // Pays credits only to a player avatar with a robbed count above zero. The amount
                // starts at 0 and is read from the config key.
                if (_avatarOwner.TimesPetRobbed > 0)
                {
                    int amount = 0;
                    ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_ON_RECOVER_VACCUM", ref amount);
                    _avatarOwner.Player.IncreaseWallet(amount);
                }
            }
        }

        if (OnPetOwnerChanged != null)
        {
            OnPetOwnerChanged(this, before, avatar);
        }
    }

    void OnEnable()
    {
        // OnViewPet scans this shared list to find visible pets. OnDisable removes the pet again.
        PetSourcesManager.SINGLETON.PetsPlaying.Add(this);
        _accumTimeForCleaning = 0;

        if (MeshAnimProx != null)
        {
            MeshAnimProx.ChangeActiveMesh(0);
        }

        if (this.SpriteAnimation != null)
        {
            this.SpriteAnimation.PlayAnim("quiet");
        }

        // Paired with the unsubscribe in OnDisable so handlers do not pile up across enable
        // cycles.
        this.GridController.OnGridStartMoving += GridController_OnGridStartMoving;
    }

    void GridController_OnGridStartMoving(GridMovementModel movement)
    {
        // S, N, E and W map to mesh 0 to 3 with their run animations. Any other direction leaves
        // the current animation playing.
        switch (movement.Direction)
        {
            case MultiGridModel.GridPositions.S:
                if (MeshAnimProx != null)
                {
                    MeshAnimProx.ChangeActiveMesh(0);
                }

                if (this.SpriteAnimation != null)
                {
                    this.SpriteAnimation.PlayAnim("run_south");
                }
                break;
            case MultiGridModel.GridPositions.N:
                if (MeshAnimProx != null)
                {
                    MeshAnimProx.ChangeActiveMesh(1);
                }

                if (this.SpriteAnimation != null)
                {
                    this.SpriteAnimation.PlayAnim("run_north");
                }
                break;
            case MultiGridModel.GridPositions.E:
                if (MeshAnimProx != null)
                {
                    MeshAnimProx.ChangeActiveMesh(2);
                }

                if (this.SpriteAnimation != null)
                {
                    this.SpriteAnimation.PlayAnim("run_right");
                }
                break;
            case MultiGridModel.GridPositions.W:
                if (MeshAnimProx != null)
                {
                    MeshAnimProx.ChangeActiveMesh(3);
                }

                if (this.SpriteAnimation != null)
                {
                    this.SpriteAnimation.PlayAnim("run_left");
                }
                break;
        }
    }

    void OnDisable()
    {
        PetSourcesManager.SINGLETON.PetsPlaying.Remove(this);
        StopSound();

        this.GridController.OnGridStartMoving -= GridController_OnGridStartMoving;
    }

    public void mWin()
    {
        StopSound();
    }

    public void mLose()
    {
        StopSound();
    }

    private void StopSound()
    {
        SoundServer.SINGLETON.StopSound(ref _vacuumSound);
    }

    public override void OnPause()
    {
        base.OnPause();
        StopSound();
    }

    protected override void Update()
    {
        base.Update();

        // An owned pet moves at its owner's pace, and the timed update runs at half that pace, so
        // arrival in a cell is checked about twice per step. An unowned pet sets TimeToUpdate to
        // int.MaxValue.
        this.GridController.TimeToGo = AvatarOwner != null ? AvatarOwner.GridController.TimeToGo : this.GridController.TimeToGo;
        TimeToUpdate = AvatarOwner != null ? this.GridController.TimeToGo * 0.5f : int.MaxValue;
        this.GridController.TeleportationPower = AvatarOwner != null ? AvatarOwner.GridController.TeleportationPower : int.MaxValue;

    }

    protected override void UpdateByTime(float timePassed)
    {
        base.UpdateByTime(timePassed);

        bool hasOwner = (AvatarOwner != null);
        if (hasOwner && Rastro != TileColor.TileStatus.NONE)
        {
            Vector2 pos_GR = Grid.Model.FromWorldToGrid(TransformCached.position);

            // Entering a new cell cleans at once. Staying put cleans again only after more than
            // three move times, e.g. with a move time of 0.2, after more than 0.6 in the same
            // cell.
            if (UTILS.SamePosition(_cleaningPoint, pos_GR) == false)
            {
                CleanTile(pos_GR, AvatarOwner.CleaningPower, AvatarOwner);
                _accumTimeForCleaning = 0;
            }
            else
            {
                _accumTimeForCleaning += timePassed;
                if (_accumTimeForCleaning > this.GridController.TimeToGo * 3)
                {
                    CleanTile(pos_GR, AvatarOwner.CleaningPower, AvatarOwner);
                    _accumTimeForCleaning = 0;
                }
            }

            // Stored after the check so the next update can tell whether the pet moved.
            _cleaningPoint = pos_GR;
        }
    }

    public void Go(Vector2 target_GS)
    {
        this.GridController.Go(target_GS);
    }

    public void Go(Vector2 target_GS, float timeToGo)
    {
        this.GridController.Go(target_GS, timeToGo);
    }
    #endregion




    #region Communication Methods

    public event Action<TileColor> OnBeforePetCleanTile;
    private void CleanTile(Vector2 pos_GR, int cleaningPower, Avatar avatar)
    {
        // The tile can be null. In that case the event and the clean loop are skipped, and
        // playSound stays false.
        TileColor tile = Grid.SINGLETON.Tile(pos_GR);

        if (tile != null)
        {
            if (OnBeforePetCleanTile != null)
            {
                OnBeforePetCleanTile(tile);
            }
        }

        bool playSound = false;
        // Cleans the tile cleaningPower times. Particles and sound play if any of those passes
        // returned true.
        for (int i = 0; tile != null && i < cleaningPower; ++i)
        {
            playSound |= tile.Clean(avatar, true);
        }

        if (playSound)
        {
            tile.PlayCleanParticles();

            SoundServer.SINGLETON.PlaySound(VacuumSoundName(cleaningPower));
        }

    }

    void GridSetter_OnGridPositionChanged(GridSetter gridSetter)
    {
    }
    #endregion
}
