/*
 * Replaces this object's Image sprite with replaceImg once more than two seconds have passed since
 * the object started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class test : MonoBehaviour
{
 

    float timeActual;

    float timeMax = 2.0f;

    public Sprite replaceImg;

    Image originalImage;

    void Start()
    {
        originalImage = gameObject.GetComponent<Image>();
    }
    // Update is called once per frame
    void Update()
    {
        // This timer is never reset, so after two seconds the log and the sprite assignment run on
        // every frame.
        timeActual += Time.deltaTime;

        if(timeActual > timeMax)
        {
            Debug.Log("down");

            originalImage.sprite = replaceImg; 
        }
    }
}
