/*
 * Area push triggered when the car is stopped by the user. With ScaleOnPush the object grows to
 * 1.5x over one second, then an alarm shrinks it back and fires the push. Otherwise pet ropes are
 * reset and the push fires at once. The push sends a force and a knock-out message to every cell
 * in the same row or column within Area cells, then plays a particle at the centre. Absorbing
 * objects receive their own Push.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class Push : P8Component, IAsorbable
{
    public string PrefabParticlePush;

    /// <summary>
    /// Reach in cells along each of the four directions from the car's cell.
    /// </summary>
    public int Area = 2;

    public int Force = 3;

    ICar _iCar;
    Avatar _avatar;
    
    public bool ScaleOnPush = true;

    private ICar ICar
    {
        get
        {
            if(_iCar == null)
            {
                _iCar = P8Utils.GetInterface<ICar>(this);
            }
            return _iCar;
        }
    }

    private Avatar AvatarOwner
    {
        get
        {
            if (_avatar == null)
            {
                _avatar = GetComponent<Avatar>();
            }
            return _avatar;
        }
    }

    void OnEnable()
    {
        ICar.OnStopByUser += ICar_OnStopByUser;
    }

    void OnDisable()
    {
        ICar.OnStopByUser -= ICar_OnStopByUser;
    }

    void ICar_OnStopByUser(ICar owner)
    {
        if (ScaleOnPush)
        {
            // Scaling mode defers the push by one second through PreparePush.
            PreparePush();
        }
        else
        {
            if (AvatarOwner.HasPet)
            {
                for (int i = 0; i < AvatarOwner.Pets.Count; i++)
                {
                    // Resets every pet rope's row before pushing in the non-scaling mode.
                    AvatarOwner.Pets[i].Rope.UpdateRow(0, 0f);
                }
            }
            DoThePush();
        }
    }

    public bool D_Pushhhhhh;
    public MultiGridModel.GridPositions Direction;

    private void PreparePush()
    {

        // Coroutines cannot start on an inactive object, so an inactive car neither scales nor
        // pushes.
        if (gameObject.activeSelf)
        {
            StartCoroutine(UTILS.CoScale(transform, Vector3.one, Vector3.one * 1.5f, 1f));
            TimeServer.SINGLETON.addAlarm(this, 1f, false, OnReadyToPush, true);
        }
    }

    private void OnReadyToPush(IAlarmData data)
    {
        // Unity's overloaded comparison makes this false once the component is destroyed, guarding
        // an alarm that fires afterwards.
        if(this != null)
        {
            StartCoroutine(UTILS.CoScale(transform, Vector3.one * 1.5f, Vector3.one, .2f));
            DoThePush();
        }
    }

    private void DoThePush()
    {

        Vector2 tileCoords = ICar.GridController.CurrentGridPosition;

        // Scans the square of side 2 * Area + 1 but keeps only the cross through the centre,
        // skipping the centre itself. Area 2 gives 8 cells, 2 in each direction.
        for (int autoX = -Area; autoX <= Area; autoX++)
        {
            int _x = (int)tileCoords.x + autoX;
            for (int autoY = -Area; autoY <= Area; autoY++)
            {
                int _y = (int)tileCoords.y + autoY;
                Vector2 _ahead = new Vector2(_x, _y);
                if (!UTILS.SamePosition(_ahead, tileCoords))
                {
                    if (_x == (int)tileCoords.x || _y == (int)tileCoords.y)
                    {
                        // Direction from the car to the cell, so each target is pushed away from
                        // the centre.
                        Direction = (MultiGridModel.GridPositions)GridUtils.GetDirection(tileCoords, _ahead);
                        Pushhh(_ahead, Direction, Force);
                        Grid.Model.SendMessage(transform, _ahead, Knuckeable.KnockOutMessageName, AvatarOwner);
                    }
                }
            }
        }
        ParticlesServer.SINGLETON.PlayAndReleaseParticle(PrefabParticlePush, Grid.Model.FromGridToWorld(tileCoords), false, -1);
    }

    public static void Pushhh(Vector2 pos_GS, MultiGridModel.GridPositions direction, int force)
    {
        // Delivers mAddForce to whatever stands on the cell, with the given direction and force
        // and a 0.1 value.
        Grid.Model.SendMessage(pos_GS, "mAddForce", new GridMovementForce(direction, 0.1f, force));
    }

    protected override void OnDestroy()
    {
        // Restores normal scale in case destruction happens mid-scale.
        transform.localScale = Vector3.one;
        base.OnDestroy();
    }

    /// <summary>
    /// Gives the absorber a Push if it has none, copying only the particle name, so its Area, Force
    /// and ScaleOnPush keep their defaults.
    /// </summary>
    public void mAbsorb(Absorb absorber)
    {
        Push anotherPush = absorber.GetComponent<Push>();
        if (anotherPush == null)
        {
            anotherPush = absorber.gameObject.AddComponent<Push>();
            anotherPush.PrefabParticlePush = PrefabParticlePush;
        }
    }
}
