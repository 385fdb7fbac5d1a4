/*
 * Moves the map camera in the x-z plane, either tracking a target transform or following finger
 * drags. Each frame, a set target pins the camera to the target's x and z, and Trunk clamps that
 * to the map rectangle. Without a target, a drag moves the camera opposite to the finger, within
 * the map plus a margin. Dragging works only while the screen touch reported through the
 * IFingerSlider callbacks is held and the game is not paused. Once the drag ends, Recolocate eases
 * the camera back inside the map.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;

public class MapCameraMovement : MonoBehaviour, IFingerSlider
{
	public float            m_MoveSpeed = 1.0f;				// Speed of the movement
    public float            m_MinimumMoveThreshold = 1f;
    /// <summary>
    /// The map spans x from 0 to m_MapSize.x and z from -m_MapSize.y to 0.
    /// </summary>
    public Vector2          m_MapSize = Vector2.one;        // Size of the map -- the camera must not exit this map
    public Vector2          m_MoveLimit = Vector2.one;        // Size of the map limit before recolocate
    public bool RestrictAxis_Y = false;
    public bool RestrictAxis_X = false;
    private Transform		m_Transform;					// Transform component
    private Camera          m_CameraComp;                   // Camera component

    private bool            _screenTouched; 
    private Vector3		    m_OldPos = Vector3.zero;		// Saves old position of the mouse/touch

    private Transform       _following;     // Gameobject like a target to camera following

    void Awake()
    {
		// Lets touches drive the mouse button and position checks used in Update.
		Input.simulateMouseWithTouches = true;
	
		m_Transform	    = transform;
        m_CameraComp    = GetComponent<Camera>();   
    }

    void Update()
    {
        var currentPos = m_Transform.position;

        // Move the target
        if (_following != null)
        {
            currentPos = new Vector3(_following.transform.position.x, m_Transform.position.y, _following.transform.position.z);
            Trunk(ref currentPos);

            m_Transform.position = currentPos;
        }

        if (RestrictAxis_Y)
        {
            // Clamps z into the map's range of -m_MapSize.y to 0 on every frame.
            currentPos.z = currentPos.z > 0 ? 0 :
                           currentPos.z < -m_MapSize.y ? -m_MapSize.y : currentPos.z;
            m_Transform.position = currentPos;
        }

        if (_following == null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The press frame only records the start point, so the first drag frame measures
                // its delta from it.
                m_OldPos = m_CameraComp.ScreenToViewportPoint(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0) && !TimeServer.SINGLETON.IsGamePaused
                && _screenTouched)
            {
                // Viewport deltas are fractions of the screen, scaled by m_MoveSpeed; viewport y
                // drives world z.
                Vector3 moveThePos = m_CameraComp.ScreenToViewportPoint(Input.mousePosition) - m_OldPos;
                m_OldPos = m_CameraComp.ScreenToViewportPoint(Input.mousePosition);

                Vector3 position = m_Transform.position;

                moveThePos.x = RestrictAxis_X ? 0 : moveThePos.x;
                moveThePos.z = RestrictAxis_Y ? 0 : moveThePos.z;
                moveThePos *= m_MoveSpeed;

                // Each axis is checked on its own: with m_MapSize.x 10 and m_MoveLimit.x 1, x must
                // stay strictly between -1 and 11, and a step past that is dropped for that frame.
                if ((position.x - moveThePos.x) > (-m_MoveLimit.x)
                    && (position.x - moveThePos.x) < (m_MapSize.x + m_MoveLimit.x))
                {
                    position.x -= moveThePos.x;
                }
             

                if ((position.z - moveThePos.y) < m_MoveLimit.y
                    && (position.z - moveThePos.y) > -(m_MapSize.y + m_MoveLimit.y))
                {
                    position.z -= moveThePos.y;
                }

                m_Transform.position = position;
            }
            else
            {
                // Runs on every frame without an active drag, including a held touch while paused
                // or untracked.
                Recolocate(ref currentPos);
                m_Transform.position = currentPos;
            }
        }
    }

    public void Following(Transform transform)
    {
        // Snaps at once to the clamped target; passing null hands control back to dragging.
        _following = transform;
        if(_following != null)
        {
            var currentPos = new Vector3(_following.transform.position.x, m_Transform.position.y, _following.transform.position.z);
            Trunk(ref currentPos);
            m_Transform.position = currentPos;
        }
    }

    public void EnableSlider(bool enable)
    {
    }

    /// <summary>
    /// Garante que se a camera sair da área do mapa, coloca-a de volta.
    /// </summary>
    /// <param name="currentPos"></param>
    private void Recolocate(ref Vector3 currentPos)
    {
        if (currentPos.x < 0 
            || currentPos.x > m_MapSize.x)
        {
            if (currentPos.x < 0)
            {
                // Eases back at m_MoveSpeed units per second: speed 1 at 0.02 s per frame moves
                // 0.02 per frame until the camera is back inside.
                currentPos.x += Time.deltaTime * m_MoveSpeed;
            }
            else
            {
                currentPos.x -= Time.deltaTime * m_MoveSpeed;
            }
        }

        if (currentPos.z > 0 
            || currentPos.z < -m_MapSize.y)
        {

            if (currentPos.z > 0)
            {
                currentPos.z -= Time.deltaTime * m_MoveSpeed;
            }
            else
            {
                currentPos.z += Time.deltaTime * m_MoveSpeed;
            }
        }

    }

    /// <summary>
    /// Hard clamp to the map rectangle, used only for target tracking.
    /// </summary>
    private void Trunk(ref Vector3 currentPos)
    {
        if (currentPos.x < 0)
        {
            currentPos.x = 0;
        }
        else if (currentPos.x > m_MapSize.x)
        {
            currentPos.x = m_MapSize.x;
        }
        
        if (currentPos.z > 0)
        {
            currentPos.z = 0;
        }
        else if (currentPos.z < -m_MapSize.y)
        {
            currentPos.z = -m_MapSize.y;
        }
    }

    #region IFingerSlider implementation
    public void mButtonDown(P8Core.P8Input.Press press)
    {
        _screenTouched = true;
    }

    public void mButtonRelease()
    {
        _screenTouched = false;
    }

    public void mMovement(MovementStruct movement)
    {
        
    }
    #endregion
}
