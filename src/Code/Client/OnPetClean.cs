/*
 * Leaves fading copies of the tiles a pet cleans. Start builds a fixed ring of tile sprites from
 * the grid's tile prefab, parents each one to the grid and gives it the configured shader. While
 * enabled, the component listens to its pet's before-clean event. For each cleaned tile it copies
 * the tile's current frame, its position (slightly raised) and its rotation onto the next pooled
 * sprite at full alpha, then moves the ring index on. Every frame, each pooled sprite's alpha
 * drops at _alphaSpeed per unit of TimeServer time and stops at zero.
 */
using UnityEngine;
using P8Core;
using System.Collections.Generic;
using P8Core.P8Time;

public class OnPetClean : P8Component
{
    public Shader Shader;
    public Pet PetOwner;
    private List<SpriteComponent> _tilePool;
    /// <summary>
    /// Ring size. The index wraps modulo this value, so with 5 the sixth cleaned tile reuses the
    /// first sprite.
    /// </summary>
    public int _tilePoolSize = 5;
    private int _currentPoolIndex;
    public float _alphaSpeed = 0.5f;
    /// <summary>
    /// Lifts the copy 0.05 on y above the tile it mirrors.
    /// </summary>
    private Vector3 _offset = new Vector3(0, 0.05f, 0);
    private GameObject _prefabTile;


    new void Awake()
    {
    }


    protected override void Start()
    {
        base.Start();

        _prefabTile = Grid.SINGLETON.PrefabTile;

        _tilePool = new List<SpriteComponent>();

        for (int i = 0; i < _tilePoolSize; ++i)
        {
            // Pooled sprites start at (-1, -1) until a cleaned tile moves them into place.
            GameObject instance = Instantiate(_prefabTile, new Vector3(-1, -1), Quaternion.identity) as GameObject;
            _tilePool.Add(instance.GetComponent<SpriteComponent>());

            instance.transform.parent = Grid.SINGLETON.transform;

            instance.GetComponent<Renderer>().material.shader = Shader;
        }
    }




    void OnEnable()
    {
        PetOwner.OnBeforePetCleanTile += pet_OnBeforePetCleanTile;
    }

    void pet_OnBeforePetCleanTile(TileColor tile)
    {
        if (tile.SpriteComponent != null)
        {
            string frame = tile.SpriteComponent.CurrentFrame;
            SpriteComponent tileComponent = _tilePool[_currentPoolIndex];
            // Resets the reused sprite to opaque so Update fades it out from full alpha.
            ChangeAlpha(_tilePool[_currentPoolIndex].gameObject, 1);
            tileComponent.ChangeFrame(frame, false);
            tileComponent.transform.position = tile.transform.position + _offset;
            tileComponent.transform.rotation = tile.transform.rotation;
            // Wraps the index, e.g. index 4 with size 5 becomes 0.
            _currentPoolIndex = (_currentPoolIndex + 1) % _tilePoolSize;
        }
        else
        {
            Debug.LogError("Why tile has not Sprite? " + tile.gameObject.name);
        }
    }

    void OnDisable()
    {
        PetOwner.OnBeforePetCleanTile -= pet_OnBeforePetCleanTile;
    }




    protected override void Update()
    {
        base.Update();

        for (int i = 0; i < _tilePool.Count; ++i)
        {
            Color currentColor = _tilePool[i].GetComponent<Renderer>().material.color;
            // At the default speed of 0.5, an opaque copy reaches zero alpha after 2 units of
            // TimeServer time.
            float newAlpha = currentColor.a - TimeServer.DeltaTime * _alphaSpeed;

            // Clamps at zero so the alpha never goes negative.
            ChangeAlpha(_tilePool[i].gameObject, newAlpha < 0 ? 0 : newAlpha);
        }
    }

    void ChangeAlpha(GameObject go, float newAlpha)
    {
        Color color = go.GetComponent<Renderer>().material.color;
        color.a = newAlpha;
        go.GetComponent<Renderer>().material.color = color;
    }
}
