/*
 * Tracks a tile's dirt level, from CLEAN (0) down to ULTRA_DIRTY (-5), and shows a matching sprite
 * frame. Dirty and Clean step the level by one, report the change to Grid.SINGLETON and set State.
 * The State setter redraws only when changes are allowed and the value differs. NONE marks a tile
 * that has never been set, and Dirty treats it as CLEAN. When ChangesAllowed is false, it blocks
 * Dirty, Clean and the State setter.
 */
using UnityEngine;

public class TileColor : MonoBehaviour
{
    public enum TileStatus
    {
        /// <summary>
        /// NONE lies far outside the -5..0 range, so it never equals a dirt level.
        /// </summary>
        NONE = 0x00000400,
        ULTRA_DIRTY = -5,
        MEGA_DIRTY = -4,
        SUPER_DIRTY = -3,
        VERY_DIRTY = -2,
        DIRTY = -1,
        CLEAN = 0
    }

    public SpriteComponent SpriteComponent
    {
        get { return _sprite; }
    }

    public bool UsePrefix = false;

    public string Prefix = "Tex-";

    public string Sufix = ".png";

    public string ULTRA_DIRTY_FRAME;

    public string MEGA_DIRTY_FRAME;

    public string SUPER_DIRTY_FRAME;

    public string VERY_DIRTY_FRAME;

    public string DIRTY_FRAME;

    public string CLEAN_FRAME;


    public bool ChangesAllowed = true;
    private int _randomize = 0;

    public TileStatus _state = TileStatus.NONE;
    private Vector3 _particlesPos_WS;
    public SpriteComponent _sprite;

    //  METODOS PUBLICOS

    public static TileStatus GetTileStatus(int value)
    {
        int min = -5;
        int max = 0;
        // Clamps into -5..0, so 3 gives CLEAN and -9 gives ULTRA_DIRTY; this method never returns
        // NONE.
        return (TileStatus)Mathf.Clamp(value, min, max);
    }
    
    public TileStatus State
    {
        get { return _state; }
        set
        {
            if (ChangesAllowed && value != _state)
            {
                _state = value;
                _updateSheet(_state);
            }
        }
    }

	private void Awake()
	{
		// The integer Range excludes its maximum, so each tile gets a variant of 0, 1 or 2, which
		// DirtFrame uses.
		_randomize = UnityEngine.Random.Range(0, 3);
	}

    // Use this for initialization
    private void Start()
    {
        _updateSheet(_state);
        _particlesPos_WS = transform.position;
        // Particles use the tile's position, with a height the grid supplies for this tile's row.
        _particlesPos_WS.y = Grid.SINGLETON.GetY_forDepth(Grid.Model.FromWorldToGrid(_particlesPos_WS).y ,null);
    }

    private void _updateSheet(TileStatus state)
    {
        if (UsePrefix)
        {
            // Negating the level gives 0 for CLEAN up to 5 for ULTRA_DIRTY.
            string newFrame = Grid.SINGLETON.DirtFrame(_randomize, ((int)state * -1));
            SpriteComponent.UnsafeChangeFrame(newFrame, false);
        }
        else
        {
            switch (state)
            {
                case TileStatus.ULTRA_DIRTY:
                    SpriteComponent.CurrentFrame = ULTRA_DIRTY_FRAME;
                    break;
                case TileStatus.MEGA_DIRTY:
                    SpriteComponent.CurrentFrame = MEGA_DIRTY_FRAME;
                    break;
                case TileStatus.SUPER_DIRTY:
                    SpriteComponent.CurrentFrame = SUPER_DIRTY_FRAME;
                    break;
                case TileStatus.VERY_DIRTY:
                    SpriteComponent.CurrentFrame = VERY_DIRTY_FRAME;
                    break;
                case TileStatus.DIRTY:
                    SpriteComponent.CurrentFrame = DIRTY_FRAME;
                    break;
                case TileStatus.CLEAN:
                    _sprite.CurrentFrame = CLEAN_FRAME;
                    break;
                // NONE matches no case, so the frame is left as it is.
                default: break;
            }
        }
    }

    public void Dirty(Avatar avatarWhoDirts)
    {
        if (!ChangesAllowed)
        {
            return;
        }

        int min = -5;
        // DIRTY (-1) becomes VERY_DIRTY (-2). At ULTRA_DIRTY (-5) the value stays the same and the
        // grid is not notified, though State is still assigned.
        int newValue = _state == TileStatus.NONE ? (int)TileStatus.CLEAN : (int)_state;

        bool dirty = false; ;

        if (newValue > min)
        {
            newValue--;
            dirty = true;
        }

        if (dirty)
            Grid.SINGLETON.Dirt(this);
        State = (TileStatus)newValue;
    }

    /// <summary>
    /// Limpia un nivel de suciedad de la tile
    /// </summary>
    /// <param name="playParticles"> En en caso de que sea realmente necesario espeficar en cada caso si se requiere la particula </param>
    /// <returns>Devuelve si fue exitoso el llamado </returns>
    public bool Clean(Avatar avatarWhoCleans,bool playParticles = true ) 
    {
        if (!ChangesAllowed)
        {
            return false;
        }

        int max = 0;
        int newValue = (int)_state;
        
        bool clean = false;

        // Each step toward 0 credits a player avatar 5 and can play particles. A CLEAN tile
        // returns false and changes nothing, and so does NONE (1024), which is above 0.
        if (newValue < max)
        {
            newValue++;
            clean = true;

            if (avatarWhoCleans != null && avatarWhoCleans.IsPlayer)
            {
                avatarWhoCleans.Player.IncreaseWallet(5);
                if (playParticles)
                    PlayCleanParticles();
            }
        }

        State = (TileStatus)newValue;

        // The grid is notified only after the new State is in place.
        if (clean)
            Grid.SINGLETON.Clean(this);

        return clean;
       
     
    }

 

    public void PlayCleanParticles()
    {
        ParticlesServer.SINGLETON.PlayAndReleaseParticle("CLEAN", _particlesPos_WS, true, -1f); 
    }
}
