/*
 * A persistent singleton that holds cross-scene state: the interstitial-shown flag and the ad
 * network order lists. Any later copy destroys its own object.
 */
using UnityEngine;

public class GlobalStateData : MonoBehaviour {
	public static GlobalStateData Instance;
	public bool interstitialShown;

    public int banners = 0;
    public int inters = 0;
    public string[] banners_str;
    public string[] inters_str;

    public bool filled = false;

    void Awake(){
		if (Instance == null) {
			DontDestroyOnLoad (this);
			Instance = this;
			interstitialShown = false;
		} else if (Instance != this) {
			Destroy (gameObject);
		}
	}
}
