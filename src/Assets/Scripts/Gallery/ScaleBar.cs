/*
 * On Start, scales the object from StartBar to EndBar over TimeToScale seconds, 0.5 by default.
 */
using UnityEngine;
using P8Core.P8Time;

public class ScaleBar : P8Core.P8Component
{

	public Vector3 StartBar;
    public Vector3 EndBar;
	public float TimeToScale = 0.5f;

    // Use this for initialization
    protected override void Start()
	{
		base.Start();
		StartCoroutine(UTILS.CoScale(this.transform, StartBar, EndBar, TimeToScale));
	}

}
