/*
 * Rotates this object about one chosen axis in response to mouse drags in the editor or
 * single-finger touches on devices, with momentum after release and a spring back into an angle
 * range. ProcessMouse and ProcessTouches set axisIncrement and the drag flags each frame. Damp
 * turns the drag state into a speed factor, and Update multiplies the two and applies the
 * rotation. A press that lands on the UI never starts a rotation.
 */
using UnityEngine;

class Tellurion : MonoBehaviour {

    /// <summary>
    /// These limits are in degrees on the local angle about rotateAxis. Buffer_Rotate is how far
    /// past either limit the object may go before any further outward motion stops.
    /// </summary>
    public float Max_Rotate = 2.8f;
    public float Min_Rotate = -14f;
	
	public float Buffer_Rotate = 5f;
	
    public float speed = 1f;

	[HideInInspector]
	public float dampSpeed = 1f;
 
    public float damp  = 2f;
    public float rollBackSpeed = 4;

    public bool IsRoateLocal = false;

    public RotateAxis rotateAxis;
    /// <summary>
    /// Start sets this from rotateAxis, so changing rotateAxis later does not change the direction
    /// of rotation.
    /// </summary>
    private Vector3 rotateAxisV = Vector3.right;

    private bool onDrag = false;

    /// <summary>
    /// Holds the input delta of the latest drag frame. It is kept after release and sets both the
    /// direction and the decay rate of the momentum.
    /// </summary>
    private float axisIncrement = 0f;

    private Transform cacheTransform;

    public enum RotateAxis { X, Y ,Z}

    public enum RotateStaus { None,Start}
    private RotateStaus rotateStatus = RotateStaus.None;

    private float touchDragThreshold = 10f;
    private float touchDeltaValid = 0.1f;

    private Vector2 touchTotalDeltaVector = Vector2.zero;



    void Awake()
    {
        cacheTransform = gameObject.transform;
    }

    void Start()
    {
        if (rotateAxis == RotateAxis.X)
        {
            rotateAxisV = Vector3.right;
        }
        else if (rotateAxis == RotateAxis.Y)
        {
            rotateAxisV = Vector3.up;
        }
        else if (rotateAxis == RotateAxis.Z)
        {
            rotateAxisV = Vector3.forward;
        }
    }

    /// <summary>
    /// While dragging, this returns speed in the editor, or speed times three times the frame time
    /// on devices. After release the factor shrinks each frame by damp times frame time divided by
    /// the last increment, so a faster flick lasts longer. For damp 2, a 0.02 s frame and an
    /// increment of 0.5, it drops by 0.08 per frame until it reaches zero.
    /// </summary>
    public float Damp()
    {
        if (onDrag)
        {
            if (Application.isEditor)
            {
                dampSpeed = speed;
            }
            else
            {
                dampSpeed = speed * 3 * Time.deltaTime;
            }
            return dampSpeed;
        }
        if (dampSpeed > 0 && Mathf.Abs(axisIncrement) > float.Epsilon)
        {
            dampSpeed -= damp * Time.deltaTime / Mathf.Abs(axisIncrement);
        }
        else
        {
            dampSpeed = 0;
        }    


        return dampSpeed;
    }


