using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	[SerializeField] private List<AudioClip> sfxAudioClips; // unfortunately here if you have to edit the order, you've to edit it in lookup too below which is tied with unity
	public static Dictionary<string, AudioClip> sfxAudioClipsLookup;


	private void Start()
	{
		// Keys map to list positions, so the inspector list needs at least five clips in this
		// order. The static lookup stays null until this Start runs.
		sfxAudioClipsLookup = new Dictionary<string, AudioClip>
		{
			{"NormalPickupSound", sfxAudioClips[0]},
			{"SpecialPickupSound", sfxAudioClips[1]},
			{"NotePickupSound", sfxAudioClips[2]},
			{"DoorSound", sfxAudioClips[3]},
			{"KeySound", sfxAudioClips[4]},

		};
	}
}
