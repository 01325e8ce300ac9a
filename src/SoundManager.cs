using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance; // Singleton instance of the SoundManager

    public float Volume = 0.35f;

    // List to store audio sources for each SoundManager instance
    private List<AudioSource> audioSources = new List<AudioSource>();

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Try to find existing instance in the scene
                SoundManager existingInstance = FindObjectOfType<SoundManager>();
                if (existingInstance != null)
                {
                    instance = existingInstance;
                }
                else
                {
                    // Instantiate a new SoundManager object
                    instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                }
            }
            return instance;
        }
    }

    public void PlayClip(AudioClip clip)
    {
        // Add a new AudioSource component for each sound clip
        AudioSource newAudioSource = gameObject.AddComponent<AudioSource>();
        newAudioSource.clip = clip;
        newAudioSource.volume = Volume;
        newAudioSource.Play();

        // Add the audio source to the list
        audioSources.Add(newAudioSource);
    }

    // Remove audio sources that have finished playing
    private void Update()
    {
        for (int i = audioSources.Count - 1; i >= 0; i--)
        {
            AudioSource audioSource = audioSources[i];
            if (!audioSource.isPlaying)
            {
                Destroy(audioSource);
                audioSources.RemoveAt(i);
            }
        }
    }
}
