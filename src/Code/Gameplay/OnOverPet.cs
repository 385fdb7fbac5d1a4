using UnityEngine;

/// <summary>
/// Tells when its avatar meets a pet: a grid mover has stepped into the avatar's cell (the avatar itself or a pet
/// coming in), and a pet is in that cell.
/// </summary>
public class OnOverPet : MonoBehaviour, ImOver
{
    public delegate void TouchPetHandler(Pet pet);
    public event TouchPetHandler OnTouchPet = null;

    /// <summary>
    /// Raises OnTouchPet once for each pet in the invoker's cell, so several pets give several
    /// events. A missing tile raises nothing.
    /// </summary>
    public void mOver(GridController invoker)
    {
        GridTile tile = Grid.Model[invoker.CurrentGridPosition];
        for (int i = 0; tile != null && i < tile.Count; i++)
        {
            Transform t = tile[i].transform;
            // Entries whose transform is gone are skipped.
            Pet pet = t != null ? t.GetComponent<Pet>() : null;
            if (pet != null && OnTouchPet != null)
            {
                OnTouchPet(pet);
            }
        }
    }
}
