/*
 * Holds two clips and a helper that copies a clip's sample data into a new clip.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public AudioClip audioClip1;

    public AudioClip audioClip2;

    private void Awake()
    {

    }

    public AudioClip CloneAudioClip(AudioClip clip)
    {
        AudioClip newClip = AudioClip
            .Create(clip.name, clip.samples, clip.channels, clip.frequency, false);
        // The buffer holds interleaved samples, so 1000 stereo samples need 2000 floats.
        float[] tmpData = new float[clip.samples * clip.channels];
        clip.GetData(tmpData, 0);
        newClip.SetData(tmpData, 0);

        return newClip;
    }
}
