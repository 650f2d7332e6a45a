using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hit sets both timers; Update jitters the camera and OnGUI paints a full-screen flash until
/// they run out.
/// </summary>
public class ScreenshakeAndFlash : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTransform;
    public float shakeDuration = 0.5f;
    public float shakeMagnitude = 0.1f;
    public Color flashColor = Color.white;
    public float flashDuration = 0.1f;

    private Vector3 originalCameraPosition;
    private float shakeTimer = 0f;
    private float flashTimer = 0f;

    void Awake()
    {
        // The camera rests here until the first hit.
        originalCameraPosition = cameraTransform.localPosition;
    }

    public void ShakeAndFlash()
    {
        // hole original Position der Kamera-Transformation
        // A hit during a shake keeps the rest from before, not the jittered position.
        if (shakeTimer <= 0) originalCameraPosition = cameraTransform.localPosition;
        shakeTimer = shakeDuration;
        flashTimer = flashDuration;
    }

    void Update()
    {
        if (shakeTimer > 0)
        {
            // lasse den RandomVector 3D Anteil der Inst des Collider Objekts sich bewegen von der Kameraposition aus und die geschätzte Zeitdauer verkürzen
            cameraTransform.localPosition = originalCameraPosition + Random.insideUnitSphere * shakeMagnitude;
            shakeTimer -= Time.deltaTime;
        }
        else
        {
            // wenn nicht, setze Timer für Dauer der Kamerabewebung auf 0 und lasse Kamera weiterlaufen (nicht wackeln)
            shakeTimer = 0f;
            // Runs every frame when idle, so the camera's local position stays pinned to the last
            // recorded rest.
            cameraTransform.localPosition = originalCameraPosition;
        }

        if (flashTimer > 0)
        {
            // reduziert Flash Timer je nach gemessener Zeit s. h. vielen Updates in der Zeit seit letztem Update call
            flashTimer -= Time.deltaTime;
        }
    }

    void OnGUI()
    {
        if(flashTimer > 0){
            Color originalGUIColor = GUI.color;
            GUI.color = flashColor;
            // GUI.color tints the white texture, and the old color is restored so other GUI
            // drawing is not tinted.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
            GUI.color = originalGUIColor;
        }

    }
}
