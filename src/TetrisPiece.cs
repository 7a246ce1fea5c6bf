using UnityEngine;

/// <summary>
/// Clickable block: tints white while hovered if a click is allowed, or red during the cooldown.
/// </summary>
public class TetrisPiece : MonoBehaviour
{
    public GameObject particleS;
    private Renderer pieceRenderer;

    private bool entered;
    private Color startcolor;

    void Start()
    {
        pieceRenderer = GetComponentInChildren<Renderer>();
    }

    void Update()
    {
        //sets color if you have and have not clicked
        if (entered)
        {
            if (GameManager.canClick)
            {
                // The colour is only compared before writing, so the material is not assigned
                // again on every frame.
                if (pieceRenderer.material.color != Color.white)
                {
                    pieceRenderer.material.color = Color.white;
                }
            }
            else
            {
                if (pieceRenderer.material.color != Color.red)
                {
                    pieceRenderer.material.color = Color.red;
                }
            }
        }
    }

    private void OnMouseDown()
    {
        if (GameManager.canClick)
        {
            //update score, play a particle, shake camerea, destroy, and clicked
            GameManager.score += 10;
            Instantiate(particleS, transform.position, Quaternion.identity);
            CameraShake.shakeDuration = 0.1f;
            Destroy(gameObject);
            // Called after Destroy because the object is only removed at the end of the frame, so
            // this code still runs.
            GameManager.Clicked();
        }
    }

    private void OnMouseEnter()
    {
        //get color and say entered has happend
        startcolor = pieceRenderer.material.color;
        entered = true;
    }

    private void OnMouseExit()
    {
        //undo setting color 
        entered = false;
        pieceRenderer.material.color = startcolor;
    }
}
