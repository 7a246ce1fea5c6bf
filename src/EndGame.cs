using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    private bool ran;

    public GameObject defaultUI;
    public GameObject gameOverUI;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        //runs only once
        if (other.tag == "End" && !ran)
        {
            //shaking camera
            CameraShake.shakeDuration = 0.6f;

            //let GameOverUI appear, and get some infromation to display
            defaultUI.SetActive(false);
            gameOverUI.SetActive(true);
            // Expects the score Text on the second child of gameOverUI.
            gameOverUI.transform.GetChild(1).GetComponent<Text>().text = "SCORE " + GameManager.score.ToString();

            //let GameManager know game eneded
            GameManager.instance.GameEnded();

            //call Coroutine to restart the game
            StartCoroutine(RestartScene());
            ran = true;
        }
    }

    IEnumerator RestartScene()
    {
        yield return new WaitForSeconds(3f);

        // Reloads scene index 0, which starts a fresh round.
        SceneManager.LoadScene(0);
    }
}
