/*
 * Loads scenes behind FadeImage's black overlay. Each Load method refuses to start while a load is
 * running, records the current scene as previous, starts the fade and begins an async load with
 * activation held. Update switches scenes once loading reaches 0.9 and the fade is done. On the
 * splash scene it also waits until an interstitial has been shown or six seconds have passed.
 * Escape goes back to the serialized previous scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SceneLoader : MonoBehaviour {
    [SerializeField] private FadeImage fadeImage;
    [SerializeField] private string previousScene;
    AsyncOperation loading;

    /// <summary>
    /// Seconds spent loading from the splash before InterstitialShown is forced true, so activation
    /// stops waiting for an ad.
    /// </summary>
    const float cd = 6;
    float cdcount;

    [SerializeField] private GameObject selectionPanel;

    private void Update() {
        if (loading != null) {
            // A progress of 0.456 shows as 46%; at 1% or below the text reads loading.
            if (loading.progress * 100 > 1) {
                //If we are loading the splash, add the message about no internet
                if (SceneManager.GetActiveScene().name.Equals("SplashScene")) {
                    fadeImage.setLoadText(Mathf.Round(loading.progress * 100) + "%\n" + "If it takes too long maybe you don't have Internet.");
                } else {
                    fadeImage.setLoadText(Mathf.Round(loading.progress * 100) + "%");
                }
            } else {
                fadeImage.setLoadText("loading");
            }
        }

        if (loading != null) {
            if (SceneManager.GetActiveScene().name.Equals("SplashScene")) {
                // cdcount grows only while a load is running on the splash scene.
                cdcount += Time.deltaTime;
                if (cdcount >= cd) {
                    if (!AdController.InterstitialShown) {
                        AdController.InterstitialShown = true;
                    }
                }

                // Exceptions from the ad calls are swallowed, so they do not stop this Update or
                // the load.
                try {
                    Debug.Log("LOADED: " + AdController.InterstitialLoaded + " SHOWN: " + AdController.InterstitialShown);
                    if (AdController.InterstitialLoaded && !AdController.InterstitialShown) {
                        Debug.Log("MOSTRANDO AD");
                        if (AdController.AdmobFirstInsterstitial) {
                            AdsManager.Instance.ShowInterstitial();
                        } else {
                            AdsManager.Instance.ShowInterstitialFacebook();
                        }
                    }
                }
                catch (System.Exception) { }

                // Unity holds an activation-blocked load at progress 0.9, so this is the ready
                // test; the splash also waits for the ad flag.
                if (loading.progress >= 0.9 && fadeImage.IsFaded() && AdController.InterstitialShown) {
                    loading.allowSceneActivation = true;
                }
            } else if (loading.progress >= 0.9 && fadeImage.IsFaded()) {
                loading.allowSceneActivation = true;
            }
        }

        // In SlotScene, Escape is ignored until the rating window has been recorded as shown.
        if (SceneManager.GetActiveScene().name.Equals("SlotScene") && PlayerPrefsData.GetRatingWindowShowed() == 0)
            return;

        if (loading == null && Input.GetKeyDown(KeyCode.Escape)) {
            GoBack();
        }
    }

    void SavePreviousScene() {
        PlayerPrefsData.SavePreviousScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Activation stays off so the new scene waits for the fade; Update turns it on.
    /// </summary>
    public void LoadGameScene() {
        if (loading != null)
            return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("GameScene");
        loading.allowSceneActivation = false;
    }

    public void LoadSlotScene() {
        if (loading != null)
            return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("SlotScene");
        loading.allowSceneActivation = false;
    }

    public void LoadInventoryScene() {
        if (loading != null)
            return;

        // Once 30 or more throws are counted, opening this scene shows an interstitial and resets
        // the counter.
        if (PlayerPrefsData.GetThrows() >= 30) {
            if (AdController.AdmobFirstInsterstitial) {
                AdsManager.Instance.ShowInterstitial();
            } else {
                AdsManager.Instance.ShowInterstitialFacebook();
            }

            PlayerPrefsData.SaveThrows(0);
        }

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("InventoryScene");
        loading.allowSceneActivation = false;
    }

    public void LoadSplashScene() {
        if (loading != null)
            return;



        // Clears the flag so the splash's Update tries to show an interstitial again.
        AdController.InterstitialShown = false;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("SplashScene");
        loading.allowSceneActivation = false;
    }

    public void LoadStoreScene() {
        if (loading != null)
            return;

        if (PlayerPrefsData.GetThrows() >= 30) {
            if (AdController.AdmobFirstInsterstitial) {
                AdsManager.Instance.ShowInterstitial();
            } else {
                AdsManager.Instance.ShowInterstitialFacebook();
            }

            PlayerPrefsData.SaveThrows(0);
        }

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("StoreScene");
        loading.allowSceneActivation = false;
    }

    public void LoadPreviousScene() {
        if (loading != null)
            return;

        fadeImage.StarFadingIn();
        // Reads the stored previous scene before overwriting it with the current one, e.g. going
        // from StoreScene back to GameScene stores StoreScene.
        loading = SceneManager.LoadSceneAsync(PlayerPrefsData.GetPreviousScene());
        loading.allowSceneActivation = false;

        SavePreviousScene();
    }

    /// <summary>
    /// Unlike the Load methods, this goes to the serialized previousScene and does not record the
    /// current scene.
    /// </summary>
    public void GoBack() {
        if (selectionPanel) {
            if (SceneManager.GetActiveScene().name.Equals("InventoryScene") && selectionPanel.activeSelf)
                return;
        }

        if (loading != null || SceneManager.GetActiveScene().name.Equals("SplashScene"))
            return;

        // ShowAdTime flips on each back press from GameScene, so an interstitial shows on every
        // second press.
        if (SceneManager.GetActiveScene().name.Equals("GameScene")) {
            AdController.ShowAdTime = !AdController.ShowAdTime;
            if (AdController.ShowAdTime) {
                if (AdController.AdmobFirstInsterstitial) {
                    AdsManager.Instance.ShowInterstitial();
                } else {
                    AdsManager.Instance.ShowInterstitialFacebook();
                }
            }
        }

        // Marking the overlay faded first lets Update activate the scene as soon as loading
        // reaches 0.9, without waiting for the fade-in.
        fadeImage.fade();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync(previousScene);
        loading.allowSceneActivation = false;
    }
}
