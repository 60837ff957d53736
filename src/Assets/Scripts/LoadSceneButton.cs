/*
 * When this object's collider is clicked, calls RequestBanner or RequestBannerFacebook depending
 * on AdController.AdmobFirstBanner, starts sign-in, then loads the configured scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadSceneButton : MonoBehaviour {
    [SerializeField] private string scene;

    public bool bannerUpInSplash;

    void OnMouseDown() {
        if (AdController.AdmobFirstBanner) {
            AdsManager.Instance.RequestBanner(bannerUpInSplash);
        } else {
            AdsManager.Instance.RequestBannerFacebook(bannerUpInSplash);
        }

        GooglePlayGamesScript.StartGPGS();
        SceneManager.LoadScene(scene);

    }
}
