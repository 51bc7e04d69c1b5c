/*
 * Holds the music and effect sources and the two on/off settings, stored in PlayerPrefs with 0
 * meaning on and 1 meaning off. Instance points to the most recently awakened controller, which is
 * kept across scene loads.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public static bool startGame = true;
    public int countLoad;
    public AudioSource _AudioSource_for_Musick, _AudioSource_for_Sound;
    public bool _stateSoundPlay = true, _stateMusickPlay = true;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // A stored 0 or a missing key means on, as playSound reads them.
        _stateSoundPlay = PlayerPrefs.GetInt("stateSoundPlay") == 0;
        _stateMusickPlay = PlayerPrefs.GetInt("StateMusick") == 0;
        // Music always starts playing and is only muted when off, so turning it on later needs no
        // new call to Play.
        _AudioSource_for_Musick.mute = !_stateMusickPlay;
        _AudioSource_for_Musick.Play();
    }
    public void PlaySound(AudioClip clip)
    {
        if (_stateSoundPlay)
        {
            _AudioSource_for_Sound.PlayOneShot(clip);
        }
    }
    public void setStateSound(bool state)
    {
        _stateSoundPlay = state;
        PlayerPrefs.SetInt("stateSoundPlay", state ? 0 : 1);
        PlayerPrefs.Save();
    }
    public void setStateMusick(bool state)
    {
        _stateMusickPlay = state;
        _AudioSource_for_Musick.mute = !state;
        PlayerPrefs.SetInt("StateMusick", state ? 0 : 1);
        PlayerPrefs.Save();
    }
}
