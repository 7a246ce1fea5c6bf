using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Round state lives in static fields so other scripts reach it without a reference; instance is
/// set in Awake so it exists before any Start uses it.
/// </summary>
public class GameManager : MonoBehaviour
{
    private bool gameEnded;

    public static GameManager instance;
    public LevelGeneration levelGeneration;

    public float clickCoolDownTime;
    public static bool canClick;
    public static bool cooldown;

    public static int score;
    public static int highscore;
    public Text scoreText;
    public Text highScore;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        canClick = true;
        cooldown = false;
        // Statics survive a scene reload, so they are reset here each round.
        score = 0;

        //get the highscore from the same module count
        highscore = PlayerPrefs.GetInt("highscore" + levelGeneration.moduleCount.ToString(),0);
        highScore.text = "HIGHSCORE  " + highscore;
    }

    void Update()
    {
        //restarts scene
        if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Return))
            SceneManager.LoadScene(0);

        scoreText.text = "<b>SCORE  </b>" + score.ToString();

        //checks if game has ended, dont save higscore after game as ended
        if(score > highscore && !gameEnded)
        {
            highscore = score;
            highScore.text = "HIGHSCORE  " + score;
            //save highscore to its module
            PlayerPrefs.SetInt("highscore" + levelGeneration.moduleCount.ToString(), highscore);
        }
    }

    //called after that the player has clicked on tetrispice
    public static void Clicked()
    {
        //no longer allowd to click
        canClick = false;

        //click cooldown, to give the player a challenge
        if(cooldown == false)
            instance.StartCoroutine(instance.ClickCoolDown());
    }

    //to give the player a challenge
    IEnumerator ClickCoolDown()
    {
        cooldown = true;
        yield return new WaitForSeconds(clickCoolDownTime);
        cooldown = false;
        // Clicking is allowed again only after the full cooldown has elapsed.
        canClick = true;
    }

    //let game know game has to be ended
    public void GameEnded()
    {
        gameEnded = true;
    }
}
