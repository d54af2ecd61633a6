// Stand-in for the ad SDK wrapper: no ads are served, ShowI only logs that an interstitial would show.
using UnityEngine;

public class apd : MonoBehaviour
{
    public static apd singleton;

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

    public void ShowI()
    {
        Debug.Log("ad: interstitial would show");
    }
}
