/*
 * Loops a scale pulse to scaleMultiplier and back, taking animTime/2 per half and chained by
 * completion callbacks; Update restarts it when no tween is running.
 */
using UnityEngine;

public class ScaleButton : MonoBehaviour
{
    public float scaleMultiplier;
    public float animTime;

    private void Update()
    {
        if (!LeanTween.isTweening(this.gameObject))
        {
            TweenButton();
        }
    }

    public void TweenButton()
    {
        LeanTween.scale(gameObject, Vector3.one * scaleMultiplier, animTime / 2).setOnComplete(
            () => { LeanTween.scale(gameObject, Vector3.one * 1, animTime / 2).setOnComplete(TweenButton); });
    }

}
