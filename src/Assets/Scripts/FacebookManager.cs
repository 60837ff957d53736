/*
 * Initializes the Facebook SDK once, or activates the app when the SDK is already initialized, and
 * keeps this object across scenes. OnHideUnity pauses game time while the SDK hides the game and
 * resumes it afterward.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{

    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
        DontDestroyOnLoad(this.gameObject);
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
