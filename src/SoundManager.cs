/*
 * Plays effects on one of two AudioSources added in Awake and keeps a single optional callback
 * that runs once a clip's length has elapsed. StopAllSound silences both sources and drops that
 * callback.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : SingletonObject<SoundManager>
{
    private AudioSource mSFX;
    private AudioSource mBGM;
    private System.Action mCallback;

    void Awake()
    {
        if (mSFX == null)
        {
            mSFX = gameObject.AddComponent<AudioSource>();
        }

        if (mBGM == null)
        {
            mBGM = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlaySingle(AudioClip clip)
    {
        // Skips only a repeat of the clip already playing; any other clip replaces it.
        if (mSFX.isPlaying && mSFX.clip == clip)
        {
            return;
        }
        mSFX.clip = clip;
        mSFX.Play();
    }

    public void PlaySingle(AudioClip clip, System.Action callback)
    {
        PlaySingle(clip);
        // Replaces any earlier callback and stops its wait; the wait still uses the full clip length
        // even if the clip was already playing.
        mCallback = callback;
        StopCoroutine("CheckSoundComplete");
        StartCoroutine("CheckSoundComplete", clip.length);
    }

    IEnumerator CheckSoundComplete(float time)
    {
        yield return new WaitForSeconds(time);

        if (mCallback != null)
        {
            mCallback.Invoke();
        }
    }

    public void StopAllSound()
    {
        // With the callback cleared, a wait that is still running finishes without invoking
        // anything.
        mCallback = null;
        mSFX.Stop();
        mBGM.Stop();
    }
}
