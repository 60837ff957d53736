/*
 * Drives a full-screen black overlay that starts opaque and fades out when the scene opens. On
 * request it fades back in and sets a flag that scene loading checks before switching. Alpha
 * changes by five per second of frame time, so each fade takes about a fifth of a second.
 */
using UnityEngine;
using UnityEngine.UI;


public class FadeImage : MonoBehaviour {

    private Image image;
    private Text loadText;

    private bool fadingIn;
    private bool faded;

    private bool fadingOut = true;

    private void Awake() {
        image = GetComponent<Image>();
        image.color = Color.black;
        loadText = GetComponentInChildren<Text>();

    }

    private void Update() {
        if (fadingOut) {
            image.color -= new Color(0, 0, 0, Time.deltaTime * 5);
            // Below 0.05 the object is disabled, which also stops this Update until StarFadingIn
            // reactivates it.
            if (image.color.a <= 0.05f) {
                fadingOut = false;
                image.gameObject.SetActive(false);
            }
        }

        if (fadingIn) {
            image.color += new Color(0, 0, 0, Time.deltaTime * 5);
            if (image.color.a >= 0.95f) {
                fadingIn = false;
                faded = true;
            }
        }
    }

    public void setLoadText(string text) {
        if (loadText) {
            loadText.text = text;
        }
    }

    public void StarFadingIn() {
        image.gameObject.SetActive(true);
        fadingIn = true;
    }

    public void StarFadingOut() {
        image.gameObject.SetActive(true);
        fadingOut = true;
    }

    public bool IsFaded() {
        return faded;
    }

    public void fade() {
        faded = true;
    }
}
