/*
 * Plays one-shot clips through one AudioSource. Before each clip it moves to the given point and
 * picks a pitch between 0.9 and 1.1.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioSource _source;

    private void Awake()
    {
        instance = this;
        _source = GetComponent<AudioSource>();
    }

    public void PlayClip(AudioClip clip, Vector3 position)
    {
        transform.position = position;
        _source.pitch = Random.Range(0.9f, 1.1f);
        _source.PlayOneShot(clip, GameSettings.soundVolume);
    }
}
