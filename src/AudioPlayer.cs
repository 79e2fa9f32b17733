/*
 * Keeps one audio object alive across scene loads, made on first use of Instance, with two
 * sources. The first source, which GetComponent finds, loops the background music, and the second
 * plays one-shot effects. Clips load from Resources under Audio/ by name, and asking for the music
 * that is already playing changes nothing.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	private static AudioPlayer instance;

	private AudioSource music;
	private AudioSource sound;

	public static AudioPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AudioPlayer");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AudioPlayer>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		music = gameObject.AddComponent<AudioSource>();
		sound = gameObject.AddComponent<AudioSource>();
	}

	// The same music already playing goes on.
	public void PlayBgMusic(string name)
	{
		if (music.isPlaying && music.clip.name == name) return;
		music.clip = Resources.Load<AudioClip>("Audio/" + name);
		music.loop = true;
		music.Play();
	}

	public void PlaySound(string name, float volume)
	{
		sound.PlayOneShot(Resources.Load<AudioClip>("Audio/" + name), volume);
	}

	public void PlayUIButtonSound()
	{
		PlaySound("button", 1);
	}
}
