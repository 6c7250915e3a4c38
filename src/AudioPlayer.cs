/*
 * Plays sounds by name: it finds the first clip in clips with that name and plays it once on this
 * object's AudioSource.
 */
using System;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	public static AudioPlayer instance;

	public AudioClip[] clips;
	private AudioSource source;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public void playSound(string name)
	{
		source.PlayOneShot(Array.Find(clips, clip => clip.name == name));
	}
}
