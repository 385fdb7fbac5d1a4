/*
 * Shifts this object by the camera's per-frame movement, scaled per axis: x by _paralaxSpeed.x, z
 * by _paralaxSpeed.y, and vertical movement dropped. The camera position is stored again every
 * frame, so only the newest delta is applied.
 */
using UnityEngine;
using P8Core;

public class Paralax :P8Component{


        public Camera _target;
        public Vector2 _paralaxSpeed;

        protected Vector3 _cameraPosition;


        protected override void Start(){
		_cameraPosition = _target.transform.position;
        }
        protected override void Update()
        {
		var delta = _target.transform.position - _cameraPosition ;
		delta.x *= _paralaxSpeed.x;
		delta.z *= _paralaxSpeed.y;
		delta.y = 0;

		_cameraPosition = _target.transform.position;
		this.transform.position+= delta;
        }
}
