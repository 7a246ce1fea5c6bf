using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hover-driven vertical move of the motion centre, with the same ramp-up and coast-down pattern as
/// the camera turn.
/// </summary>
public class CameraUpDown : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool down;
    public GameObject motionCenter;

    private float upDownSpeed;
    private float upDownAcceleration = 0.05f;
    private bool move;

    //max and min heigth
    private float minHeight = -0.5f;
    private float maxHeight = 200;

    void Update()
    {
        //will speed up as long as move = true, untill it reaches the fastest speed (0.1f)
        if (move)
        {
            // At 0.05 per second the 0.1 cap is reached after about 2 seconds of hovering.
            upDownSpeed += upDownAcceleration * Time.deltaTime;

            if (upDownSpeed >= 0.1)
                upDownSpeed = 0.1f;
            
            //goes up or down, while checking the heigth
            if (down)
            {
                // The height is checked before moving, so one step can overshoot the limit by up
                // to one frame's movement.
                if (motionCenter.transform.position.y > minHeight)
                    motionCenter.transform.Translate(0, -upDownSpeed, 0);
            }
            else
            {
                if (motionCenter.transform.position.y < maxHeight)
                    motionCenter.transform.Translate(0, upDownSpeed, 0);
            }
        }
        //will slow down if move = false
        else if (upDownSpeed > 0f)
        {
            // Clamped at 0 so coasting never flips the direction of travel.
            upDownSpeed = Mathf.Clamp(upDownSpeed - upDownAcceleration * Time.deltaTime, 0f, 1f);

            //goes up or down, while checking the heigth
            if (down)
            {
                if (motionCenter.transform.position.y > minHeight)
                    motionCenter.transform.Translate(0, -upDownSpeed, 0);
            }
            else
            {
                if (motionCenter.transform.position.y < maxHeight)
                    motionCenter.transform.Translate(0, upDownSpeed, 0);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        move = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        move = false;
    }
}
