using UnityEngine;

/// <summary>God rays: their renderer takes the level's colour.</summary>
public class Shinning : MonoBehaviour
{
    public void SetBaseColor(Color color)
    {
        GetComponent<Renderer>().material.color = color;
    }
}
