/*
 * A singleton that sets the volume of its music and sound-effect AudioSources. AudioSource volume
 * runs from 0 to 1.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : Singleton<SoundManager> 
{
    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioSource sfxSource;
    private AudioMixer audioMixer;

    [ContextMenu("Change Music Volume")]
    public void ChangeMusicVolume(float newVolume)
    {
        musicSource.volume = newVolume;
    }

    [ContextMenu("Change SFX Volume")]
    public void ChangeSFXVolume(float newVolume)
    {
        sfxSource.volume = newVolume;
    }
}