    public void Update()
    {
        if (Application.isEditor)
        {
            ProcessMouse();
        }
        else
        {
            // 触摸事件处理
            ProcessTouches();
        }

        float deltaValue = -axisIncrement * Damp();
        // The limits are checked on the local angle about rotateAxis. Unity gives 0 to
        // 360, so values above 300 are taken as negative; for example, 346 becomes -14.
        Vector3 localAngles = cacheTransform.localEulerAngles;
        float z = rotateAxis == RotateAxis.X ? localAngles.x : (rotateAxis == RotateAxis.Y ? localAngles.y : localAngles.z);
        if (z > 300)
        {
            z -= 360;
        }

        // Moving further out past the buffer is refused. During a drag the frame is skipped with
        // no rotation, and after release the momentum is cancelled.
        if (z > Max_Rotate + Buffer_Rotate && deltaValue > 0 || z < Min_Rotate - Buffer_Rotate && deltaValue < 0)
        {
            if (onDrag)
            {
                return;
            }
            dampSpeed = 0;
            axisIncrement = 0;
        }

        // Once momentum has stopped, the object is eased back toward the nearest limit in
        // proportion to its distance. With Max_Rotate 2.8, an angle of 7.8, rollBackSpeed 4 and a
        // 0.02 s frame, it turns -0.4 degrees this frame. Inside the range the step is zero.
        if (dampSpeed == 0)
        {
            float deltaValwe = 0;
            if (z > Max_Rotate)
            {
                deltaValwe = Max_Rotate - z;
            }
            else if (z < Min_Rotate)
            {
                deltaValwe = Min_Rotate - z;
            }
            deltaValue = deltaValwe * Time.deltaTime * rollBackSpeed;

        }

        cacheTransform.Rotate(rotateAxisV * deltaValue
            , IsRoateLocal ? Space.Self : Space.World);

	}

    private void ProcessMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The press is ignored when the UI camera hits something and the hovered object is
            // missing or on the UI layer. Otherwise the old increment is cleared and rotation may
            // start.
            if (UICamera.Raycast(Input.mousePosition) &&
                (UICamera.hoveredObject == null || UICamera.hoveredObject.layer == LayerMask.NameToLayer("UI")))
            {

            }
            else
            {
                axisIncrement = 0;
                rotateStatus = RotateStaus.Start;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            onDrag = false;
            rotateStatus = RotateStaus.None;
        }
        else if (Input.GetMouseButton(0))
        {
            if (rotateStatus != RotateStaus.Start)
            {// 直接拖动太快，导致OnPress没有接收到
                return;
            }
            onDrag = true;
            // Vertical mouse motion drives rotation about X, and horizontal motion drives rotation
            // about Y and Z.
            if (rotateAxis == RotateAxis.X)
            {
                //右
                axisIncrement = Input.GetAxis("Mouse Y");
            }
            else if (rotateAxis == RotateAxis.Y || rotateAxis == RotateAxis.Z)
            {
                //y:从上向下
                 axisIncrement = -Input.GetAxis("Mouse X");
            }
        }
    }
    private void ProcessTouches()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is read, and any other fingers are ignored.
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (UICamera.Raycast(touch.position) &&
                    (UICamera.hoveredObject == null || UICamera.hoveredObject.layer == LayerMask.NameToLayer("UI")))
                {
                }
                else
                {
                    axisIncrement = 0;
                    rotateStatus = RotateStaus.Start;
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                onDrag = false;
                rotateStatus = RotateStaus.None;
                touchTotalDeltaVector = Vector2.zero;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                var deltaValue = 0f;
                if (rotateAxis == RotateAxis.X)
                {
                    //右
                    deltaValue = -touch.deltaPosition.y;
                }
                else if (rotateAxis == RotateAxis.Y || rotateAxis == RotateAxis.Z)
                {
                    //y:从上向下
                    deltaValue = touch.deltaPosition.x;
                }
                // 计算位置偏移，如果偏移不足defThreshold则不认为是拖动，是需要对点击判定
                touchTotalDeltaVector += touch.deltaPosition;
                // Until the finger has moved 10 pixels in total since the previous touch ended,
                // the move counts as a tap and axisIncrement keeps its last value.
                if (touchTotalDeltaVector.magnitude < touchDragThreshold)
                {
                }
                else
                {
                    if (rotateStatus != RotateStaus.Start)
                    {// 直接拖动太快，导致OnDrag没有接收到
                        return;
                    }
                    onDrag = true;
                    // 如果单次移动幅度太小，也认为是点击
                    if (touch.deltaPosition.magnitude < touchDeltaValid)
                    {
                        deltaValue = 0;
                    }
                    // The sign flip makes the touch directions match the mouse ones: X follows
                    // vertical motion, and Y and Z follow horizontal motion reversed.
                    axisIncrement = -deltaValue;
                }
            }
        }
    }
}
