using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level as a vertical stack of randomly picked, randomly rotated modules, with the
/// finish placed above the last one.
/// </summary>
public class LevelGeneration : MonoBehaviour
{
    public float bottomOffset;
    public float topOffset;
    public float offset;
    private float currentOffset;

    public int moduleCount;
    private int currentModuleCount;
    public GameObject[] modules;
    public GameObject top;

    //for angling, only with multiples of 90, because we want some tetris pieces to not hover over air.
    private int[] angles = new int[] { 0, 90, 180, 360, -360, -180, -90};
    public Slider slider;
    public Text sliderText;

    void Start()
    {
        //get moduleCount we want to play with
        moduleCount = PlayerPrefs.GetInt("moduleCount",1);
        slider.value = moduleCount;
        sliderText.text = slider.value.ToString();

        //start making the level
        StartCoroutine(MakeLevel());
    }

    //instatiating 'worlds' underneath eacht other
    void CreateLevel()
    {
        // Each module is placed one offset further along y than the one before, e.g. with offset
        // 10 the third module sits at 20 plus topOffset plus bottomOffset.
        Instantiate(modules[Random.Range(0, modules.Length)], new Vector3(0, currentOffset + topOffset + bottomOffset, 0), Quaternion.Euler(new Vector3(angles[Random.Range(0, angles.Length)], angles[Random.Range(0, angles.Length)], angles[Random.Range(0, angles.Length)])));

        //offset module(to move the next module underneath, and keep track of the total offset)
        currentOffset += offset;
    }

    //put the finish after the last module
    void PutTop()
    {
        // currentOffset has already been advanced past the last module here, so the finish lands
        // one offset beyond it.
        Instantiate(top, new Vector3(0, currentOffset + bottomOffset, 0), Quaternion.identity);
    }

    //coroutine to do the worldcreation
    IEnumerator MakeLevel()
    {
        //go to next module
        currentModuleCount++;
        // Modules are created one per frame by restarting the coroutine, which spreads the
        // instantiation cost across frames.
        CreateLevel();

        //give one frame time to spawn
        yield return null;

        //check if you created all modules, if yes, put top finish
        if(currentModuleCount < moduleCount)
            StartCoroutine(MakeLevel());
        else
            PutTop();
    }


    //user input to set difficulty, just sset playerprefs for a new game
    public void SetModuleSize()
    {
        // Only saved here; the new count takes effect when the scene is next loaded.
        PlayerPrefs.SetInt("moduleCount",(int)slider.value);
        sliderText.text = slider.value.ToString();
    }
}
