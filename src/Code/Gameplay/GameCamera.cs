/*
 * Orthographic game camera that sizes itself to the grid and keeps its x and z over the player's
 * avatar, clamped to a rectangle derived from LimitCols and LimitRows. Initialize must run before
 * Update does anything: it stores the avatar, sets the orthographic size, computes world units per
 * pixel and builds the four corner points that Update clamps against. GoToPoint glides the camera
 * to a target through the COGo coroutine. The _travelling flag is shared by _Go, COGo, COFollow,
 * _Follow and OnEnable, and while it is set new glide requests are ignored.
 */
using UnityEngine;
using System.Collections;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Movements;
using System.Collections.Generic;
using P8Core.P8Input;

public class GameCamera : P8Component, IFingerSlider
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so SINGLETON is null before any camera wakes and
    /// after it is destroyed.
    /// </summary>
    static GameCamera _instance;
    public static GameCamera SINGLETON
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
    protected override void OnDestroy()
    {
        _instance = null;
        base.OnDestroy();
    }

    public bool FollowAlways;
    public float TimeToFollow = 2f;
    public bool WorksWithMargins = true;
    public float MarginScreenPercent = .8f;

    /// <summary>
    /// Null means no avatar to follow: Initialize then fits the whole grid and Update returns at
    /// once.
    /// </summary>
    Avatar _playersAvatar;
    Bounds _bounds;
    bool _travelling;
    float _distancePerPixel = 1f;
    Press _press;



    public int LimitCols;
    public int LimitRows;

    /// <summary>
    /// Grid corners of the follow area in world space: A and D hold the low x, B and C the high x,
    /// A and B the high grid row, C and D the low grid row.
    /// </summary>
    Vector3 _pointA;
    Vector3 _pointB;
    Vector3 _pointC;
    Vector3 _pointD;

	Transform _transform;
	public Transform TransformCached
	{
		get
		{
			if(_transform == null)
			{
				_transform = GetComponent<Transform>();
			}
			return _transform;
		}
	}

    protected override void Start()
    {
        base.Start();
	}

    Vector3 _pos_WS;

    /// <summary>
    /// Either fits the whole grid on screen (no avatar) or keeps the current size (with an avatar),
    /// then derives pixel size and clamp limits, which depend on the final orthographic size.
    /// </summary>
    public void Initialize(Avatar avatar, Grid grid)
    {
        _playersAvatar = avatar;

        if (_playersAvatar == null)
        {
            // Example: TileSize 1, 10 rows, 16 cols gives height 10 and width 16, so
            // orthographicSize becomes 5, half the grid height, and the full height fits
            // vertically.
            float height = grid.GridModel.TileSize * grid.Rows;
            float width = grid.GridModel.TileSize * grid.Cols;

            if (height <= width)
            {
                GetComponent<Camera>().orthographicSize = height / 2f;
            }
            else
            {
                // A grid taller than wide is fitted by width instead: 20 rows and 10 cols at
                // aspect 0.5 give (10 / 2) / 0.5 = 10.
                GetComponent<Camera>().orthographicSize = ((width / 2f) / GetComponent<Camera>().aspect);
            }
        }
        else
        {
            Resolution scRes = Screen.currentResolution;
            float realHeight = scRes.height;
            float inches = realHeight / ScreenDPI;
            float finalSize = ((GetComponent<Camera>().orthographicSize * (inches)) / inches);
            GetComponent<Camera>().orthographicSize = finalSize;
        }

        // World units covered by one screen pixel vertically, since the visible height is twice
        // the orthographic size: size 5 on a 1000-pixel-high screen gives 0.01.
        _distancePerPixel = GetComponent<Camera>().orthographicSize * 2f / Screen.currentResolution.height;
        SetLimits();
    }

	private float ScreenDPI
	{
		get
		{
			// Screen.dpi is 0 when the platform cannot report it, so anything below 1 falls back
			// to 120.
			return Screen.dpi < 1 ? 120 : Screen.dpi;
		}
	}

    /// <summary>
    /// Builds the clamp rectangle in grid coordinates and converts it to world space. On an axis
    /// with at most twice its limit in cells, every corner sits on the middle cell, which pins the
    /// camera there. Example: 20 cols and LimitCols 4 give x from 4 to 20 - 4 - 1 = 15, while 6
    /// rows and LimitRows 4 put every y at 3.
    /// </summary>
    private void SetLimits()
    {
        Vector2 A, B, C, D;

        if (Grid.Model.Cols <= LimitCols * 2)
        {
            A.x = Grid.Model.Cols / 2;
            B.x = Grid.Model.Cols / 2;
            C.x = Grid.Model.Cols / 2;
            D.x = Grid.Model.Cols / 2;
        }
        else
        {
            A.x = LimitCols;
            B.x = Grid.Model.Cols - LimitCols - 1;
            C.x = Grid.Model.Cols - LimitCols - 1;
            D.x = LimitCols;
        }

        if (Grid.Model.Rows <= LimitRows * 2)
        {
            A.y = Grid.Model.Rows / 2;
            B.y = Grid.Model.Rows / 2;
            C.y = Grid.Model.Rows / 2;
            D.y = Grid.Model.Rows / 2;
        }
        else
        {
            A.y = Grid.Model.Rows - LimitRows - 1;
            B.y = Grid.Model.Rows - LimitRows - 1;
            C.y = LimitRows;
            D.y = LimitRows;
        }

        _pointA = Grid.Model.FromGridToWorld(A);
        _pointB = Grid.Model.FromGridToWorld(B);
        _pointC = Grid.Model.FromGridToWorld(C);
        _pointD = Grid.Model.FromGridToWorld(D);
    }

    /// <summary>
    /// A travel still flagged when the component is enabled is cleared first, because _Go refuses
    /// new requests while it is set. The trip then restarts toward the avatar's current grid cell,
    /// which needs a non-null avatar.
    /// </summary>
    void OnEnable()
    {
        if (_travelling)
        {
            _travelling = false;
            GoToPoint(_playersAvatar.GridController.CurrentGridPosition);
        }
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (_playersAvatar == null)
        {
            return;
        }
        // Clamps the avatar's position to the limits, using A.x to C.x for x and D.z to B.z for z,
        // then copies it into the camera while keeping the camera's own height.
        Vector3 followPos_WS = _playersAvatar.TransformCached.position;
        if (followPos_WS.x < _pointA.x)
        {
            followPos_WS.x = _pointA.x;
        }
        else if(followPos_WS.x > _pointC.x)
        {
            followPos_WS.x = _pointC.x;
        }
        if (followPos_WS.z < _pointD.z)
        {
            followPos_WS.z = _pointD.z;
        }
        else if (followPos_WS.z > _pointB.z)
        {
            followPos_WS.z = _pointB.z;
        }

        _pos_WS.x = followPos_WS.x;
        _pos_WS.y = TransformCached.position.y;
        _pos_WS.z = followPos_WS.z;
        TransformCached.position = _pos_WS;
    }

    /// <summary>
    /// Rounds toward zero to a whole number of pixels' worth of world units: with 0.01 per pixel,
    /// 1.237 becomes 1.23.
    /// </summary>
    private float Ceil(float value)
    {
        return (int)(value / _distancePerPixel) * _distancePerPixel;
    }

    #region PUBLIC INTERFACE
    public void FollowAvatar()
    {
        _Follow();
    }

    /// <summary>
	/// Goes to point. You must provide a Vector 3
	/// </summary>
	/// <param name="position_WS">Position_ws.</param>
	public void GoToPoint(Vector3 position_WS)
	{
		// Keeps the camera's current height so the glide moves it only across the plane.
		position_WS.y = transform.position.y;
		_Go(position_WS);
	}

	/// <summary>
	/// Goes to point. You must provide a Vector 2
	/// </summary>
	/// <param name="position_GS">Position_gs.</param>
	public void GoToPoint(Vector2 position_GS)
	{
		// Grid coordinates are converted to world space, then handled like the world-space
		// overload.
		Vector3 worldPosition_WS = Grid.Model.FromGridToWorld(position_GS);
		GoToPoint(worldPosition_WS);
	}	
	#endregion




	/// <summary>
	/// While a glide is running, further requests are dropped, not queued. COGo clears the flag
	/// when it ends.
	/// </summary>
	private void _Go(Vector3 target_WS)
    {
        if (!_travelling)
        {
            _travelling = true;
            StartCoroutine(COGo(transform, target_WS, .4f));
        }
    }

	/// <summary>
	/// Jumps straight onto the avatar's x and z at the camera's own height and clears the travel
	/// flag.
	/// </summary>
	private void _Follow()
	{
		_travelling = false;
		transform.position = new Vector3(_playersAvatar.transform.position.x, transform.position.y, _playersAvatar.transform.position.z);
	}

    /// <summary>
    /// Moves linearly from the start to the target over timeToGo seconds of TimeServer time, then
    /// snaps exactly onto the target, because the last frame's step usually stops short. Example:
    /// distance 4 and 0.4 seconds put the camera 2 units along at 0.2 seconds. The parameter hides
    /// the component's own transform.
    /// </summary>
    public IEnumerator COGo(Transform transform, Vector3 target_WS, float timeToGo)
    {
        Vector3 start_WS = transform.position;
        Vector3 direction = target_WS - start_WS;
        float distance = direction.magnitude;
        direction.Normalize();

        float inverseTimeToGo = 1f / timeToGo;
        float _accumTime = 0f;
        while (_accumTime < timeToGo)
        {
            transform.position = start_WS + (direction * distance * _accumTime * inverseTimeToGo);

            _accumTime += TimeServer.DeltaTime;
            yield return null;
        }
        transform.position = target_WS;

        _travelling = false;
        yield return null;
    }

	/// <summary>
	/// Each frame closes a growing share of the remaining gap to the followed transform's current
	/// position (share = elapsed / timeToGo) at the starting height. At the end it snaps onto the
	/// target and clears the travel flag.
	/// </summary>
	public IEnumerator COFollow(Transform transform, Transform following, float timeToGo)
	{
		Vector3 direction = following.position - transform.position;
		float Y = transform.position.y;
        
		float inverseTimeToGo = 1f / timeToGo;
		float _accumTime = 0f;
		while(_accumTime < timeToGo)
		{
			Vector3 target_WS = following.position;
			target_WS.y = Y;
			direction = target_WS - transform.position;
			transform.position = transform.position + (direction * _accumTime * inverseTimeToGo);

			_accumTime += TimeServer.DeltaTime;
            yield return null;
        }
		transform.position = new Vector3(following.position.x, Y, following.position.z);

		_travelling = false;
        yield return null;
    }


	/// <summary>
	/// Stores the current press from the finger slider; a release sets it back to null.
	/// </summary>
	public void mButtonDown(Press press)
	{
		_press = press;
	}

    public void mButtonRelease()
    {
        _press = null;
    }

	public void mMovement(MovementStruct movement)
	{
	}
}
