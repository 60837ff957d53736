/*
 * Panel buttons. ShowVideo plays a rewarded video that grants the configured card, and DontShow
 * only closes the panel. Both hide it.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardedPanelManager : MonoBehaviour
{
    [SerializeField]
    SceneLoader sceneloader = null;

    [SerializeField]
    int card = 0;

    public void ShowVideo()
    {
        AdsManager.Instance.ShowRewardBasedVideo(card);
        gameObject.SetActive(false);
    }

    public void DontShow()
    {
        gameObject.SetActive(false);
    }
}
