/*
 * Keyboard harness for MeshAnimationProxy. W, A, S and D switch the active mesh view and record
 * the facing in frente and right. Y, U, I, O, P and Space play animations whose names depend on
 * that facing, each at 1f.
 */
using UnityEngine;

using P8Core;
using P8Core.P8Splines;
using P8Core.P8Animations;

public class pruebas_player : MonoBehaviour {

	protected MeshAnimationProxy	_animProxy;
	protected bool frente;
	protected bool right;

	void Start () {

		_animProxy = GetComponent<MeshAnimationProxy>();

		if(_animProxy == null) {
			Debug.LogError("No disponemos de AnimProxy component");
		}
	
	}
	
	void Update () {

		// The else-if chain handles at most one view key per frame; the animation keys below
		// follow the same rule.
		if(Input.GetKeyDown(KeyCode.A)) {
			_animProxy.ChangeActiveMesh("lateral_i");
			frente = false;
			right = false;
		}

		else if(Input.GetKeyDown(KeyCode.D)) {
			_animProxy.ChangeActiveMesh("lateral_d");
			right = true;
			frente = false;
		}

		else if(Input.GetKeyDown(KeyCode.S)) {
			_animProxy.ChangeActiveMesh("frente");
			frente = true;
			right = false;
		}

		else if(Input.GetKeyDown(KeyCode.W)) {
			_animProxy.ChangeActiveMesh("espalda");
			frente = true;
			right = false;
		}

		// Both flags start false, so until D is pressed the names without "_d" are used.
		if(Input.GetKeyDown(KeyCode.Y)) {
			if(right){
				_animProxy.Play("walk_d",1f);
			} else {
				_animProxy.Play("walk",1f);
			}
		}
		else if(Input.GetKeyDown(KeyCode.U)) {
			if(right){
				_animProxy.Play("catch_d",1f);
			} else{
				_animProxy.Play("catch",1f);
			}
		}
		else if(Input.GetKeyDown(KeyCode.I)) {
			if(frente){
				_animProxy.Play("joke",1f);
			}
			else if(right){
				_animProxy.Play("joke1_d",1f);
			}
			else {
				_animProxy.Play("joke1",1f);
			}
		}
		else if(Input.GetKeyDown(KeyCode.O)) {
			// With frente set, O plays nothing.
			if(!frente) {
				if(right){
					_animProxy.Play("joke2_d",1f);
				} else {
					_animProxy.Play("joke2",1f);
				}
			}
		}
		else if(Input.GetKeyDown(KeyCode.P)) {
			if(right){
				_animProxy.Play("dirty_d",1f);
			}
			else {
				_animProxy.Play("dirty",1f);
			}
		}
		else if(Input.GetKeyDown(KeyCode.Space)) {
			_animProxy.Play("dead",1f);
		}



	}
}
