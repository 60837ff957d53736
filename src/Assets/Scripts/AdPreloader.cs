/*
 * Requests one interstitial, from the network AdController ranks first, plus a rewarded video, and
 * a static flag keeps this to once.
 */
using UnityEngine;

public class AdPreloader : MonoBehaviour
{
    public void Load()
    {
        if (!AdController.AdsPreloaded)
        {
            if (AdController.AdmobFirstInsterstitial)
                AdsManager.Instance.RequestInterstitial();
            else
                AdsManager.Instance.RequestInterstitialFacebook();

            AdsManager.Instance.RequestRewardBasedVideo();
            AdController.AdsPreloaded = true;
        }
    }


}
