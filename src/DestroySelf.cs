/*
 * Destroys its own GameObject destroyTime seconds after Start, through a coroutine that waits and
 * then destroys it.
 */
using System.Collections;
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float destroyTime;

    void Start()
    {
        StartCoroutine(Destroy());
    }

    void Update()
    {
        
    }

    //to destroy the object after given time
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(destroyTime);

        Destroy(gameObject);
    }
    
}
