using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the Image through spriteArray, one step per timeInterval seconds.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    public Image image;                  // UI Image component
    public Sprite[] spriteArray;         // Array of sprites to cycle through
    public float timeInterval = 1.0f;    // Time interval between sprite changes

    private int currentIndex = 0;        // Current index of the sprite in the array
    private float timer = 0f;            // Timer to track when to change the sprite

    void Start()
    {
        // Ensure that the Image component and Sprite Array are set
        if (image == null || spriteArray == null || spriteArray.Length == 0)
        {
            Debug.LogError("Image, Sprite Array, or Time Interval not set!");
            // A disabled script gets no Update calls, so the modulo there never sees an empty
            // array.
            enabled = false;  // Disable the script if any required component is missing
            return;
        }

        // Set the initial sprite
        image.sprite = spriteArray[0];
    }

    /// <summary>
    /// Resetting to zero drops the overshoot, so each swap comes up to a frame late; zero or
    /// negative intervals swap every frame.
    /// </summary>
    void Update()
    {
        // Increment the timer by the time passed since last frame
        timer += Time.deltaTime;

        // If the timer reaches the desired time interval, change the sprite
        if (timer >= timeInterval)
        {
            // Reset the timer to 0
            timer = 0;

            // Advance to the next sprite in the array (loop around to the first sprite after the last one)
            currentIndex = (currentIndex + 1) % spriteArray.Length;

            // Set the new sprite on the Image component
            image.sprite = spriteArray[currentIndex];
        }
    }
}
