/*
 * Plays one-shot sound effects through a single shared AudioSource. It also turns the effects and
 * the main camera's music on or off from stored GarvovoPrefs settings.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip buttonClick;
    public AudioClip diceRoll;
    public AudioClip newGameStarts;
    public AudioClip pieceMoved;                        
    public AudioClip landedOnSafePlace;
    public AudioClip reachedHome;                       
    public AudioClip goBackToHomeAfterKilled;
    public AudioClip celebrateOnGameComplete;
    public AudioSource audioSource;

    public void ChangeSoundVolume()
    {
        // Reads SoundOn with a default of 1. Any value other than 1 mutes the effects source; for
        // example, 0 gives volume 0.
        audioSource.volume = GarvovoPrefs.GetInt("SoundOn", 1) == 1 ? 1 : 0;
    }

    public void ChangeMusicVolume()
    {
        // Music comes from the AudioSource on the main camera, not from audioSource. This throws
        // if no camera is tagged MainCamera or if the camera has no AudioSource.
        Camera.main.gameObject.GetComponent<AudioSource>().volume = GarvovoPrefs.GetInt("MusicOn", 1) == 1 ? 1 : 0;
    }

    public void PlayButtonClick()
    {
        // PlayOneShot lets clips overlap on the same source, and the volume set in
        // ChangeSoundVolume scales each one.
        audioSource.PlayOneShot(buttonClick);
    }

    public void PlayDiceRoll()
    {
        audioSource.PlayOneShot(diceRoll);
    }

    public void PlayNewGameStart ()
    {
        audioSource.PlayOneShot(newGameStarts);
    }

    public void PlayPieceMoved ()
    {
        audioSource.PlayOneShot(pieceMoved);
    }

    public void PlayLandedOnSafePlace()
    {
        audioSource.PlayOneShot(landedOnSafePlace);
    }

    public void PlayReachedHome()
    {
        audioSource.PlayOneShot(reachedHome);
    }

    public void PlayGoBackToHomeAfterGettingKilled()
    {
        audioSource.PlayOneShot(goBackToHomeAfterKilled);
    }

    public void PlayCelebrateOnGameComplete()
    {
        audioSource.PlayOneShot(celebrateOnGameComplete);
    }
}
