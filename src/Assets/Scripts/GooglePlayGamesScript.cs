/*
 * Starts sign-in of the local user through Unity's Social API and ignores the result.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

public static class GooglePlayGamesScript {
    public static void StartGPGS() {
        SignIn();
    }

    static void SignIn() {
        Social.localUser.Authenticate((bool success) => {
        });
    }
}
