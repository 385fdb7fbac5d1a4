using System;
using System.Collections.Generic;
using UnityEngine;
using P8Core.P8GUI;

namespace P8Core.P8Input
{
	/// <summary>
	/// The game's input. Each frame it reads the finger (the mouse), raycasts from its screen point through the enabled
	/// cameras, the one drawn on top first, and calls the components of the object hit: its IButtons are pressed and
	/// tapped (or cancelled when the finger leaves the screen elsewhere), its IFingerSliders follow the drag. The back
	/// key (Escape) asks the OnEscapePressed handlers, the last subscribed first, until one manages it.
	/// </summary>
	public class InputServer : P8Component
	{
		public delegate void EscapeHandler(ref bool managed);

		/// <summary>Pixels the finger must move for a movement to be delivered.</summary>
		const float MOVEMENT_THRESHOLD = 5f;

		static InputServer _instance = null;

		bool _activated = true;
		bool _allCamerasEnabled = true;
		readonly List<Camera> _exceptions = new List<Camera>();
		Press _press = null;
		Vector2 _lastPoint;
		IButton[] _buttons = new IButton[0];
		IFingerSlider[] _sliders = new IFingerSlider[0];

		public event EscapeHandler OnEscapePressed;

		public static InputServer SINGLETON {
			get { return _instance; }
		}

		/// <summary>True while a finger is on the screen.</summary>
		public bool Pressing {
			get { return _press != null; }
		}

		/// <summary>While false, nothing is delivered; a press in course is cancelled.</summary>
		public bool Activated {
			get { return _activated; }
			set {
				_activated = value;
				if (!_activated && _press != null)
					Cancel();
			}
		}

		void Awake()
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}

		#region CAMERAS
		public void EnableAllCameras()
		{
			_allCamerasEnabled = true;
			_exceptions.Clear();
		}

		public void DisableAllCameras()
		{
			_allCamerasEnabled = false;
			_exceptions.Clear();
		}

		public void EnableCamera(Camera camera)
		{
			SetCamera(camera, true);
		}

		public void DisableCamera(Camera camera)
		{
			SetCamera(camera, false);
		}

		void SetCamera(Camera camera, bool enabled)
		{
			_exceptions.Remove(camera);
			if (enabled != _allCamerasEnabled)
				_exceptions.Add(camera);
		}

		bool IsCameraEnabled(Camera camera)
		{
			return _allCamerasEnabled != _exceptions.Contains(camera);
		}

		/// <summary>The object under the screen point, through the enabled cameras, the one drawn on top first.</summary>
		GameObject Raycast(Vector2 point)
		{
			List<Camera> cameras = new List<Camera>(Camera.allCameras);
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
			foreach (Camera camera in cameras) {
				if (!IsCameraEnabled(camera) || !camera.pixelRect.Contains(point))
					continue;
				RaycastHit hit;
				if (Physics.Raycast(camera.ScreenPointToRay(point), out hit, camera.farClipPlane, camera.cullingMask))
					return hit.collider.gameObject;
			}
			return null;
		}
		#endregion

		protected override void Update()
		{
			base.Update();
			if (!_activated)
				return;
			if (Input.GetKeyDown(KeyCode.Escape))
				Escape();

			Vector2 point = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
				Down(point);
			else if (_press != null && Input.GetMouseButton(0))
				Move(point);
			else if (_press != null)
				Up(point);
		}

		void Escape()
		{
			if (OnEscapePressed == null)
				return;
			Delegate[] handlers = OnEscapePressed.GetInvocationList();
			bool managed = false;
			for (int i = handlers.Length - 1; i >= 0 && !managed; i--)
				((EscapeHandler)handlers[i])(ref managed);
		}

		void Down(Vector2 point)
		{
			GameObject target = Raycast(point);
			_press = new Press(target);
			_lastPoint = point;
			_buttons = target != null && P8Button.CanBePressed(target) ? target.GetInterfaces<IButton>() : new IButton[0];
			_sliders = target != null ? target.GetInterfaces<IFingerSlider>() : new IFingerSlider[0];
			Press press = _press;
			foreach (IButton button in _buttons)
				button.mButtonDown(press);
			foreach (IFingerSlider slider in _sliders)
				slider.mButtonDown(press);
		}

		void Move(Vector2 point)
		{
			if ((point - _lastPoint).magnitude < MOVEMENT_THRESHOLD)
				return;
			MovementStruct movement = new MovementStruct(_lastPoint, point);
			_lastPoint = point;
			foreach (IFingerSlider slider in _sliders)
				slider.mMovement(movement);
		}

		/// <summary>The finger left the screen: the sliders are released, and the buttons tapped when it is still over them.</summary>
		void Up(Vector2 point)
		{
			Press press = _press;
			IButton[] buttons = _buttons;
			IFingerSlider[] sliders = _sliders;
			Forget();
			foreach (IFingerSlider slider in sliders)
				slider.mButtonRelease();
			bool over = press.Target != null && Raycast(point) == press.Target;
			foreach (IButton button in buttons) {
				if (over)
					button.mButtonUp(press);
				else
					button.mButtonRelease();
			}
		}

		void Cancel()
		{
			IButton[] buttons = _buttons;
			IFingerSlider[] sliders = _sliders;
			Forget();
			foreach (IFingerSlider slider in sliders)
				slider.mButtonRelease();
			foreach (IButton button in buttons)
				button.mButtonRelease();
		}

		void Forget()
		{
			_press = null;
			_buttons = new IButton[0];
			_sliders = new IFingerSlider[0];
		}
	}
}
