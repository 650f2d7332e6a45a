using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelSwitcher : MonoBehaviour
{
    public GameObject[] panels;
    public float transitionSpeed = 0.2f;

    private int currentPanelIndex = 0;
    private bool isSwipeInProgress = false;
    private Vector2 touchStartPosition;
    private Vector3[] panelPositions;
    private Vector3 visiblePosition;
    private Vector3 targetPositionLeft;
    private Vector3 targetPositionRight;

    private void Start()
    {
        // Set all panels inactive except the first one
        for (int i = 0; i < panels.Length; i++)
        {
            // Requires at least one panel; index 0 is shown and the rest hidden.
            panels[i].SetActive(i == currentPanelIndex);
        }

        // Store visible position
        visiblePosition = panels[0].transform.localPosition;

        // Store target positions for each panel
        targetPositionLeft = new Vector3(-1083f, 214f, visiblePosition.z);
        // Off-screen slide targets in local coordinates; every panel reuses the first panel's z.
        targetPositionRight = new Vector3(1087f, 214f, visiblePosition.z);

        // Store the current position of each panel
        panelPositions = new Vector3[panels.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            panelPositions[i] = panels[i].transform.localPosition;
        }
    }

    private void Update()
    {
        // Handle touch input
        if (isSwipeInProgress)
        {
            // A swipe also ends when all touches are released.
            if (Input.touchCount == 0)
            {
                // Swipe is finished
                isSwipeInProgress = false;
                return;
            }

            // Once the finger is off its start x, one switch starts and the swipe ends, so one
            // drag moves one panel.
            Touch touch = Input.GetTouch(0);
            Vector2 touchPosition = touch.position;

            // Determine swipe direction
            if (touchPosition.x < touchStartPosition.x)
            {
                // Swipe left
                StartCoroutine(SwitchPanelCoroutine(1));
                isSwipeInProgress = false;
            }
            else if (touchPosition.x > touchStartPosition.x)
            {
                // Swipe right
                StartCoroutine(SwitchPanelCoroutine(-1));
                isSwipeInProgress = false;
            }
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            // Swipe started
            touchStartPosition = Input.GetTouch(0).position;
            isSwipeInProgress = true;
        }

        // Handle keyboard input
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Switch to previous panel
            StartCoroutine(SwitchPanelCoroutine(-1));
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            // Switch to next panel
            StartCoroutine(SwitchPanelCoroutine(1));
        }
    }

    private IEnumerator SwitchPanelCoroutine(int direction)
    {
        // Remember the outgoing panel before the index changes.
        int toMovePanel = currentPanelIndex;

        // Calculate the next panel index
        currentPanelIndex = Mathf.Clamp(currentPanelIndex + direction, 0, panels.Length - 1);

        // Already at the first or last panel
        if (currentPanelIndex == toMovePanel)
        {
            // Clamping means swipes past either end do nothing.
            yield break;
        }

        // Set target position for the panel to slide in/out
        Vector3 targetPosition = direction > 0 ? targetPositionLeft : targetPositionRight;

        // Slide the current panel out of view
        float elapsedTime = 0f;
        // Despite its name, transitionSpeed is a duration in seconds.
        float duration = transitionSpeed; // Time in seconds for the transition

        while (elapsedTime < duration)
        {
            // Each slide starts from the panel's position recorded in Start, not its current
            // position.
            panels[toMovePanel].transform.localPosition = Vector3.Lerp(panelPositions[toMovePanel], targetPosition, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Set the next panel visible
        panels[currentPanelIndex].SetActive(true);


            
        // Set the current panel inactive and reset its position
        panels[toMovePanel].transform.localPosition = targetPosition;
        panels[toMovePanel].SetActive(false);
        // The panel is moved back to the visible position after it is hidden, ready for next time.
        panels[toMovePanel].transform.localPosition = visiblePosition;
    }

}
