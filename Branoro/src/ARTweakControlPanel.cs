/*
 * Lets a held button move the current marker's augmentation along a chosen local axis, or grow and
 * shrink it evenly, with speed that rises the longer the button is held. The Start methods set a
 * direction, record the start time and raise a flag. Update applies the change each frame and
 * refreshes the text fields. StopMove clears both flags. OnCurrentMarkerChanged turns the
 * component on only while a marker experience is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARTweakControlPanel : MonoBehaviour
{
    [System.Serializable]
    public class AxisDropdown
    {
        public Dropdown dropdown;
        public Vector3 Axis
        {
            get
            {
                // Dropdown index 0, 1 and 2 select local X, Y and Z; any other index falls back to
                // X.
                switch (dropdown.value)
                {
                    case 0:
                        return Vector3.right;
                    case 1:
                        return Vector3.up;
                    case 2:
                        return Vector3.forward;
                    default:
                        return Vector3.right;
                }
            }
        }
    }
    public Text currentMarkerName;
    public Text pos;
    public Text scale;
    public Text bounds;
    public AxisDropdown axisDropdown;
    public CurrentMarkerXP currentMarker;

    private bool moving;
    private bool scaling;
    /// <summary>
    /// Moving and scaling share this start time, so starting one also restarts the speed ramp of
    /// the other if both are running.
    /// </summary>
    private float startTime;
    private Vector3 moveDirection;
    private int scaleDirection = 1;

    public float initialScalingSpeed = 0.05f;
    public float initialMoveSpeed = 0.05f;


    public void OnCurrentMarkerChanged()
    {
        if (currentMarker.CurrentXP != null)
        {
            currentMarkerName.text = currentMarker.CurrentXP.machine.name;
            pos.text = currentMarker.CurrentXP.AugmentationLocalPosition;
            // Update only runs while the component is enabled, so turning it off when there is no
            // current experience keeps Update from reading a null CurrentXP.
            enabled = true;
        }
        else
            enabled = false;

    }

    public void SendCurrentMarker()
    {
        if (currentMarker.CurrentXP)
            currentMarker.CurrentXP.SendMarker();
    }

    private void Update()
    {
        if (moving)
        {
            float step = initialMoveSpeed * Time.deltaTime;

            // Speed ramp: at 0.05 units per second, holding past 1 s gives 0.2 units per second
            // (x4), and past 3 s gives 0.5 units per second (x10).
            float timeDiff = Time.time - startTime;
            if (timeDiff > 3)
                step *= 10;
            else if (timeDiff > 1)
                step *= 4;

            currentMarker.CurrentXP.augmentation.localPosition += moveDirection * step;
            pos.text = "Position: " + currentMarker.CurrentXP.AugmentationLocalPosition;
        }

        if (scaling)
        {
            float step = initialScalingSpeed * Time.deltaTime;

            float timeDiff = Time.time - startTime;
            if (timeDiff > 3)
                step *= 10;
            else if (timeDiff > 1)
                step *= 4;

            // Adding the same amount on every axis keeps uniform scaling uniform; scaleDirection
            // of -1 shrinks it by the same step.
            currentMarker.CurrentXP.augmentation.localScale += Vector3.one * scaleDirection * step;
            scale.text = "Scale: " + currentMarker.CurrentXP.AugmentationLocalScale;
            bounds.text = "Size: " + currentMarker.CurrentXP.AugmentationBoundingBox;
        }
    }

    public void StartLeft()
    {
        // Reversing the selected axis moves the augmentation in its negative direction.
        moveDirection = axisDropdown.Axis * -1;
        startTime = Time.time;
        moving = true;
    }

    public void StartRight()
    {
        moveDirection = axisDropdown.Axis;
        startTime = Time.time;
        moving = true;
    }

    public void StartLeftScale()
    {
        scaleDirection = -1;
        scaling = true;
        startTime = Time.time;
    }

    public void StartRightScale()
    {
        scaleDirection = 1;
        scaling = true;
        startTime = Time.time;
    }

    /// <summary>
    /// Clearing both flags lets one release handler end either a move or a scale.
    /// </summary>
    public void StopMove()
    {
        moving = false;
        scaling = false;
    }
}
