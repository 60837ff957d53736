/*
 * Rating prompt handlers: accepting opens the store listing, declining calls
 * ShowInterstitialFacebook, and both hide the prompt.
 */
using UnityEngine;


public class Rate : MonoBehaviour {
    public void callURL() {


        Application.OpenURL("market://details?id=com.example.collection");

        this.gameObject.SetActive(false);
    }

    public void no() {


        AdsManager.Instance.ShowInterstitialFacebook();
        this.gameObject.SetActive(false);

    }
}
