/*
 * Starts the level music and sends stop, play and volume calls to currentMusic, which is the level
 * or boss source. SwitchMusics only swaps which source that is, without stopping or playing, so
 * callers stop, switch, then play.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource levelMusic;
    public AudioSource bossMusic;
    public AudioSource stingerMusic;

    private AudioSource currentMusic;

    void Start()
    {
        currentMusic = levelMusic;
        currentMusic.Play();
    }

    public void StopLevelMusic()
    {
        currentMusic.Stop();
    }

    public void PlayLevelMusic()
    {
        currentMusic.Play();
    }

    public void SwitchMusics()
    {
        if (currentMusic == levelMusic)
        {
            currentMusic = bossMusic;
        }
        else
        {
            currentMusic = levelMusic;
        }
    }

    public void SetVolumeHigh()
    {
        currentMusic.volume = 1f;
    }

    public void PlayStingerMusic()
    {
        stingerMusic.Play();
    }
}
