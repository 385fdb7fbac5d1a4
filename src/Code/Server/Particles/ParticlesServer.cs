/*
 * Serves pooled particle effects by name through a global instance. Awake reflects over the public
 * fields marked with the prefab attribute and builds one object factory per assigned prefab, keyed
 * by field name and sized by the attribute's instance count. A play request takes a request object
 * from a pool and queues it. Update starts at most MaxParticlesPerFrame queued requests each time
 * more than TimeToPlayParticles has built up, and moves them to the executing list. Executing
 * requests count down their release time, and when it expires they go back to their factory and to
 * the request pool.
 */
using UnityEngine;
using System.Collections;
using P8Core;
using P8Core.P8Time;
using System.Collections.Generic;
using System.Reflection;
using System;
using P8Core.P8Common;

public class ParticlesServer : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Assigned in Awake, so SINGLETON is null until then.
    /// </summary>
    private static ParticlesServer _instance = null;

    /// <summary>
    /// The attribute argument is the number of preallocated instances. The field name is the key
    /// callers pass to play the effect.
    /// </summary>
    [Prefab(1)]
    public GameObject PULSE;
    [Prefab(1)]
    public GameObject VENTILATOR;
    [Prefab(1)]
    public GameObject KNOCKOUT;
    [Prefab(4)]
    public GameObject CLEAN;
    [Prefab(1)]
    public GameObject ENEMYEXPLOSION;
    [Prefab(1)]
    public GameObject ENEMY_ICON_EXPLOSION;
    [Prefab(1)]
    public GameObject PETCATCHED;
    [Prefab(1)]
    public GameObject PETSOURCEEXPLOSION;
    [Prefab(1)]
    public GameObject PETSOURCELOCAL;
    [Prefab(2)]
    public GameObject QUEST;
    [Prefab(1)]
    public GameObject SMOKE;
    [Prefab(1)]
    public GameObject BLADE_CRASH;
    [Prefab(1)]
    public GameObject AVATAR_EXPLOSION;
    [Prefab(1)]
    public GameObject RAYS_YELLOW;
    [Prefab(1)]
    public GameObject CHANGE_MEDAL_SILVER_GUI;
    [Prefab(1)]
    public GameObject CHANGE_MEDAL_BRONZE_GUI;
    [Prefab(1)]
    public GameObject LEVEL_UNLOCK;
    [Prefab(1)]
    public GameObject GOLD_RAYS_GUI;
    [Prefab(1)]
    public GameObject SILVER_RAYS_GUI;
    [Prefab(1)]
    public GameObject BRONZE_RAYS_GUI;
    [Prefab(1)]
    public GameObject WHITE_SMOKE_GUI;
    [Prefab(1)]
    public GameObject NUMBER_CREDITS;
    [Prefab(3)]
    public GameObject NUMBER_CREDITS_POSITIVE;
    [Prefab(1)]
    public GameObject NUMBER_CREDITS_NEGATIVE;
    [Prefab(1)]
    public GameObject GET_ITEM;
    [Prefab(2)]
    public GameObject ITEM_TURBO;
    [Prefab(4)]
    public GameObject ITEM_BREAKER;
    [Prefab(1)]
    public GameObject ITEM_EMPOWERCLEANER;
    [Prefab(1)]
    public GameObject ITEM_ELECTRO;
    [Prefab(2)]
    public GameObject ITEM_UNTOUCHABLE;
    [Prefab(1)]
    public GameObject WIFI_ENEMY;

    
    /// <summary>
    /// Time that must build up between dispatch batches. With 0, a batch goes out on every frame
    /// with a nonzero delta.
    /// </summary>
    public float TimeToPlayParticles;
    private float _accumTime;
    /// <summary>
    /// When false, only forced requests start playing. Others are still positioned and timed.
    /// </summary>
    public bool EnablePlayParticles = true;

    #endregion




    #region Properties

    private Dictionary<string, GameObjectFactory> _factoryPrefabs = new Dictionary<string, GameObjectFactory>();

    public int MaxParticlesPerFrame = 1;

    /// <summary>
    /// Requests waiting to start, requests currently running, and the pool both kinds return to.
    /// </summary>
    private Queue<ParticleEnqueueable> _queue = new Queue<ParticleEnqueueable>();
    private List<ParticleEnqueueable> _executing = new List<ParticleEnqueueable>();
    private PoolFactory<ParticleEnqueueable> _pool = new PoolFactory<ParticleEnqueueable>();

    #endregion




    #region MBehaviour

    /// <summary>
    /// One play request holds the prefab name, either a transform to follow or a world position,
    /// the force flag and a release countdown. Requests are recycled through the server's pool, so
    /// Ini and Release reset their fields for reuse.
    /// </summary>
    public class ParticleEnqueueable
    {
        #region Fields and Properties
        private string _name;
        private Transform _toFollow;
        private bool _force;
        private float _releaseTime;
        /// <summary>
        /// Play recomputes this flag, so only a positive release time turns the countdown on.
        /// </summary>
        private bool _releaseByTime = true;
        private Vector3 _position_WS;
                
        private ParticleSystem _particleSystem;
        public ParticleSystem ParticleSystem { get { return _particleSystem; } }

        #endregion




        #region Initialize Methods and Properties

        public bool Initialized { get; set; }

        public void Ini(string name, bool force = false, Transform toFollow = null, float releaseTime = -1)
        {
            _name = name;
            _toFollow = toFollow;
            _force = force;
            _releaseTime = releaseTime;
            Initialized = true;
        }

        public void Ini(string name, Vector3 position_WS, bool force = false, float releaseTime = -1)
        {
            _name = name;
            _toFollow = null;
            _force = force;
            _releaseTime = releaseTime;
            _position_WS = position_WS;
            _particleSystem = null;
            Initialized = true;
        }

        /// <summary>
        /// Stops any played system, returns its object to the factory, and marks the request
        /// uninitialized. A request released while still queued is then dropped instead of played.
        /// </summary>
        public void Release()
        {
            _name = null;
            _toFollow = null;
            _force = false;
            _releaseTime = -1;

            if (_particleSystem != null)
            {
                _particleSystem.Stop();
                _particleSystem.gameObject.FactoryRelease();
            }
            _particleSystem = null;
            Initialized = false;
        }


        #endregion




        #region Communication Methods

        public void Play()
        {
            // An unknown name gives null. _particleSystem then stays null, and DecreaseTime
            // reports the request as released on the next Update.
            GameObject particle = SINGLETON[_name];
            if (particle != null)
            {
                _particleSystem = particle.GetComponent<ParticleSystem>();
                _particleSystem.Stop();

                if (_toFollow != null)
                {
                    particle.transform.position = _toFollow.position;
                    // Lets the spawned effect react to the target if it has an mFollow receiver,
                    // as TrailRendererController does.
                    particle.SendMessage("mFollow", _toFollow, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    particle.transform.position = _position_WS;                    
                }

                if (_force || ParticlesServer.SINGLETON.EnablePlayParticles)
                {
                    _particleSystem.Stop();
                    _particleSystem.Play();
                }

                // With the default of -1, a non-looping system is released after its duration plus
                // start lifetime, e.g. 1 + 0.5 = 1.5. A looping system left at -1 has no countdown
                // and stays until it is released explicitly or StopAllParticles runs.
                if (_particleSystem.loop == false)
                {
                    if (_releaseTime < 0)
                    {
                        _releaseTime = _particleSystem.duration + _particleSystem.startLifetime;
                    }
                }
                _releaseByTime = (_releaseTime > 0);
            }
        }

        /// <summary>
        /// Counts down only for timed requests. A request without a particle system reports
        /// released at once.
        /// </summary>
        public void DecreaseTime(float time, out bool released)
        {
            released = false;
            if (_particleSystem != null)
            {
                if (_releaseByTime)
                {
                    _releaseTime -= time;
                    if (_releaseTime < 0)
                    {
                        _particleSystem.gameObject.FactoryRelease();
                        released = true;
                    }
                }
            }
            else
            {
                released = true;
            }
        }
        #endregion
    }

    public static ParticlesServer SINGLETON
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        Transform transform = this.transform;
        Type type = this.GetType();
        // GetFields returns only public fields, so only public fields marked with the prefab
        // attribute get a factory.
        FieldInfo[] fields = type.GetFields();
        foreach (FieldInfo field in fields)
        {
            PrefabAttribute[] attrs= field.GetCustomAttributes(typeof(PrefabAttribute), false) as PrefabAttribute[];
            if (attrs.Length > 0)
            {
                PrefabAttribute attr = attrs[0];

                GameObject prefab = field.GetValue(this) as GameObject;
                // A field left unassigned gets no factory, so its name later resolves to null.
                if (prefab != null)
                {                    
                    GameObjectFactory factory = new GameObjectFactory();
                    factory.Initialize(transform, prefab, attr.NumberOfInstances);

                    _factoryPrefabs.Add(field.Name, factory);
                }
            }
        }

        _pool.Initialize(10);
    }

    /// <summary>
    /// Returns an instance from the named factory, or null when no factory exists for that name.
    /// </summary>
    public GameObject this[string name]
    {
        get
        {
            if (_factoryPrefabs.ContainsKey(name))
            {
                return _factoryPrefabs[name].Get();
            }
            return null;
        }
    }

    /// <summary>
    /// Empties both the queue and the executing list. Every request is released and returned to the
    /// pool.
    /// </summary>
    public void StopAllParticles()
    {
        while (_queue.Count > 0)
        {
            ParticleEnqueueable particle = _queue.Dequeue();
            particle.Release();
            _pool.Release(particle);
        }
        while (_executing.Count > 0)
        {
            ParticleEnqueueable particle = _executing[0];
            particle.Release();
            _executing.RemoveAt(0);
            _pool.Release(particle);
        }
    }

    /// <summary>
    /// The returned handle can be passed to Release to end the effect early.
    /// </summary>
    public ParticleEnqueueable PlayAndReleaseParticle(string name, Vector3 position_WS, bool force = false, float releaseTime = -1)
    {
        return EnqueueParticle(name, position_WS, force, releaseTime);
    }

    public ParticleEnqueueable PlayAndReleaseParticle(string name, Transform toFollow, bool force = false, float releaseTime = -1)
    {
        return EnqueueParticle(name, toFollow, force, releaseTime);
    }

    private ParticleEnqueueable EnqueueParticle(string name, Transform toFollow, bool force = false, float releaseTime = -1)
    {
        ParticleEnqueueable particle = _pool.Get();
        particle.Ini(name, force, toFollow, releaseTime);
        _queue.Enqueue(particle);

        return particle;
    }

    private ParticleEnqueueable EnqueueParticle(string name, Vector3 position_WS, bool force = false, float releaseTime = -1)
    {
        ParticleEnqueueable particle = _pool.Get();
        particle.Ini(name, position_WS, force, releaseTime);
        _queue.Enqueue(particle);

        return particle;
    }

    /// <summary>
    /// Works for queued requests too: Remove fails for them, but they are marked uninitialized, and
    /// Update drops them when they are dequeued.
    /// </summary>
    public void Release(ParticleEnqueueable p)
    {
        p.Release();
        if (_executing.Remove(p))
            _pool.Release(p);
    }

    void Update()
    {
        // Walks backwards so RemoveAt does not skip the element after a removed one.
        for (int i = _executing.Count - 1; i >= 0; --i)
        {
            ParticleEnqueueable particle = _executing[i];
            bool released = false;
            particle.DecreaseTime(TimeServer.DeltaTime, out released);
            if (released)
            {
                particle.Release();
                _executing.RemoveAt(i);
                _pool.Release(particle);
            }
        }

        _accumTime += TimeServer.DeltaTime;
        // Example: with TimeToPlayParticles at 0.1 and MaxParticlesPerFrame at 1, at most one
        // request starts each time more than 0.1 has built up. Leftover time is discarded by the
        // reset to 0.
        if (_accumTime > TimeToPlayParticles)
        {
            _accumTime = 0;
            for (int i = 0; _queue.Count != 0 && i < MaxParticlesPerFrame; ++i)
            {
                ParticleEnqueueable particle = _queue.Dequeue();
                if (particle.Initialized)
                {
                    particle.Play();
                    _executing.Add(particle);
                }
                else
                {
                    particle.Release();
                    _pool.Release(particle);
                }
            }
        }        
    }


    #endregion
}
