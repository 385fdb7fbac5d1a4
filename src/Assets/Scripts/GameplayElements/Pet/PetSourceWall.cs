/*
 * A wall piece tied to pet sources by ID. It is registered with PetSourcesManager, which plays
 * spawn particles at this wall's position. Every frame it shows the hologram while there is no
 * first player or that player has a pet.
 */
using UnityEngine;


[RequireComponent(typeof(GridSetter))]
public class PetSourceWall : MonoBehaviour {

    GridSetter _gridSetter;
    public GameObject Hologram;
    int _id;
    public bool _showHologram;

 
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

    public int ID
    {
        get
        {
            return _id;
        }
    }

    public bool ShowHologram
    {
        get
        {
            return _showHologram;
        }
        set
        {
            // Only a real change reaches SetActive, so the per-frame assignment in Update toggles
            // the hologram only on transitions.
            if (_showHologram != value)
            {
                _showHologram = value;
                Hologram.SetActive(_showHologram);
            }
        }
    }

    void mSetInitialParameters(string parameters)
    {
        _id = GameEditor.ProcessParameters(parameters).GetParameter<int>("ID");
    }

    void Awake()
    {
        // PetSourcesManager.SINGLETON must be set before this runs.
        PetSourcesManager.SINGLETON.RegisterWall(this);
        Hologram.SetActive(_showHologram);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        if(PetSourcesManager.SINGLETON!=null)PetSourcesManager.SINGLETON.UnregisterWall(this);
    }

    // Update is called once per frame
    void Update () {


        ShowHologram = ((AvatarManager.SINGLETON.Player0 == null) || !AvatarManager.SINGLETON.Player0.NoPet);
    }
}
