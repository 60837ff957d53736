/*
 * Opens URL, when it is set, on a mouse click on this object's collider.
 */
using UnityEngine;

public class WebLauncher : MonoBehaviour {
	public string URL;

    void OnMouseDown()
    {
        if (URL != null)
        {
            Debug.Log(URL);
            Application.OpenURL(URL);
        }
    }
}
