/*
 * Disables all Unity logging for the rest of the run, then loads the splash scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Preload : MonoBehaviour {

    private void Start() {
        Debug.unityLogger.logEnabled = false;
        SceneManager.LoadScene("SplashScene");
    }

}
