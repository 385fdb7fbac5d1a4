/*
 * Starts one UTILS.CoPosition coroutine on Start, from the local position to that position plus
 * TranslateVector, passing Time.
 */
using UnityEngine;
using P8Core.P8Time;


public class TranslateOnEnable : MonoBehaviour {

	public float Time = 20;
	public Vector3	TranslateVector = new Vector3(0,0,0);

	void Start () {
		StartCoroutine(UTILS.CoPosition(transform,transform.localPosition,transform.localPosition+TranslateVector,Time,null,null));
	}
}
