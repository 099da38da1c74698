/*
 * Routes each listed AudioSource to the shared BGM mixer group once, when the object wakes.
 */
using UnityEngine;

public class SetBGMMixer : MonoBehaviour
{
    [SerializeField] private AudioSource[] sources;

    private void Awake()
    {
        for(int i = 0; i < sources.Length; i++)
        {
            sources[i].outputAudioMixerGroup = AudioManager.Instance.BGMMixer;
        }
    }
}
