/*
 * Keeps one music object across scene loads: the first instance becomes the static singleton and
 * persists, later ones destroy themselves; Start asks AudioManager to play the first menu clip, if
 * any.
 */
using UnityEngine;

// themes for the menu and the rounds
public class MusicManager : MonoBehaviour
{
    public static MusicManager singleton;
    public AudioClip[] menuTheme;
    public AudioClip[] mainTheme;

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (menuTheme.Length > 0)
        {
            AudioManager.instance.PlayMusic(menuTheme[0]);
        }
    }
}
