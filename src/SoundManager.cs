using UnityEngine;

/// <summary>
/// Holds the sources and clips: the music, the sounds and the run loop.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
    public AudioSource BackgroundSoundSource, SoundSource, RunSoundSource;
    // The player's clips: 0 footstep, 1 fire.
    public AudioClip[] playerSounds;
    // One clip for each GameManager.SoundState.
    public AudioClip[] gameSounds;

    public void playPlayerSound(int index)
    {
        SoundSource.PlayOneShot(playerSounds[index]);
    }

    public void playGameSound(GameManager.SoundState sound)
    {
        SoundSource.PlayOneShot(gameSounds[(int)sound]);
    }

    public void stopRunSound()
    {
        RunSoundSource.Stop();
    }

    public void MuteMusic()
    {
        BackgroundSoundSource.mute = true;
    }

    public void UnMuteMusic()
    {
        BackgroundSoundSource.mute = false;
    }

    public void UnMuteSound()
    {
        SoundSource.mute = false;
        RunSoundSource.mute = false;
    }
}
