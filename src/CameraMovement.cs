using UnityEngine;

/// <summary>
/// Keyboard camera control: the vertical axis moves up and down within height limits, the
/// horizontal axis turns.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    private float verticalMovementInput = 0f;
    private float upDownSpeed = 1.5f;
    private float rotateSpeed = 60f;

    //max and min heigth
    private float minHeight = -0.5f;
    private float maxHeight = 200f;

    void Update()
    {
        //will check witch sector you want to change
        if (Input.GetAxis("Vertical") != 0)
            VerticalMovement();

        if (Input.GetAxis("Horizontal") != 0)
            HorizontalMovement();
    }

    private void HorizontalMovement()
    {
        //rotates camera around given speed
        transform.Rotate(0, -Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime, 0);
    }

    private void VerticalMovement()
    {
        verticalMovementInput = Input.GetAxis("Vertical");

        //will clamp input, that you cannot go to high or low
        if (transform.position.y > maxHeight)
            verticalMovementInput = Mathf.Clamp(verticalMovementInput, -1f, 0f);

        else if (transform.position.y < minHeight)
            verticalMovementInput = Mathf.Clamp(verticalMovementInput, 0, 1f);

        //goes up or down, given a speed
        transform.Translate(0, verticalMovementInput * upDownSpeed * Time.deltaTime, 0);
    }
}
