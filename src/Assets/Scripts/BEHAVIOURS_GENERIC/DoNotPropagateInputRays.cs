using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

/// <summary>
/// This behaviour allow a specific camera to be the only one raycasting the world. 
/// </summary>
public class DoNotPropagateInputRays : P8Component
{
	/// <summary>
	/// The camera you want to be the only one raycasts.
	/// </summary>
	public Camera CameraIsolated;

	#region Component implementation
	protected override void Start ()
	{
		base.Start ();
		// All cameras are disabled before CameraIsolated is re-enabled. Destroying this component
		// re-enables every camera, not only the ones enabled before.
		InputServer.SINGLETON.DisableAllCameras ();
		InputServer.SINGLETON.EnableCamera (CameraIsolated);
	}

	protected override void OnDestroy ()
	{
		InputServer.SINGLETON.EnableAllCameras ();
		base.OnDestroy ();
	}
	#endregion
}
