/*
 * Plays one-shot sound effects through one 2D AudioSource. Awake sets it up and publishes this
 * component as the static Instance, so the most recently woken one is used.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class SoundsManager : MonoBehaviour {
    AudioSource audioSource;
    [SerializeField] AudioClip bottleHit1;
    [SerializeField] AudioClip bottleHit2;
    [SerializeField] AudioClip bottleThrow;

    [SerializeField] AudioClip win;
    public static SoundsManager Instance;
    void Awake() {
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 0;
        audioSource.playOnAwake = false;
        audioSource.volume = 1f;
        audioSource.loop = false;
        Instance = this;
    }

    public void PlayHit() {
        // Integer Random.Range excludes 2, so hit is 0 or 1 and each clip plays about half the
        // time.
        int hit = Random.Range(0, 2);
        audioSource.PlayOneShot(hit < 1 ? bottleHit1 : bottleHit2);
    }

    public void PlayThrow() {
        audioSource.PlayOneShot(bottleThrow);
    }

    public void PlayWin() {
        audioSource.PlayOneShot(win);
    }

    public void StopPlay() {
        audioSource.Stop();
    }


    public bool IsPlaying() {
        return audioSource.isPlaying;
    }
}
