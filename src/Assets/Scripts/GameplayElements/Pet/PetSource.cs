/*
 * A spawn point for pets, registered with PetSourcesManager on Awake and removed on destroy.
 * ActiveMaterial switches between FrameOn and FrameOff and starts or releases a local particle
 * effect. The effect's handle is kept so it can be released later. The manager turns the source on
 * when it spawns a pet here and off when that pet changes owner.
 */
using UnityEngine;

[RequireComponent(typeof(GridSetter))]
public class PetSource : MonoBehaviour {

    public string FrameOn;
    public string FrameOff;

    public SpriteComponent _spriteComponent;
    GameObject _particles;

    GridSetter _gridSetter;
    int _wallID;

    ParticlesServer.ParticleEnqueueable _particleEnqueueable;

    public SpriteComponent SpriteComponent
    {
        get
        {
            if (_spriteComponent == null)
            {
                _spriteComponent = GetComponent<SpriteComponent>();
            }
            return _spriteComponent;
        }
    }
    public GridSetter GridSetter
    {
        get
        {
            if (_gridSetter == null)
            {
                _gridSetter = GetComponent<GridSetter>();
            }
            return _gridSetter;
        }
    }

    public int WallID
    {
        get { return _wallID; }
    }

    void mSetInitialParameters(string parameters)
    {
        // sourceID links this source to the PetSourceWall whose ID matches.
        _wallID = GameEditor.ProcessParameters(parameters).GetParameter<int>("sourceID");
    }

    void Awake()
    {
        // PetSourcesManager.SINGLETON must already be set, which the manager's own Awake does.
        PetSourcesManager.SINGLETON.Register(this);
        // Starts in the off frame with no particles.
        ActiveMaterial(false);
        var ss = SpriteComponent;
        var gs = GridSetter;
    }

    void OnDestroy()
    {
        if (_particleEnqueueable != null)
        {
            // The playing effect is released together with the source.
            ParticlesServer.SINGLETON.Release(_particleEnqueueable);
            _particleEnqueueable = null;
        }

        // The manager may already be gone during scene teardown, hence the null check.
        if (PetSourcesManager.SINGLETON != null) PetSourcesManager.SINGLETON.Unregister(this);
    }

    public void ActiveMaterial(bool isActive)
    {
        if (isActive)
        {
            SpriteComponent.ChangeFrame(FrameOn);
            _particleEnqueueable=ParticlesServer.SINGLETON.PlayAndReleaseParticle("PETSOURCELOCAL", transform.position);

        }
        else
        {
            SpriteComponent.ChangeFrame(FrameOff);
            if (_particleEnqueueable != null)
            {
                ParticlesServer.SINGLETON.Release(_particleEnqueueable);
                _particleEnqueueable = null;
            }
        }
    }
}
