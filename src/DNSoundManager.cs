/*
 * Plays one-shot sound effects and looping background music from clips in a Resources "sound"
 * folder. Each effect gets its own temporary AudioSource object parented to the top state. A
 * per-frame list of names keeps the same effect from starting twice in one frame, and
 * DNStateManager clears that list once per frame in its Update. Music uses a single AudioSource on
 * this object, which SetSoundEnabled pauses and resumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DNSoundManager : MonoBehaviour
{
	/// <summary>
	/// Cached on the first GetInstance call, found through a scene object named "SoundManager".
	/// </summary>
	private static DNSoundManager instance;
	
	AudioSource musicSource;
	
	List<string> soundPlayedThisFrame = new List<string>();
	
	/// <summary>
	/// Reads the saved setting when the component is constructed; SetSoundEnabled later overwrites
	/// it.
	/// </summary>
	bool soundEnabled = GameData.GetInstance().IsSoundOn();

	public static DNSoundManager GetInstance()
	{
		if (instance == null)
		{
			instance = GameObject.Find("SoundManager").GetComponent<DNSoundManager>();
		}
		return instance;
	}

	/// <summary>
	/// Returns null when sound is off, the name is empty, the sound was already played this frame,
	/// or the clip is missing. Each call creates a new object under the top state, destroyed when the
	/// clip has played or when that state is popped.
	/// </summary>
	public AudioClip PlaySound(string sound_name, float volume = 1.0f)
    {
		if (!soundEnabled)
        {
			return null;
        }

		if (sound_name == string.Empty)
        {
			return null;    
        }

		// A name already played this frame returns null instead of layering a second copy.
		if (soundPlayedThisFrame.IndexOf(sound_name) != -1)
        {
			return null;
        }
        
		soundPlayedThisFrame.Add(sound_name);

		DNGameState state = DNStateManager.GetInstance().GetTopState();

		GameObject obj = new GameObject();
		obj.name = "sound_object";

		if (state)
        {
			obj.transform.SetParent(state.transform);
        }

		AudioSource source = obj.AddComponent<AudioSource>();

		source.clip = Resources.Load("sound/" + sound_name, typeof(AudioClip)) as AudioClip;

		if (source.clip == null)
        {
			Debug.LogWarning("Couldn't find AudioClip with name '" + sound_name + "'. Are you sure the file is in a folder named 'Resources'?");
			Destroy(obj);
			return null;
        }

		source.volume = volume;
        source.loop = false;
		source.Play();
		Destroy(obj, source.clip.length);
		return source.clip;
	}

	public AudioClip PlayMusic()
	{	
		string sound_name="music";
		// Music loops at a fixed volume of 0.3.
		float volume = 0.3f;
		if (!soundEnabled)
        {
			return null;
        }
		
		AudioClip audio_clip = Resources.Load( "sound/" + sound_name, typeof(AudioClip)) as AudioClip;

		if (audio_clip == null)
		{
			Debug.LogWarning("Couldn't find AudioClip with name '" + sound_name + "'. Are you sure the file is in a folder named 'Resources'?");
			return null;
		}
		
		if (musicSource == null)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
		}
		
		musicSource.clip = audio_clip;
		musicSource.loop = true;
		musicSource.volume = volume;
		musicSource.Play();
		
		return audio_clip;
	}

	public void ToggleSound()
	{
		// Flips only the in-memory flag; it neither saves to GameData nor pauses or resumes the
		// music.
		soundEnabled = !soundEnabled;
	}

	public bool IsSoundEnabled()
	{
		return soundEnabled;
	}

	public void SetSoundEnabled(bool enabled)
	{
		GameData.GetInstance().SetSound(enabled);
		soundEnabled = enabled;

		// If music already exists it is only paused or resumed; otherwise it is started the first
		// time sound is turned on.
		if (musicSource)
        {
			if (enabled == false)
			{
				musicSource.Pause();
			}
			else
			{
				musicSource.UnPause();
			}
        }
		else
        {
			if (enabled)
			{
				PlayMusic();
			}
        }
		
	}

	public void UpdateSoundsData()
	{
		soundPlayedThisFrame.Clear();
	}

	public void PlaySoundOnce(string sound_name, float volume = 1.0f)
	{
		if (! soundPlayedThisFrame.Contains(sound_name))
		{
			 PlaySound(sound_name, volume);
		     soundPlayedThisFrame.Add(sound_name);
		}
	}

    
}
