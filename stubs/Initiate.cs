// Small working replacement for the fade-transition asset's Initiate, written from its one caller
// (LaunchGame): a fader kept across scene loads fades its colour in, then loads the scene.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier)
    {
        GameObject fader = new GameObject("Fader");
        Object.DontDestroyOnLoad(fader);
        Fader fade = fader.AddComponent<Fader>();
        fade.scene = scene;
        fade.fadeColor = new Color(col.r, col.g, col.b, 0);
        fade.multiplier = multiplier;
    }
}

public class Fader : MonoBehaviour
{
    public string scene;
    public Color fadeColor;
    public float multiplier;

    void Start()
    {
        StartCoroutine(FadeOut());
    }

    // Alpha rises from 0 to 1 over 1/multiplier seconds, then the scene loads.
    IEnumerator FadeOut()
    {
        while (fadeColor.a < 1)
        {
            yield return null;
            fadeColor.a = Mathf.Clamp01(fadeColor.a + Time.deltaTime * multiplier);
        }
        SceneManager.LoadScene(scene);
        Destroy(gameObject);
    }
}
