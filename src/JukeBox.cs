/*
 * Plays a random clip from a named sound set on this object's AudioSource. audioCall finds the set
 * by identifier and hands it to playAudio. Start must run first so source is set; without an
 * AudioSource the object destroys itself.
 */
using UnityEngine;

public class JukeBox : MonoBehaviour
{

    public SoundSet[] soundSets;

    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {


        source = gameObject.GetComponent<AudioSource>();
        if (source == null)
        {
            Destroy(gameObject);
        }





    }

    /// <summary>
    /// Only the first set with a matching identifier plays, and an unknown identifier plays
    /// nothing.
    /// </summary>
    public void audioCall(string identifier)
    {
        foreach (SoundSet soundSet in soundSets)
        {
            if (soundSet.identifier == identifier)
            {
                playAudio(soundSet);
                return;
            }
        }
        return;
    }


    void playAudio(SoundSet set)
    {

        var random = new System.Random();

        int index = random.Next(0, set.singleSounds.Length);

        // An integer from 100 to 299 divided by 100 gives a pitch from 1.00 to 2.99; for example,
        // 150 becomes 1.5.
        float pitch = (float)(random.Next(100, 300))/100;

        source.clip = set.singleSounds[index].sound;

        source.pitch = pitch;

        // The volume comes from the same entry as the clip, so each sound keeps its own loudness.
        source.volume = set.singleSounds[index].volume;

        source.Play();

    }

}


[System.Serializable]
public class SingleSound
{
    public AudioClip sound;

    [Range(0, 1)]
    public float volume;
}

[System.Serializable]
public class SoundSet
{
    public SingleSound[] singleSounds;

    public string identifier;
}
