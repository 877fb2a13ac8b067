/*
 * Keeps the most recently woken instance in a static field so other scripts can call ButtonClick,
 * which plays the assigned click clip once through the audio source.
 */
using UnityEngine;

namespace Assets.Source.Audio
{
    /// <summary>
    /// Plays the interface sounds.
    /// </summary>
    public class AudioMaster : MonoBehaviour
    {
        public static AudioMaster instance;

        public AudioSource audioSource;
        public AudioClip buttonClickClip;

        void Awake()
        {
            instance = this;
        }

        public void ButtonClick()
        {
            audioSource.PlayOneShot(buttonClickClip);
        }
    }
}
