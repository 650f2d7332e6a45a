/*
 * Five seconds after Start, fades the panel's Image from its starting color to fully transparent
 * over fadeDuration seconds, then deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelFade : MonoBehaviour
{
    public GameObject panel;
    public float fadeDuration = 1f;

    private Image panelImage;
    private Color initialColor;

    private void Start()
    {
        panelImage = panel.GetComponent<Image>();
        initialColor = panelImage.color;
        StartCoroutine(WaitAndFade());
    }
    
    private IEnumerator WaitAndFade()
    {
        yield return new WaitForSeconds(5f);   //Waits 5 seconds

        // Fade the panel out
        float elapsedTime = 0f;
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps its factor at 1; for example, with fadeDuration 1, half a second in
            // gives the color halfway to clear.
            panelImage.color = Color.Lerp(initialColor, Color.clear, elapsedTime / fadeDuration);
            yield return null;
        }
       
        // Deactivate the panel
        panel.SetActive(false);
    }
}
