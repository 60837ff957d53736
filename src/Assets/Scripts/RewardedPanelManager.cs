using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardedPanelManager : MonoBehaviour
{
    [SerializeField]
    SceneLoader sceneloader = null;

    public void ShowVideo()
    {
    }

    public void DontShow()
    {
    }
}
