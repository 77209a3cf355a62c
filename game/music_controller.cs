using UnityEngine;

/// <summary>
/// The level music: change_music plays one track of the list on its AudioSource.
/// </summary>
public class music_controller : MonoBehaviour
{
    public AudioClip[] tracks;

    public void change_music(int track)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = tracks[track];
        source.Play();
    }
}
