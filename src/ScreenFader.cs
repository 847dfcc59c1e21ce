using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A black image over the screen that hides a change of scene objects: it darkens, then clears.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public static ScreenFader Instance;
    public Image fadeImage;
    public float fadeTime = 0.5f;

    void Awake()
    {
        Instance = this;
    }

    public void Fade()
    {
        StopAllCoroutines();
        StartCoroutine(FadeInAndOut());
    }

    IEnumerator FadeInAndOut()
    {
        float half = fadeTime / 2;
        fadeImage.gameObject.SetActive(true);
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            fadeImage.color = new Color(0, 0, 0, t < half ? t / half : (fadeTime - t) / half);
            yield return null;
        }
        fadeImage.gameObject.SetActive(false);
    }
}
