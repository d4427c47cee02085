// Stand-in for the ad service (the game's ad front over the ad network): no ad is ever ready and none is shown.
using UnityEngine;

public class AdHandler : MonoBehaviour
{
    public static AdHandler ads;

    /// <summary>Set when the no-ads licence is owned; kept as set.</summary>
    public bool Adfree;
    public bool AdError;
    public string AdLoadError = "";
    public bool rewardedAdNotified;

    void Awake()
    {
        if (ads != null && ads != this)
        {
            // One ad front for the whole run: a second copy (a reloaded scene) removes itself.
            Destroy(this);
            return;
        }
        ads = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool RewardedAdReady()
    {
        return false;
    }

    /// <summary>Seconds until the next rewarded video may be shown; 0 means no countdown (and no ad is coming).</summary>
    public int TimeUntilVideoReady()
    {
        return 0;
    }

    public void ShowRewardedVideoAd()
    {
    }

    public void RequestBannerTop()
    {
    }

    public void FinishBannerTop()
    {
    }

    public void FinishBannerBottom()
    {
    }
}
