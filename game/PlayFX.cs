/*
 * Plays one-shot sound effects through the AudioSource on this GameObject, with one public method
 * per clip. Each method first checks the shared static GameManager.sound_volume and stays silent
 * when it is zero or below. Otherwise it plays its clip at a fixed volume scale: 0.3 for click,
 * play and zoom, and 1 for the rest. The player-killed method picks its clip at random from an
 * array.
 */
using UnityEngine;

public class PlayFX : MonoBehaviour
{
    public AudioClip click;

    public AudioClip air_strike_sound;

    public AudioClip request_air_strike;

    public AudioClip open_fire;

    public AudioClip mission_accomplish;

    public AudioClip under_heavy_fire;

    public AudioClip[] player_killed;

    public AudioClip play_sound;

    public AudioClip zoom_pressed_sound;

    public AudioClip you_spotted;

    public AudioClip head_shot;

    public AudioClip scream_sound;

    public void Start()
    {
    }

    public void Click()
    {
        // The volume level only gates playback and is not passed on, so any positive value plays
        // at the same loudness.
        if (GameManager.sound_volume > 0)
        {
            // GetComponent looks up the AudioSource on every call. Without one on this GameObject
            // it returns null and PlayOneShot throws.
            GetComponent<AudioSource>().PlayOneShot(click, 0.3f);
        }
    }

    public void play_btn_pressed()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(play_sound, 0.3f);
        }
    }

    public void play_air_strike_sound()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(air_strike_sound, 1f);
        }
    }

    public void play_request_air_strike()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(request_air_strike, 1f);
        }
    }

    public void play_open_fire_sound()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(open_fire, 1f);
        }
    }

    public void play_mission_accomplish_sound()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(mission_accomplish, 1f);
        }
    }

    public void play_under_heavy_fire()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(under_heavy_fire, 1f);
        }
    }

    public void play_player_killed_sound()
    {
        // Integer Range excludes its maximum, so with three clips the index is 0, 1 or 2. The pick
        // is made even when sound is off.
        int index = UnityEngine.Random.Range(0, player_killed.Length);
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(player_killed[index], 1f);
        }
    }

    public void play_zoom_pressed_sound()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(zoom_pressed_sound, 0.3f);
        }
    }

    public void play_you_spotted()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(you_spotted, 1f);
        }
    }

    public void play_head_shot()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(head_shot, 1f);
        }
    }

    public void play_scream_sound()
    {
        if (GameManager.sound_volume > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(scream_sound, 1f);
        }
    }
}
