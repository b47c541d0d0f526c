/*
 * Picks a random clip (the int Range excludes music.Length), plays it at full or zero volume from
 * the sound flag, then removes this component.
 */
using UnityEngine;

public class MusicAndSound : MonoBehaviour {
    public AudioSource audio;
    public AudioClip[] music;
	// Use this for initialization
	void Start ()
    {
        audio.clip = music[Random.Range(0, music.Length)];
        audio.volume = GameController.instance.sound?1:0;
        audio.Play();
        Destroy(this);
	}
	
}
