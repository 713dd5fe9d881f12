/*
 * Plays four named clips through the AudioSource on the same object, but only while SoundState is
 * true. SoundState is read from PlayerPrefs once, in Awake, and other scripts reach the Play_
 * methods through the static Instance.
 */
using UnityEngine;

public class SoundCtrl : MonoBehaviour
{
    public static SoundCtrl Instance;
    public bool SoundState;
    public AudioClip Jump, Button, Purchase, Error;
    private AudioSource source;

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
        // E_BtControl.Sound_Click stores 2 for off and 1 for on; no key yet means on.
        SoundState = PlayerPrefs.GetInt("SoundState") != 2;
    }

    public void Play_Jump()
    {
        Play(Jump);
    }

    public void Play_Button()
    {
        Play(Button);
    }

    public void Play_Purchase()
    {
        Play(Purchase);
    }

    public void Play_Error()
    {
        Play(Error);
    }

    void Play(AudioClip clip)
    {
        if(SoundState)
        {
            source.PlayOneShot(clip);
        }
    }
}
