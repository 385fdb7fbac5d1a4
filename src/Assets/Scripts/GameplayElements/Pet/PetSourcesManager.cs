/*
 * Keeps the registered pet sources and walls and spawns a pet when the first player has none.
 * UpdateByTime checks every 0.5 s, and InvokeANewPet keeps at most one unclaimed pet. It picks a
 * random source, lights it, plays particles at the matching wall and then waits for the pet's
 * owner to change. That change turns the source off and allows the next spawn. Pets come from
 * GridPrefabsServer and are placed with Grid.SetAt; SacrifePet frees a pet and releases it back
 * through the factory.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core;


public class PetSourcesManager : P8Component
{
     public string PrefabParticles;

    P8Core.P8Common.GameObjectFactory _petFactory = new P8Core.P8Common.GameObjectFactory();
    /// <summary>
    /// The pet that was spawned and not yet claimed; while it is non-null, no further pet is
    /// spawned.
    /// </summary>
    GameObject _pet;

    List<Pet> _pets=new List<Pet>(4);

    static PetSourcesManager _instance = null;

    List<PetSourceWall> _sourcesWallList = new List<PetSourceWall>(0);

    List<PetSource> _sourcesList = new List<PetSource>(0);

    PetSource _currentSource;

    public static PetSourcesManager SINGLETON
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    override protected void OnDestroy()
    {
        PetFactory.Deinitialize();
        _instance = null;
        base.OnDestroy();
    }

    public P8Core.P8Common.GameObjectFactory PetFactory
    {
        get { return _petFactory; }
    }

    public List<Pet> PetsPlaying
    {
        get { return _pets; }
    }

    override protected void Start()
    {
        base.Start();

        // The spawn check runs every half second instead of every frame.
        TimeToUpdate = 0.5f;
        ResetUpdatedTime();

        PetFactory.Initialize(transform, GridPrefabsServer.SINGLETON["PET"]);
    }


    protected override void UpdateByTime(float timePassed)
    {
        base.UpdateByTime(timePassed);
        if (_sourcesList.Count > 0 && AvatarManager.SINGLETON.Player0 != null && AvatarManager.SINGLETON.Player0.NoPet)
        {
            InvokeANewPet();
        }

      
    }

    void InvokeANewPet()
    {
        if (_pet == null)
        {
            // Integer Random.Range excludes the upper bound: with 3 sources r is 0, 1 or 2.
            int r = (int)Random.Range(0, _sourcesList.Count);
            _currentSource = _sourcesList[r];
            PetSourceWall wall=null;
            // If several walls share the ID, the last one wins. At least one must exist, because
            // wall is used below.
            for (int i = 0; i < _sourcesWallList.Count; i++)
            {
                if (_sourcesWallList[i].ID == _currentSource.WallID) { wall = _sourcesWallList[i]; }
            }
           _pet = PetSourcesManager.SINGLETON.InvokePetAt(_currentSource.GridSetter.CurrentPosition);

           Pet petPlay = _pet.GetComponent<Pet>();
                petPlay.Rastro = TileColor.TileStatus.CLEAN;
                petPlay.OnPetOwnerChanged += PetSourcesManager_OnPetOwnerChanged;

                _currentSource.ActiveMaterial(true);
                        ParticlesServer.SINGLETON.PlayAndReleaseParticle(PrefabParticles, wall.transform.position);

               petPlay.GridController.GridSetter.InvokeMOver(0.3f);

        }


    }

    void PetSourcesManager_OnPetOwnerChanged(Pet pet, Avatar oldOwner, Avatar newOwner)
    {



        // _currentSource still refers to this pet's source, since no other spawn can happen while
        // _pet is set.
        _currentSource.ActiveMaterial(false);
        pet.OnPetOwnerChanged -= PetSourcesManager_OnPetOwnerChanged;
        // Clearing this lets the next UpdateByTime spawn again if the player is still without a
        // pet.
        _pet = null;
       
    }



    public void UnregisterWall(PetSourceWall petSourceWall)
    {
        _sourcesWallList.Remove(petSourceWall);
    }

    public void RegisterWall(PetSourceWall petSourceWall)
    {
 
        // Duplicates are ignored, and removing an entry that isn't in the list does nothing.
        if (!_sourcesWallList.Contains(petSourceWall))
        {
            _sourcesWallList.Add(petSourceWall);
        }
    }

    public void Unregister(PetSource petSource)
    {
        _sourcesList.Remove(petSource);
    }

    public void Register(PetSource petSource)
    {

        if (!_sourcesList.Contains(petSource))
        {
            _sourcesList.Add(petSource);
        }
    }

    // places the prefab in a 3D position given.
    public GameObject InvokePetAt(Vector2 pos_GR, string PET_PREFAB = "PET")
    {
        GameObject instance = GridPrefabsServer.SINGLETON.Factory(PET_PREFAB);
        Pet pet = instance.GetComponent<Pet>();
        Vector3 pos_3D = instance.transform.position;
        // Places the instance at grid position pos_GR through the pet's own GridSetter.
        Grid.SINGLETON.SetAt(instance, pos_GR, pet.GridController.GridSetter);
      
        return instance;
    }

    public void SacrifePet(Pet pet)
    {
        // Frees the pet and its grid cell, moves it to the origin, then releases the object
        // through P8Utils.FactoryRelease.
        pet.Free();
        pet.GridController.GridSetter.mFree();
        pet.transform.position = Vector3.zero;
        P8Utils.FactoryRelease(pet.gameObject);
    }
}
