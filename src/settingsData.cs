/*
 * Holds a volume value on an object kept across scene loads, so the value can outlast a scene
 * reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class settingsData : MonoBehaviour
{
    private float volume;


   private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        
    }
   


    public float getVolume()
    {
       return volume;
    }

    public void setVolume(float newVolume)
    {
        volume = newVolume;
    }
}
