/*
 * Teleports grid controllers that step onto an IN portal to another enabled portal with the same
 * Connector. Enabled portals are kept in a static list that the exit lookup scans. mOver sends the
 * tile under the controller an mThrow_message naming mTeleportateGridController. That method
 * checks again, notifies the controller and starts the effect, which freezes and shrinks it. An
 * alarm after TimeToScale then calls WhenScaled to move the controller, grow it back and unfreeze
 * it, and an unfreeze handler restores its scale and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(GridSetter))]
public class Portal : MonoBehaviour, ImOver
{
    public enum PortalType : int
    {
        IN = 0,
        OUT = 1
    }
    public PortalType Type;
    /// <summary>
    /// Portals with equal Connector values are paired; the editor sets it from portalID.
    /// </summary>
    public int Connector = 1;
    public bool CanBeExit = true;
    /// <summary>
    /// Only controllers whose TeleportationPower is below this value are taken: with 1, power 0
    /// teleports and power 1 does not.
    /// </summary>
    public int TeleportationAbsortionPower = 1;
    public float TimeToScale = 0.5f;

    /// <summary>
    /// Shared by every Portal. OnEnable adds a portal and OnDisable removes it, so a disabled
    /// portal is never picked as an exit.
    /// </summary>
    static List<Portal> PORTALS = new List<Portal>();

    Portal ExitPortal
    {
        get
        {
            // The cached exit is reused until it leaves PORTALS. Then the first other portal in
            // list order with the same Connector and CanBeExit set is taken, or null if there is
            // none.
            if (_portalReference == null || !PORTALS.Contains(_portalReference))
            {
                _portalReference = null;
                for (int i = 0; _portalReference == null && i < PORTALS.Count; i++)
                {
                    if (PORTALS[i] != this && Connector == PORTALS[i].Connector && PORTALS[i].CanBeExit)
                        _portalReference = PORTALS[i];
                }
            }
            return _portalReference;
        }
    }

    Portal _portalReference;

    GridSetter _gridSetter;

    GridSetter GridSetter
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

    private void mSetInitialParameters(string parameters)
    {
        Connector = GameEditor.ProcessParameters(parameters).GetParameter<int>("portalID");

    }


    void Awake()
    {
        // Reads the property so the GridSetter is cached during Awake.
        var gs = GridSetter;
    }

    void OnEnable()
    {
        if (!PORTALS.Contains(this))
        {
            PORTALS.Add(this);
        }
    }

    void OnDisable()
    {
        PORTALS.Remove(this);
    }

    public void mOver(GridController gridController)
    {

        if (CanTeleportate(gridController))
        {
            GridTile tile = Grid.Model[gridController.CurrentGridPosition];

            if (tile != null)
            {
                // The tile is asked by name to run mTeleportateGridController; the teleport itself
                // does not start in this method.
                tile.SendMessage("mThrow_message", "mTeleportateGridController");
            }
        }
    }

    void mTeleportateGridController(GridController gridController)
    {

        // Checked again on delivery; if the exit has gone or the conditions changed in between,
        // nothing happens.
        if (CanTeleportate(gridController))
        {

            gridController.SendMessage("mTeleportate", this, SendMessageOptions.DontRequireReceiver);
            TeleportateEffect(gridController);
        }

    }

    public bool CanTeleportate(GridController gridController)
    {
        // Requires an IN portal, an existing exit and enough absorption power, so an OUT portal
        // never sends.
        return gridController != null && ExitPortal != null &&
            Type == PortalType.IN && TeleportationAbsortionPower > gridController.TeleportationPower;
    }

    public void TeleportateEffect(GridController gridController)
    {
        if (gridController == null) return;

        // The controller is frozen while it shrinks to zero over TimeToScale, and an alarm of the
        // same length continues in WhenScaled.
        gridController.Freeze();
        StartCoroutine(UTILS.CoScale(gridController.transform, gridController.TransformCached.localScale, Vector3.zero, TimeToScale));
        P8Core.P8Time.TimeServer.SINGLETON.addAlarm(gridController, TimeToScale, false, WhenScaled);
    }



    private void WhenScaled(P8Core.P8Time.IAlarmData data)
    {
        // Unity's overloaded null check, which is false once this portal has been destroyed.
        if (this != null)
        {
            GridController gridController = data.owner as GridController;
            if (gridController != null && gridController.GridSetter != null) // Check if it is not already destroyed
            {
                gridController.SendMessage("mTeleportationFinished", this, SendMessageOptions.DontRequireReceiver);
                Portal exit = ExitPortal;
                if (exit != null)
                {
                    Vector2 exitPosition = exit.GridSetter.CurrentPosition;
                    // If the exit cell can't be entered, the controller stays where it was but is
                    // still grown back and unfrozen.
                    if (GridUtils.CanGoTo(gridController.GridSetter, exitPosition))
                    {

                        PortalType exitType = exit.Type;
                        // The exit is marked OUT during the move, so any CanTeleportate check on
                        // it returns false; its own type is restored straight after.
                        exit.Type = Portal.PortalType.OUT;
                        gridController.SetPosition(exit.GridSetter.CurrentPosition);
                        exit.Type = exitType;
                    }


                }
                StartCoroutine(UTILS.CoScale(gridController.transform, gridController.transform.localScale, Vector3.one, TimeToScale));
                // The handler sets scale to exactly one once the controller is unfrozen, then
                // removes itself so it runs once per teleport.
                gridController.OnUnFreeze += teletransportingObject_OnUnFreeze;
                gridController.UnFreeze(TimeToScale);

            }

        }
    }

    void teletransportingObject_OnUnFreeze(object owner)
    {
        var gridControllerOnwer = (owner as GridController);
        if (gridControllerOnwer != null)
        {
            gridControllerOnwer.OnUnFreeze -= teletransportingObject_OnUnFreeze;

            gridControllerOnwer.transform.localScale = Vector3.one;

        }
    }
}
