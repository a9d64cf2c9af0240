/*
 * Orbits a camera around a focal point and zooms it along the line to that point. Input comes from
 * mouse or one-touch drags, two-finger pinches and the scroll wheel. Start creates an empty focal
 * object at the origin when none is assigned. A move is blocked when a raycast in the direction
 * the camera would go hits something within approachingLimit. The wasZooming flag re-anchors the
 * drag after a pinch.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
    public GoToTarget goToTarget;

    public Transform player;
    /// <summary>
    /// speed is degrees of rotation per pixel of drag. minZoom and maxZoom bound the
    /// camera-to-focal distance. zoomSpeed is the fraction of that distance moved per unit of
    /// delta. approachingLimit is the hit distance that blocks a move.
    /// </summary>
    public float speed = 1.0f, minZoom = 0.1f, maxZoom = 10f, zoomSpeed = 0.01f, approachingLimit = 0.3f;

    private Vector3 lastMousePosition;
    private Camera cam;

    Vector3 prevPos;

    Vector3 collisionEnterPosition;
    /// <summary>
    /// Starts true, so the first held-button frame re-reads the mouse position before any delta is
    /// taken.
    /// </summary>
    bool wasZooming = true;

    void Start()
    {
        cam = GetComponent<Camera>();
        prevPos = transform.position;

        if (player == null)
        {
            // Falls back to an empty object at the origin so orbiting and zooming have a pivot.
            player = new GameObject().transform;
            player.position = Vector3.zero;
            player.name = "[camera focal point]";
        }
            

    }

    void Update()
    {
        
        // Pinch: the change in finger distance since the last frame drives Zoom. Spreading the
        // fingers makes the difference negative, so Zoom receives a positive delta and the camera
        // moves closer.
        if (Input.touchCount > 1)
        {

            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            if (touchOne.phase == TouchPhase.Began)
            {
            }

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            Zoom(-deltaMagnitudeDiff);

            wasZooming = true;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                // lastMousePosition is not updated during a pinch, so it is reset here to avoid
                // one large jump on the first drag frame afterwards.
                if (wasZooming)
                {
                    lastMousePosition = Input.mousePosition;
                    wasZooming = false;
                }
                Vector2 mouseDelta = Input.mousePosition - lastMousePosition;

                OrbitAround(mouseDelta);

                lastMousePosition = Input.mousePosition;
            }

        }

        // Scrolling up gives a positive delta and zooms in. Each wheel unit counts as a 10-unit
        // pinch delta.
        if (Input.mouseScrollDelta.y != 0)
        {
            Zoom(Input.mouseScrollDelta.y * 10);
        }

    }

    /// <summary>
    /// Moves the camera toward the focal point by delta × zoomSpeed of the current distance, so the
    /// steps shrink as it gets closer. For example, distance 5, delta 10 and zoomSpeed 0.01 move
    /// 0.5 closer, to 4.5. The move is skipped if the new distance falls outside the open range
    /// (minZoom, maxZoom). It is also skipped if a ray along the view direction, reversed for a
    /// negative delta, hits within approachingLimit.
    /// </summary>
    void Zoom(float delta)
    {
        var vec = player.position - transform.position;
        var magnitude = vec.magnitude;
        Vector3 zoomStep = vec.normalized * delta * zoomSpeed * magnitude;
        Vector3 newPos = transform.position + zoomStep;
        var camToFocalMagnitude = (newPos - player.position).magnitude;
        if (camToFocalMagnitude > minZoom && camToFocalMagnitude < maxZoom)
        {

            RaycastHit hit;
            Ray r = new Ray(transform.position, transform.forward * delta);
            if (Physics.Raycast(r, out hit))
                if (hit.distance < approachingLimit)
                {
                    return;
                }

            transform.position += zoomStep;
        }
    }

    /// <summary>
    /// Yaws about world up and pitches about the camera's right axis. It undoes the pitch if the
    /// camera then looks within 10° of straight down.
    /// </summary>
    void OrbitAround2(Vector2 delta)
    {
        prevPos = transform.position;

        float x = delta.x * speed;

        if (delta.x != 0)
        {
            transform.RotateAround(player.position, Vector3.up, x);
        }

        float y = -delta.y * speed;

        if (delta.y != 0)
        {
            transform.RotateAround(player.position, transform.right, y);
        }

        float angle = Vector3.Angle(transform.forward, Vector3.down);
        if (angle < 10f)
        {
            transform.RotateAround(player.position, transform.right, -y);
        }
    }

    /// <summary>
    /// Rotates like OrbitAround2 and then checks a 0.2-radius sphere at the camera for colliders.
    /// The closest collider is found only for logging. The sign test uses currentColliderPos as
    /// left by the loop's last pass, and an axis is undone when the drag on it has the same sign as
    /// that offset.
    /// </summary>
    void OrbitAroundAvoidObstacles(Vector2 delta)
    {
        float angleX = delta.x * speed;
        if (delta.x != 0)
        {
            transform.RotateAround(player.position, Vector3.up, angleX);
        }

        float angleY = -delta.y * speed;
        if (delta.y != 0)
        {
            transform.RotateAround(player.position, transform.right, angleY);
        }

        Collider[] hits = Physics.OverlapSphere(transform.position, 0.2f);

        if (hits.Length > 0)
        {
            Transform closestCollider = hits[0].transform;

            float minSqrDist = Mathf.Infinity;

            Vector3 currentColliderPos = Vector3.zero;
            foreach (var item in hits)
            {
                currentColliderPos = item.transform.position - transform.position;
                var sqrMagnitude = currentColliderPos.sqrMagnitude;
                if (sqrMagnitude < minSqrDist)
                {
                    closestCollider = item.transform;
                    minSqrDist = sqrMagnitude;
                }
            }
            Debug.Log(closestCollider.name);
            if (delta.x != 0)
            {
                if ((currentColliderPos.x < 0 && delta.x < 0) || (currentColliderPos.x > 0 && delta.x > 0))
                {
                    transform.RotateAround(player.position, Vector3.up, -angleX);
                }
            }
            if (delta.y != 0)
            {
                if ((currentColliderPos.y < 0 && delta.y < 0) || (currentColliderPos.y > 0 && delta.y > 0))
                {
                    transform.RotateAround(player.position, transform.right, -angleY);
                }
            }
        }

    }

    /// <summary>
    /// Each axis is checked separately by a ray from the camera toward where it would move on that
    /// axis: left for a rightward drag, down for an upward drag. A hit within approachingLimit
    /// blocks that rotation. Horizontal drag yaws about world up by delta.x × speed degrees, and
    /// vertical drag pitches about the camera's right axis by −delta.y × speed.
    /// </summary>
    void OrbitAround(Vector2 delta)
    {


        RaycastHit hit;
        bool canRotateX = true;
        if (Mathf.Abs(delta.x) > 0)
        {
            Ray rRight = new Ray(transform.position, transform.right * -delta.x);
            if (Physics.Raycast(rRight, out hit))
                if (hit.distance < approachingLimit)
                {
                    canRotateX = false;
                }
        }
        if (canRotateX)
        {
            transform.RotateAround(player.position, Vector3.up, delta.x * speed);
        }
        bool canRotateY = true;
        if (Mathf.Abs(delta.y) > 0)
        {
            Ray rUp = new Ray(transform.position, transform.up * -delta.y);
            if (Physics.Raycast(rUp, out hit))
                if (hit.distance < approachingLimit)
                {
                    canRotateY = false;
                }
        }
        if (canRotateY)
        {
            transform.RotateAround(player.position, transform.right, -delta.y * speed);

            // Keeps the camera at or above y = 0 and re-aims it at the focal point after the
            // clamp.
            if (transform.position.y < 0)
            {
                Vector3 pos = transform.position;
                pos.y = 0;
                transform.position = pos;
                transform.LookAt(player);
            }

            // Reverts this frame's pitch when the view comes within 10° of straight down; for
            // example, an angle of 8° after the step is undone.
            float angle = Vector3.Angle(transform.forward, Vector3.down);
            if (angle < 10f)
            {
                transform.RotateAround(player.position, transform.right, delta.y * speed);
            }
        }
    }

    /// <summary>
    /// Records the camera position when a collision begins.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        collisionEnterPosition = transform.position;
    }

    private void OnCollisionStay(Collision collision)
    {
    }
}
