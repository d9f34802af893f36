using UnityEngine;
using System.Collections.Generic;

/**
 * AudioController.cs
 * 
 * This class uses a pool of AudioSources to maintain multiple sounds but without overloading the memory
 * The finite pool of sources is just reused
 * **/

public class AudioController : MonoBehaviour {

    //Singleton
    public static AudioController obj;

    //Number of AudioSources to create
    [Header("Settings")]
    public int AudioSourcesNumber = 16;
    
    [Header("Available sounds")]
    public Sound[] AvailableSounds;
    //Container to hold Source Objects
    public Transform AudioSourceContainer;
    //Sources created 
    public AudioSource[] AudioSources;
    //Dictionary that holds sounds categorized by soundCategories
    public Dictionary<SoundCategory, List<AudioClip>> Sounds;


    /// <summary>
    /// Set in Awake so other scripts can call obj from their Start.
    /// </summary>
    void Awake()
    {
        obj = this;
    }

    //Creates AudioSources on start since the previous scene might not have created them yet
    void Start () {
        Sounds = new Dictionary<SoundCategory, List<AudioClip>>();
        //Save sounds in dictionary
        foreach (Sound sound in AvailableSounds)
        {
            // Several clips may share a category; PlaySound picks among them at random.
            if (Sounds.ContainsKey(sound.Category))
            {
                Sounds[sound.Category].Add(sound.Clip);
            }
            else
            {
                Sounds[sound.Category] = new List<AudioClip>();
                Sounds[sound.Category].Add(sound.Clip);
            }
        }
        //Setup the AudioSources
        AudioSources = new AudioSource[AudioSourcesNumber];
        for (int i = 0; i < AudioSourcesNumber; i++)
        {
            AudioSource newSource = AudioSourceContainer.gameObject.AddComponent<AudioSource>();
            AudioSources[i] = newSource;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void PlaySound(SoundCategory soundCategory)
    {
        //Do not play any sound if the category is not available
        if(!Sounds.ContainsKey(soundCategory) || Sounds[soundCategory].Count <= 0)
        {
            return;
        }
        //Search for available sources
        AudioSource audioSource = null;
        // The first idle source is reused, so a sound started earlier keeps playing undisturbed.
        for (int i = 0; i < AudioSourcesNumber; i++)
        {
            //If it's not playing use it
            if (!AudioSources[i].isPlaying)
            {
                audioSource = AudioSources[i];
                break;
            }
        }
        //In case all sources are playing we do not play anything to prevent infinite sources and memory crashing
        if (audioSource == null)
        {
            return;
        }
        //Choose a random avaiable audio
        audioSource.clip = Sounds[soundCategory][Random.Range(0, Sounds[soundCategory].Count)];
        //Change the volume (Mute depends on game state not platform)
        audioSource.volume = GameController.obj.Volume;
        //Play the audio
        audioSource.Play();
    }

    /**
        Inner class to format sounds in editor
     **/
    [System.Serializable]
    public struct Sound
    {
        public SoundCategory Category;
        public AudioClip Clip;
    }

}
