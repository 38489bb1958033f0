/*
 * Loads audio clips from Resources into static fields in Start and plays them through a static
 * AudioSource by string key, so any script can call PlaySound without a reference. PlaySound
 * depends on Start having run on an instance in the scene, because the clips and audioSrc are only
 * set there.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static AudioClip playerHitSound;
    public static AudioClip enemyHitSound;
    public static AudioClip crashSound;
    public static AudioClip fireballSound;
    public static AudioClip crossSound;
    public static AudioClip infestSound;
    public static AudioClip hillSound;

    static AudioSource audioSrc;

    void Start()
    {
        playerHitSound = Resources.Load<AudioClip>("Char");
        enemyHitSound = Resources.Load<AudioClip>("Enemy");
        crashSound = Resources.Load<AudioClip>("Crash");
        fireballSound = Resources.Load<AudioClip>("Fire");
        crossSound = Resources.Load<AudioClip>("Throw");
        hillSound = Resources.Load<AudioClip>("hill");

        audioSrc = GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    /// <summary>
    /// The keys match the resource names loaded in Start; with no default case, a key such as
    /// "Jump" is silently ignored.
    /// </summary>
    public static void PlaySound(string clip)
    {
        switch (clip)
        {
            case "Char":
                audioSrc.PlayOneShot(playerHitSound);
                break;
            case "Enemy":
                audioSrc.PlayOneShot(enemyHitSound);
                break;
            case "Crash":
                audioSrc.PlayOneShot(crashSound);
                break;
            case "Fire":
                audioSrc.PlayOneShot(fireballSound);
                break;
            case "Throw":
                audioSrc.PlayOneShot(crossSound);
                break;
            case "hill":
                audioSrc.PlayOneShot(hillSound);
                break;
        }
    }
}
