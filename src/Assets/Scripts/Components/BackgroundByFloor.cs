using UnityEngine;

/// <summary>Sets the background at the height of a ship's floor: FloorHeight for each floor above the first.</summary>
public class BackgroundByFloor : MonoBehaviour
{
    public float FloorHeight = 1f;
    float _firstFloorY;

    void Awake()
    {
        _firstFloorY = transform.localPosition.y;
    }

    public void ChangeHeight(int floor)
    {
        Vector3 position = transform.localPosition;
        position.y = _firstFloorY + (floor - 1) * FloorHeight;
        transform.localPosition = position;
    }
}
