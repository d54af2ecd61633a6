/*
 * A singleton that owns two child AudioSources, one looping for music and one for one-shot 2D
 * effects, and stores the master, sfx and music levels in PlayerPrefs. Awake keeps the first
 * instance and destroys any later copy, so the static instance, its sources and its levels survive
 * scene loads.
 */
using UnityEngine;

// music and sound effects, kept across scenes
public class AudioManager : MonoBehaviour
{
    public enum AudioChannel { Master, Sfx, Music };

    public static AudioManager instance;
    public Transform playerT;       // local player's camera

    public float masterVolumePercent = 1;
    public float sfxVolumePercent = 0.5f;
    public float musicVolumePercent = 0.5f;

    private AudioSource sfx2DSource;
    private AudioSource musicSource;

    void Awake()
    {
        // A second copy destroys its own GameObject and returns before creating any sources.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        GameObject music = new GameObject("Music source");
        music.transform.parent = transform;
        musicSource = music.AddComponent<AudioSource>();
        musicSource.loop = true;
        GameObject sfx = new GameObject("2D sfx source");
        sfx.transform.parent = transform;
        sfx2DSource = sfx.AddComponent<AudioSource>();

        // Saved levels replace the field defaults; missing keys fall back to 1, 0.5 and 0.5.
        masterVolumePercent = PlayerPrefs.GetFloat("master vol", 1);
        sfxVolumePercent = PlayerPrefs.GetFloat("sfx vol", 0.5f);
        musicVolumePercent = PlayerPrefs.GetFloat("music vol", 0.5f);
    }

    public void SetVolume(float volumePercent, AudioChannel channel)
    {
        switch (channel)
        {
            case AudioChannel.Master:
                masterVolumePercent = volumePercent;
                break;
            case AudioChannel.Sfx:
                sfxVolumePercent = volumePercent;
                break;
            case AudioChannel.Music:
                musicVolumePercent = volumePercent;
                break;
        }
        // Only the music source is adjusted immediately; effects pick up the new levels at their
        // next PlaySound2D, since the volume is passed per shot. Master 0.5 with music 0.5 gives
        // 0.25.
        musicSource.volume = musicVolumePercent * masterVolumePercent;

        PlayerPrefs.SetFloat("master vol", masterVolumePercent);
        PlayerPrefs.SetFloat("sfx vol", sfxVolumePercent);
        PlayerPrefs.SetFloat("music vol", musicVolumePercent);
        PlayerPrefs.Save();
    }

    public void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.volume = musicVolumePercent * masterVolumePercent;
        musicSource.Play();
    }

    public void PlaySound2D(AudioClip clip)
    {
        sfx2DSource.PlayOneShot(clip, sfxVolumePercent * masterVolumePercent);
    }
}
