/*
 * Slides and fades one canvas in at a time: SetActiveCanvas hides the previous canvas before
 * showing the new one, and only the shown canvas's CanvasGroup is left interactable. Each canvas
 * needs a CanvasGroup and its panel as first child.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Type;

public class ActionCanvasTransition : MonoBehaviour {
    private Transform activeCanvas;

    public void SetActiveCanvas(GameObject canvas) {
        // Selecting the same canvas again skips the hide and replays the show from the panel's
        // current place and alpha; passing null hides the current canvas and leaves none active.
        if (canvas == null || activeCanvas != canvas.transform) {
            ClearActiveCanvas();
        }
        if (canvas != null) {
            activeCanvas = canvas.transform;
            ShowCanvas(activeCanvas.transform.GetChild(0) as RectTransform); // Get panel inside canvas
            activeCanvas.GetComponent<CanvasGroup>().interactable = true;
        } else {
            activeCanvas = null;
        }
    }

    public void ClearActiveCanvas() {
        if (activeCanvas != null) {
            activeCanvas.GetComponent<CanvasGroup>().interactable = false;
            HideCanvas(activeCanvas.transform.GetChild(0) as RectTransform); // Get panel inside canvas
        }
    }

    // Moves canvas offscreen
    private void HideCanvas(RectTransform panel) {
        // Hiding slides the panel to x -200 in 0.2s while the canvas fades out in 0.1s; showing
        // targets x 200 over 0.4s.
        Vector2 target = panel.anchoredPosition;
        target.x = -200f;

        StartCoroutine(Auto.MoveRectTo(panel, target, 0.2f, EaseType.CubeIn));
        StartCoroutine(FadeCanvas(panel.parent.gameObject, 0f, 0.1f));
    }

    // Moves canvas onscreen
    private void ShowCanvas(RectTransform panel) {
        Vector2 target = panel.anchoredPosition;
        target.x = 200f;

        StartCoroutine(Auto.MoveRectTo(panel, target, 0.4f, EaseType.CubeOut));
        StartCoroutine(FadeCanvas(activeCanvas.gameObject, 1f, 0.4f));
    }

    /// <summary>
    /// Alpha moves linearly from its value at start; e.g. 0 to 1 over 0.4s gives 0.25 after 0.1s of
    /// frames. MoveTowards clamps elapsed at duration, and a zero duration skips the loop, so alpha
    /// always ends exactly at target.
    /// </summary>
    private IEnumerator FadeCanvas(GameObject canvas, float target, float duration) {
        CanvasGroup canvasGroup = canvas.GetComponent<CanvasGroup>();
        float elapsed = 0f;
        float start = canvasGroup.alpha;
        float range = target - start;

        while (elapsed < duration) {
            elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
            canvasGroup.alpha = start + range * (elapsed / duration);

            yield return null;
        }

        canvasGroup.alpha = target;
    }
}
