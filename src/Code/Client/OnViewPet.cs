/*
 * Checks on a timer whether any playing pet owned by another grid controller is in straight line
 * of sight on the grid. A pet counts as visible when it shares a row or a column with this
 * object's grid position and every cell strictly between them is inside the grid and is neither a
 * hole nor static. Each visible pet raises OnPetVisible, and if none is found OnNoPet fires with
 * null. The first check runs 2 after enabling, and later checks run TimeToCheck apart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using P8Core;

public class OnViewPet : P8Component
{
    #region Fields and Properties
    public GridController _gridController;
    public GridController GridController
    {
        get
        {
            if (_gridController == null)
            {
                _gridController = GetComponent<GridController>();
            }
            return _gridController;
        }
    }

    public float TimeToCheck = 0.16f;

    public event Action<Pet> OnPetVisible;
    public event Action<Pet> OnNoPet;
    #endregion




    void OnEnable()
    {
        // Delays the first check after enabling. UpdateByTime then switches to the TimeToCheck
        // interval.
        TimeToUpdate = 2;
        ResetUpdatedTime();
    }

    protected override void UpdateByTime(float time)
    {
        base.UpdateByTime(time);

        Vector2 externalMeCurrentPosition = GridController.CurrentGridPosition;
        List<Pet> pets = PetSourcesManager.SINGLETON.PetsPlaying;
        bool anyVisible = false;

        for (int i = 0; i < pets.Count; ++i)
        {
            if (pets[i].AvatarOwner != null)
            {
                // Skips pets whose owner uses this same grid controller, so an object never sees
                // its own pet.
                if (pets[i].AvatarOwner.GridController != this.GridController)
                {
                    if (PetIsVisible(ref externalMeCurrentPosition, pets[i]))
                    {
                        anyVisible = true;
                        if (OnPetVisible != null)
                        {
                            OnPetVisible(pets[i]);
                        }
                    }
                }
            }
        }

        if (anyVisible == false)
        {
            if (OnNoPet != null)
            {
                // Fires once per check with null, and only when no pet was found visible in the
                // loop.
                OnNoPet(null);
            }
        }

        TimeToUpdate = TimeToCheck;
    }

    private bool PetIsVisible(ref Vector2 pos_GR, Pet pet)
    {
        Vector2 petPos_GR = pet.GridController.CurrentGridPosition;
        if (UTILS.SameRow(petPos_GR, pos_GR))
        {
            // Same row, so the walk runs along columns with the row fixed.
            return IsColWay(ref petPos_GR, ref pos_GR);
        }
        else if (UTILS.SameCol(petPos_GR, pos_GR))
        {
            return IsRowWay(ref petPos_GR, ref pos_GR);
        }
        return false;
    }

    private bool IsColWay(ref Vector2 petPos_GR, ref Vector2 pos_GR)
    {
        bool visible = true;

        // Example: self at column 2 and pet at column 5 gives dir 1, and columns 3 and 4 are
        // tested. With adjacent or equal columns the loop never runs and the pet stays visible.
        int dir = Math.Sign(petPos_GR.x - pos_GR.x);
        int staticRowIndex = (int)pos_GR.y;
        int startColIndex = (int)pos_GR.x + dir;
        int endColIndex = (int)petPos_GR.x;

        // Stops at the first blocking cell. The pet's own cell is never tested.
        while (visible && startColIndex != endColIndex)
        {
            visible = !IsBusy(ref startColIndex, ref staticRowIndex);
            startColIndex += dir;
        }

        return visible;
    }

    private bool IsRowWay(ref Vector2 petPos_GR, ref Vector2 pos_GR)
    {
        bool visible = true;

        // Direction is -1 toward lower rows and 1 otherwise. From row 4 to row 1, rows 3 and 2 are
        // tested.
        int dir = petPos_GR.y - pos_GR.y < 0 ? -1 : 1;
        int startRowIndex = (int)pos_GR.y + dir;
        int staticColIndex = (int)pos_GR.x;
        int endRowIndex = (int)petPos_GR.y;

        while (visible && startRowIndex != endRowIndex)
        {
            visible = !IsBusy(ref staticColIndex, ref startRowIndex);
            startRowIndex += dir;
        }

        return visible;
    }

    private bool IsBusy(ref int col, ref int row)
    {
        // Cells outside the grid count as blocking, so the grid edge hides anything beyond it.
        if (Grid.Model.IsOutOfBounds(col, row))
        {
            return true;
        }

        GridTile tile = Grid.Model[col, row];
        return tile.IsHole() || tile.IsStatic();
    
    }
}
