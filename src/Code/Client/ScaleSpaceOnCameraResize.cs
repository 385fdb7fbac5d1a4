/*
 * Scales this object in proportion to the camera's orthographic size, relative to the size and
 * local scale captured in Awake. For example, if the size goes from 5 to 10, the object doubles.
 */
using UnityEngine;

public class ScaleSpaceOnCameraResize : MonoBehaviour
{
    #region Fields and Properties

    public Camera Camera;

    private float _startOrtographicSize;
    private Vector3 _startLocalScale;

    private Transform _transform;

    #endregion




    #region MonoBehaviour

    void Awake()
    {
        _transform = transform;
        _startOrtographicSize = Camera.orthographicSize;
        _startLocalScale = transform.localScale;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _transform.localScale = _startLocalScale * Camera.orthographicSize / _startOrtographicSize;
    }

    #endregion
}
