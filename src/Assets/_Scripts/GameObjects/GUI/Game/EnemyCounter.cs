/*
 * Lays out one icon per enemy to kill in a row under IconCapsule, spaced Padding apart. Each kill
 * that GUIGameServer reports removes the rightmost icon with an explosion particle. When none
 * remain, the parent object is hidden.
 */
using P8Core;
using P8Core.P8Sound;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class EnemyCounter : P8Core.P8Component
{
    public GameObject PrefabEnemyIcon;
    public Transform IconCapsule;
    public float Padding;

    private GameObject[] _iconArray;
    /// <summary>
    /// Index of the last visible icon. It starts at -1, so after Start it equals EnemiesToKill - 1:
    /// three enemies give 2.
    /// </summary>
    private int _counter = -1;

    private void OnEnable()
    {
        if (GUIGameServer.SINGLETON != null)
        {
            GUIGameServer.SINGLETON.OnEnemyKilled += EnemyKilled;
        }
    }

    private void OnDisable()
    {
        if (GUIGameServer.SINGLETON != null)
        {
            GUIGameServer.SINGLETON.OnEnemyKilled -= EnemyKilled;
        }
    }

    protected override void Start()
    {
        _iconArray = new GameObject[GUIGameServer.SINGLETON.EnemiesToKill];
        for (int i = 0; i < GUIGameServer.SINGLETON.EnemiesToKill; i++)
        {
            _iconArray[i] = Instantiate(PrefabEnemyIcon);
            _iconArray[i].transform.parent = IconCapsule;
            // Icons are placed left to right, so EnemyKilled removes them from the right.
            _iconArray[i].transform.localPosition = new Vector3(i*Padding, 0, 0);
            _counter++;
        }
    }

    private void EnemyKilled()
    {
        //Play Particle
        ParticlesServer.SINGLETON.PlayAndReleaseParticle("ENEMY_ICON_EXPLOSION", _iconArray[_counter].transform.position, false, -1);

        _iconArray[_counter].SetActive(false);
        _counter--;
        if (_counter < 0)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
