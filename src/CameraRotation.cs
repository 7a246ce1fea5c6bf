using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hover-driven camera turn: while the pointer is over this UI element the rotation centre turns,
/// speeding up, and after exit it keeps turning while slowing to a stop.
/// </summary>
public class CameraRotation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool left;
    private bool turn;
    public GameObject rotationCenter;

    private float smoothSpeed;
    private float smoothAmount = 0.7f;

    void Update()
    {
        //will do the rotation of the camera if turn = true
        TurningCamera();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        turn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        turn = false;
    }

    void TurningCamera()
    {
        //will speed up as long as turn = true, untill it reaches fasted possible speed(1f)
        if(turn)
        {
             // At 0.7 per second the speed reaches its cap of 1 degree per frame after about 1.4
             // seconds of hovering.
             smoothSpeed += smoothAmount * Time.deltaTime;
             if (smoothSpeed >= 1f)
                smoothSpeed = 1f;

            // Rotation is per frame, not scaled by deltaTime, so the turn rate depends on frame
            // rate.
            if (left)
                rotationCenter.transform.Rotate(0, smoothSpeed, 0);
            else
                rotationCenter.transform.Rotate(0, -smoothSpeed, 0);
        }
        //will slow down if turn = false
        else if(smoothSpeed > 0f)
        {
            // Clamped at 0 so the coast-down stops and never reverses the direction.
            smoothSpeed = Mathf.Clamp(smoothSpeed - smoothAmount * Time.deltaTime, 0f, 1f);

            if (left)
                rotationCenter.transform.Rotate(0, smoothSpeed, 0);
            else
                rotationCenter.transform.Rotate(0, -smoothSpeed, 0);
        }
    }
}
