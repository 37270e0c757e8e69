/*
 * Handles the main menu buttons. Start runs a fade-out coroutine that loads the next scene. The
 * credits buttons show or hide the credits panel, tracked in creditsOpen. Exit quits the
 * application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class mainMenu : MonoBehaviour
{
    public GameObject cleanSlate;

    public GameObject credits;

    AudioListener listener;

    bool creditsOpen;

    void OnEnable()
    {
    }

    void Start()
    {
        listener = GameObject.FindWithTag("MainCamera").GetComponent<AudioListener>();
        // creditsOpen mirrors the panel's initial state so the open and close guards match what is
        // shown.
        if (credits.activeSelf == true)
        {
            creditsOpen = true;
        }
        if (credits.activeSelf == false)
        {
            creditsOpen = false;
        }
    }

    void Update()
    {
        
    }

    public void OnStartClick()
    {
        StartCoroutine(transition());
    }

    public void OnCreditsClick()
    {
        if (creditsOpen == false)
        {
            credits.SetActive(true);
            creditsOpen = true;
        }
    }

    public void OnCreditsCloseClick()
    {
        if (creditsOpen == true)
        {
            credits.SetActive(false);
            creditsOpen = false;
        }
    }

    public void OnExitClick()
    {
        // In the editor this call has no effect.
        Application.Quit();
    }

    /// <summary>
    /// Fades cleanSlate's alpha in and the child AudioSource out over fadeDuration, waits
    /// waitDuration, then loads build index 1. After 0.5 s the alpha and volume are both 0.5, and
    /// the scene starts loading at about 3.5 s.
    /// </summary>
    IEnumerator transition()
    {
        bool fadeIsDone = false;
        bool waitIsDone = false;

        float fadeDuration = 1.0f;
        float waitDuration = 2.5f;

        float timer = 0.0f;

        int sceneIndex = 1;

        while (!fadeIsDone)
        {
            var image = cleanSlate.GetComponent<Image>();
            var audio = gameObject.GetComponentInChildren<AudioSource>();

            cleanSlate.SetActive(true);
            timer += Time.deltaTime;
            // At timer 0.25 the image alpha is 0.25 and the volume 0.75.
            float perc = timer / fadeDuration;
            Debug.Log(perc);
            image.color = new Color(image.color.r, image.color.g, image.color.b, perc);
            audio.volume = 1 - perc;
            if (timer >= fadeDuration)
            {
                fadeIsDone = true;
                // Resetting the timer makes the wait phase count from zero.
                timer = 0.0f;
            }
            yield return null;
        }

        while (!waitIsDone)
        {
            timer += Time.deltaTime;
            if (timer >= waitDuration)
            {
                waitIsDone = true;
                // Loading starts only once, because the loop ends on the same frame.
                SceneManager.LoadSceneAsync(sceneIndex);
            }
            yield return null;
        }
    }
}
