using System.Collections;
using UnityEngine;

/// <summary>
/// Scales a popup in (0 to 1) or out (1 to 0) over FADE_TIME; FadeOut destroys it at the end.
/// </summary>
public class PopupFade
{
    const float FADE_TIME = 0.2f;
    private GameObject popup;

    public PopupFade(GameObject go)
    {
        popup = go;
    }

    public IEnumerator FadeIn()
    {
        return Scale(0f, 1f, false);
    }

    public IEnumerator FadeOut()
    {
        return Scale(1f, 0f, true);
    }

    IEnumerator Scale(float from, float to, bool destroy)
    {
        float t = 0f;
        while (t < FADE_TIME)
        {
            float s = from + (to - from) * t / FADE_TIME;
            popup.transform.localScale = new Vector3(s, s, s);
            yield return null;
            t += Time.deltaTime;
        }
        popup.transform.localScale = new Vector3(to, to, to);
        if (destroy) Object.Destroy(popup);
    }
}
