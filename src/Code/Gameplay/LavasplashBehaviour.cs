/*
 * Moving lava splash driven by a GridController and PacmanMovement. mLavasplashGo places it on a
 * start cell, records who launched it and tries to move in a direction. Each successful grid step
 * cleans the target tile for a player invoker or dirties it for anyone else. A failed start or an
 * impossible move returns the object to its factory.
 */
using UnityEngine;

public class LavasplashBehaviour : MonoBehaviour
{
    public PacmanMovement PacmanMovement;
    /// <summary>
    /// Filled on first access from this object's GridController if not assigned.
    /// </summary>
    public GridController _gridController;
    Avatar _invoker;
    public GridController GridController
    {
        get
        {
            if(_gridController == null)
            {
                _gridController = GetComponent<GridController>();
            }
            return _gridController;
        }
    }

    void OnEnable()
    {
        GridController.OnGridEndMovement += GridController_OnGridEndMovement;
        GridController.OnGridImpossibleMovement += GridController_OnGridImpossibleMovement;
    }

    void OnDisable()
    {
        GridController.OnGridEndMovement -= GridController_OnGridEndMovement;
        GridController.OnGridImpossibleMovement -= GridController_OnGridImpossibleMovement;
    }

    void GridController_OnGridImpossibleMovement(GridMovementModel movement)
    {
        DestroyLavasplash();
    }

    void GridController_OnGridEndMovement(GridMovementModel movement)
    {
        // Tiles are indexed by the truncated grid coordinates of the target. _invoker must already
        // be set by mLavasplashGo.
        if(movement.Success)
        {
            Vector2 target_GS = movement.Target_GS;
            if(_invoker.IsPlayer)
            {
                Grid.SINGLETON.Tiles[(int)target_GS.x, (int)target_GS.y].Clean(_invoker, true);
            }
            else
            {
                Grid.SINGLETON.Tiles[(int)target_GS.x, (int)target_GS.y].Dirty(_invoker);
            }
        }
    }
    public struct LavasplashMovement
    {
        public MultiGridModel.GridPositions Direction;
        public Vector2 StartPosition;
        public Avatar Invoker;
    }

    /// <summary>
    /// Position is set before moving so the direction check starts from the launch cell. If the
    /// first move is refused, the splash is released at once.
    /// </summary>
    private void mLavasplashGo(LavasplashMovement movement)
    {
        GridController.GridSetter.mSet(movement.StartPosition);
        _invoker = movement.Invoker;
        if(!PacmanMovement.TryToGoToDirection(movement.Direction))
        {
            DestroyLavasplash();
        }
    }

    private void DestroyLavasplash()
    {
        P8Utils.FactoryRelease(gameObject);
    }
}
