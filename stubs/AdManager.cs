// Stand-in for the ad service: it shows no ads, it only holds whether the banner shows.
using UnityEngine;

public class AdManager : MonoBehaviour {
    public static AdManager instance;

    public bool IsBannerShown = true;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void HideBanner() {
        IsBannerShown = false;
        Debug.Log("Ad banner hidden");
    }
}
