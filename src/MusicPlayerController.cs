/*
 * Plays myAudioClip on a loop from this object's AudioSource. PrepareLevel must run before either
 * volume setter, because both use the source it fetches.
 */
using UnityEngine;

public class MusicPlayerController : MonoBehaviour, ILevelEntity
{
	public AudioClip myAudioClip;

	private AudioSource _myAudioSource;

	public void PrepareLevel()
	{
		_myAudioSource = GetComponent<AudioSource>();
		
		_myAudioSource.clip = myAudioClip;
		
		_myAudioSource.loop = true;
		
		_myAudioSource.Play();
	}

	public void EnterLevel()
	{}

	public void ResetLevel()
	{}

	public void SetLowVolume()
	{
		_myAudioSource.volume = 0.25f;
	}

	public void SetHighVolume()
	{
		_myAudioSource.volume = 0.75f;
	}
}
