/*
 * Plays an array of clips one after another on this object's AudioSource, adding one if none
 * exists, then destroys the GameObject one second after the last clip ends.
 */
using UnityEngine;
using System.Collections;

public class AudioSourceHelper : MonoBehaviour
{    
    // 将声音分块
    AudioClip[] clips;

    public void PlayClips(AudioClip[] clips)
    {
        if (audio == null)
        {
            this.gameObject.AddComponent<AudioSource>();
        }

        this.clips = clips;
        StartCoroutine(PlayAudioClips());
    }

    IEnumerator PlayAudioClips()
    {
        if (clips.Length > 0)
        {
            // Play start
            for (int i = 0; i < clips.Length; i++)
            {
                AudioClip clip = clips[i];
                audio.PlayOneShot(clip);
                // Polls every frame until the source stops, so each clip starts only after the
                // previous one finishes; an empty array goes straight to the one-second wait.
                do
                {
                    yield return null;
                }
                while (audio.isPlaying);
            }
            // Play end
        }
        // 播放后1s自动销毁
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
