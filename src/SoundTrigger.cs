/*
 * Plays background music from Start, plus short effect clips. Turning music off or on only toggles
 * mute, so the track keeps its position.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    public AudioSource music;
    public AudioSource effects;
    public AudioClip clipGemsEarned;
    public AudioClip clipButtonClick;

    void Start()
    {
        music.Play();
    }

    public void TurnMusicOff()
    {
        music.mute = true;
    }

    public void SetMusicOn()
    {
        music.mute = false;
    }

    public void PlayGemsEarned()
    {
        effects.PlayOneShot(clipGemsEarned);
    }

    public void PlayButtonClick()
    {
        effects.PlayOneShot(clipButtonClick);
    }
}
