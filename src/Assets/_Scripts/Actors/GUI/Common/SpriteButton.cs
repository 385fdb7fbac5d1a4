/*
 * Shows a sprite button's selected state by scale: selected uses the _scale field, unselected the
 * scale the object had at Start.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Input;
using P8Core.P8Time;
using P8Core.P8Sound;
using P8Core.P8Renderer;
using P8Core.P8GUI;
using P8Core.P8Messaging;


public class SpriteButton: P8Component {
	public Vector3 _scale;
	public bool _isSelected;
	protected Vector3 _defaultScale;

	protected override void Start() {
		base.Start();
		// Captured before _scale is applied, so deselecting always returns to the scene's own
		// scale.
		_defaultScale = transform.localScale;

		if (_isSelected)
			transform.localScale = _scale;
		
	}

	private void OnButtonPressed(bool click) {
		if (click)
			transform.localScale = _scale;
		else
			transform.localScale = _defaultScale;
		_isSelected = click;
	}
}
