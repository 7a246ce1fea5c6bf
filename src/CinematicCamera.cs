using UnityEngine;

public class CinematicCamera : MonoBehaviour
{
    public float upSpeed;
    public float sideSpeed;

    /// <summary>
    /// Runs in LateUpdate so this motion is applied after other scripts have moved things this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        //rotates and goes up, on a given speed
        transform.Rotate(0, sideSpeed * Time.deltaTime, 0);
        transform.Translate(0, upSpeed * Time.deltaTime, 0); 
    }
}
