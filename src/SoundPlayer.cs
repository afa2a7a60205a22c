/*
 * Plays UI sound clips through one AudioSource shared by every SoundPlayer; the first instance to
 * wake finds it on the Sound child of the GameApp object.
 */
using UnityEngine;

public class SoundPlayer :MonoBehaviour
{
    public AudioClip AudioClip;
    static public AudioSource AudioSource;

    void Awake()
    {
        if (AudioSource == null)
        {
            AudioSource = GameObject.Find("GameApp").transform.FindChild("Sound").GetComponent<AudioSource>();
        }
    }

    public void PlaySound(AudioClip ac)
    {

            // A null argument falls back to the component's own AudioClip; with neither, nothing
            // plays.
            if (ac != null)
            {
                AudioSource.PlayOneShot(ac);
            }
            else if (AudioClip != null)
            {
                AudioSource.PlayOneShot(AudioClip);
            }
    }

    void OnClick()
    {
        if (AudioClip != null)
        {
            AudioSource.PlayOneShot(AudioClip);
        }

    }
}
