/*
 * Plays one of four clips through one source on request; each Awake makes the newest manager the
 * Instance that callers reach.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public AudioSource audioSource;
    public AudioClip checkpointClip, firstRankClip, notFirstRankClip, swipeClip;
    public static AudioManager Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void Checkpoint_SFX()
    {
        audioSource.PlayOneShot(checkpointClip);
    }

    public void FirstRank_SFX()
    {
        audioSource.PlayOneShot(firstRankClip);
    }

    public void NotFirstRank_SFX()
    {
        audioSource.PlayOneShot(notFirstRankClip);
    }

    public void SwipeSound_SFX()
    {
        audioSource.PlayOneShot(swipeClip);
    }
}
