/*
 * Pans and zooms the main orthographic camera each frame from mouse and keyboard input. While a
 * pan is active, the world-space distance the cursor moved is added to a pending motion vector.
 * That vector is applied at once or eased out over several frames, then clamped to the level
 * bounds of the CardManager on the same object. Scroll input steps a target orthographic size that
 * the camera reaches the same way; OptionsManager switches smooth.
 */
using UnityEngine;

public class CameraManager: MonoBehaviour
{
    private const int cameraSizeMin = 1;
    private const int cameraSizeMax = 30;

    private bool isScreenMoving;
    private Camera cameraTarget;
    /// <summary>
    /// Zoom goal, kept between cameraSizeMin and cameraSizeMax by the scroll handling; while
    /// smoothing, the real size trails behind it.
    /// </summary>
    private float cameraSizeTarget;
    /// <summary>
    /// World-space pan distance still to be applied; drag deltas add to it and each frame uses up
    /// part or all of it.
    /// </summary>
    private Vector3 cameraMotionVector;
    private Vector3 mousePositionLast;

    [HideInInspector]
    public bool smooth = true;

    // Use this for initialization
    void Start()
    {
        cameraTarget = Camera.main;
        cameraSizeTarget = cameraTarget.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;

        Vector3 mouseWorldPositionLast = cameraTarget.ScreenToWorldPoint(mousePositionLast); 
        Vector3 mouseWorldPosition = cameraTarget.ScreenToWorldPoint(mousePosition);

        if (isScreenMoving)
        {                
            // Both points are converted with the same camera position, so only cursor movement
            // makes a delta. Dragging right gives a negative x, which moves the view opposite to
            // the cursor so the scene follows the hand.
            cameraMotionVector = cameraMotionVector + (mouseWorldPositionLast - mouseWorldPosition);
        }

        // Space plus a left press starts a pan; ControlsManager ignores left presses while Space
        // is held, so this never also grabs a card.
        if (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt)
            || Input.GetKey(KeyCode.Space) && Input.GetMouseButtonDown(0))
        {
            isScreenMoving = true;
        }

        // Panning ends only once none of the inputs that can start it is still held.
        if (!Input.GetMouseButton(2) && !Input.GetKey(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.RightAlt)
            && (!Input.GetKey(KeyCode.Space) || !Input.GetMouseButton(0)))
        {
            isScreenMoving = false;
        }

        mousePositionLast = cameraTarget.WorldToScreenPoint(mouseWorldPosition);

        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            cameraSizeTarget = Mathf.Max(cameraSizeTarget - 1f, cameraSizeMin);
        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            cameraSizeTarget = Mathf.Min(cameraSizeTarget + 1f, cameraSizeMax);

        if (cameraMotionVector != Vector3.zero)
        {
            Vector3 newCameraPosition;
            // At 60 fps t is 1/60·15 = 0.25, so a quarter of the remaining vector is applied and
            // 0.75 kept; a remainder under 0.05 is applied whole to end the glide.
            if (cameraMotionVector.magnitude < 0.05f || !smooth)
            {
                newCameraPosition = cameraTarget.transform.position + cameraMotionVector;
                cameraMotionVector = Vector3.zero;
            }
            else
            {
                float t = Time.deltaTime*15.0f;
                newCameraPosition = cameraTarget.transform.position + cameraMotionVector*t;
                cameraMotionVector *= 1-t;
            }

            Vector3 newCameraPositionClamped = Max(newCameraPosition, GetComponent<CardManager>().levelPositionMin);
            newCameraPositionClamped = Min(newCameraPositionClamped, GetComponent<CardManager>().levelPositionMax);
            // The level bounds are Vector2 and widen to Vector3 with z 0, so the clamp would also
            // change depth; restoring z keeps the camera's distance.
            newCameraPositionClamped.z = cameraTarget.transform.position.z;


            // With clamp cut e = newCameraPosition − clamped, this point maps, under the moved
            // camera, to the cursor's world point plus the whole unclamped step. If the cursor
            // holds still, next frame's delta equals e, so the cut part re-enters
            // cameraMotionVector while panning continues.
            mousePositionLast = cameraTarget.WorldToScreenPoint(mouseWorldPosition + (newCameraPosition-newCameraPositionClamped));

            cameraTarget.transform.position = newCameraPositionClamped;
        }

        if (cameraTarget.orthographicSize != cameraSizeTarget)
        {
            // At 60 fps t ≈ 0.167, so going from size 5 to 6 reaches about 5.17 on the first
            // frame; within 0.01 it snaps.
            if (Mathf.Abs(cameraTarget.orthographicSize - cameraSizeTarget) < 0.01f || !smooth)
            {
                cameraTarget.orthographicSize = cameraSizeTarget;
            }
            else
            {
                float t = Time.deltaTime * 10.0f;
                cameraTarget.orthographicSize += (cameraSizeTarget - cameraTarget.orthographicSize)*t;
            }
        }
    }

    /// <summary>
    /// Component-wise minimum; paired with Max it clamps the camera to a box.
    /// </summary>
    Vector3 Min(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
    }

    Vector3 Max(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
    }
}
