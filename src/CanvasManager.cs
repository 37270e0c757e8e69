/*
 * Drives the HUD buttons. Each toggle flips a private bool and sets the matching sprite, audio
 * volume, time scale or animator trigger, so the bool and the on-screen state stay in step only
 * while they change through these methods. While the developer panel is shown, Update refreshes
 * its FPS and allocated-memory readouts every frame, with FPS averaged over half-second windows.
 * Showing the panel also starts a sampling coroutine, and hiding it stops that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;

public class CanvasManager : MonoBehaviour
{
    private int fps;
    public GameObject developerOptions;
    private Text fpsDisplay;
    private Text ramDisplay;
    private int frames = 0;
    private float timer, rate;
    public Canvas inventoryRenderer;

    public Animator settingsAnimator;
    private bool developerOptionsMenu = false;
    private Coroutine fpsSamplerRoutine;

    public Image soundToReplace;
    public Image ffToReplace;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite ffOn;
    public Sprite ffOff;
    private bool settingsOpen = false;
    private bool sound = true;
    private bool fastForward = false;
    // Start is called before the first frame update
    void Start()
    {
        // Assumes developerOptions holds the FPS text under its first child and the RAM text under
        // its second, each as that child's first child.
        fpsDisplay = developerOptions.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        ramDisplay = developerOptions.transform.GetChild(1).GetChild(0).GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (developerOptionsMenu)
        {
            frames++;
            timer += Time.deltaTime;
            if (timer >= 0.5f)
            {
                // Time.deltaTime is scaled, so the half-second window is game time, and
                // multiplying by timeScale turns the count back into real frames per second. At 60
                // real FPS and timeScale 1.75, about 17 frames pass, and 17 / 0.5 * 1.75 = 59.5.
                rate = (frames / 0.5f) * Time.timeScale;  //displayed fps dependent on timescale
                timer = 0;
                frames = 0;
            }
            // Divides allocated bytes by 1,024,000 and truncates, so 52,000,000 bytes shows as 50
            // MB.
            int ramUsage = (int)(Profiler.GetTotalAllocatedMemoryLong() / 1024000);
            fpsDisplay.text = "FPS:" + rate;
            ramDisplay.text = "RAM: " + ramUsage + " MB";
        }
    }

    private IEnumerator fpsSampler()
    {
        while (true)
        {
            fps = (int)(1f / Time.deltaTime);
            yield return new WaitForSeconds(0.5f);
        }

    }
    
    public void openInventory()
    {
        if (!inventoryRenderer.gameObject.activeSelf)
        {
          inventoryRenderer.gameObject.SetActive(true);
        }
    }

    public void closeInventory()
    {
        if (inventoryRenderer.gameObject.activeSelf)
        {
             inventoryRenderer.gameObject.SetActive(false);
        }
    }

    public void openCloseSettings()
    {
        // settingsOpen records which trigger was sent last, so successive calls alternate moveIn
        // and moveOut.
        if (!settingsOpen)
        {
            settingsAnimator.SetTrigger("moveIn");
            settingsOpen = true;
        }
        else if (settingsOpen)
        {
            settingsAnimator.SetTrigger("moveOut");
            settingsOpen = false;
        }
    }

    public void exitButton()
    {
        Application.Quit();
    }

    public void soundButton()
    {
        if (sound)
        {
            soundToReplace.sprite = soundOff;
            AudioListener.volume = 0;
            sound = false;
        }
        else if (!sound)
        {
            soundToReplace.sprite = soundOn;
            AudioListener.volume = 1;
            sound = true;
        }
    }

    public void fastForwardButton()
    {
        if (fastForward)
        {
            fastForward = false;
            Time.timeScale = 1f;
            ffToReplace.sprite = ffOff;
        }
        else if (!fastForward)
        {
            fastForward = true;
            Time.timeScale = 1.75f;
            ffToReplace.sprite = ffOn;
        }
    }

    public void developerButton()
    {
        if (developerOptionsMenu)
        {
            developerOptions.SetActive(false);
            if (fpsSamplerRoutine != null)
            {
                // Stopping by the stored handle ends the sampler started when the panel opened,
                // and clearing the handle keeps a stale one from being stopped again.
                StopCoroutine(fpsSamplerRoutine);
                fpsSamplerRoutine = null;
            }
            developerOptionsMenu = false;
        }
        else if (!developerOptionsMenu)
        {
            developerOptions.SetActive(true);
            fpsSamplerRoutine = StartCoroutine(fpsSampler());
            developerOptionsMenu = true;

        }
    }
}
