/*
 * A floor tile that pushes bodies standing on it in a fixed grid direction. Editor parameters
 * choose the direction and rotate the tile to match. mOver forces the controller's queued
 * direction and adds a grid movement force whose strength is Force.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P8Core;

public class PushOnOver : P8Component, ImOver
{

    public int Force=1;
    public MultiGridModel.GridPositions Direction = MultiGridModel.GridPositions.E;

    protected override void Start()
	{
        base.Start();
	}

    void _UpdateRotation()
    {
        
        // The Y angle encodes the direction: E uses 0 (also the fallback), S uses 90, W 180 and N
        // 270, each with a 90 degree tilt about X.
        switch (Direction)
        {

            default:
                transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
                break;
            case MultiGridModel.GridPositions.N:
              
                transform.rotation = Quaternion.Euler(new Vector3(90, 270, 0));
                break;
            case MultiGridModel.GridPositions.S:
              
                transform.rotation = Quaternion.Euler(new Vector3(90, 90, 0));
                break;
            case MultiGridModel.GridPositions.W:
                transform.rotation = Quaternion.Euler(new Vector3(90, 180, 0));
                break;


        }
    }

    public void mOver(GridController o)
    {

        // Controllers without a Body are left alone.
        if (o.Body)
        {
            o.Queue.ForceDirection(Direction);
            o.mAddForce(new GridMovementForce(Direction, 0.1f,Force));
        }
    }


    void mSetInitialParameters(string parameters)
    {

        string selectedMOver = GameEditor.ProcessParameters(parameters).GetParameter<string>("direction");

        // An unrecognised direction string keeps the current Direction, but the rotation is still
        // refreshed afterwards.
        switch (selectedMOver)
        {
            case "E":
                Direction = MultiGridModel.GridPositions.E; break;
            case "W":
                Direction = MultiGridModel.GridPositions.W; break;
            case "N":
                Direction = MultiGridModel.GridPositions.N; break;
            case "S":
                Direction = MultiGridModel.GridPositions.S; break;
            default:
                break;
        }

        _UpdateRotation();
    }
}
