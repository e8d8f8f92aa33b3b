/*
 * Holds one unit's queued actions and plays them back as movement. On enable it registers with the
 * ActionPlayback and ActionCanvas on the referenced objects, which write slots through QueueAction
 * and run them through PlayAction; clicking the unit asks ActionCanvasTransition to show its
 * canvas.
 */
using UnityEngine;
using System.Collections;
using Type;

public class ActionQueue : MonoBehaviour {
    public GameObject actionPlaybackObject;
    public GameObject actionCanvas;
    public GameObject actionCanvasTransitionObject;
    public FactionType factionType;
    public Sprite badge;

    /// <summary>
    /// Step size in local units: x for left and right moves, y for up and down.
    /// </summary>
    public Vector2 movementDistance;

    [HideInInspector]
    public ActionType[] actionQueue;

    protected void Awake() {
        // Awake runs before OnEnable, so the array exists before either registrant can use it;
        // unset slots hold ActionType's default value.
        actionQueue = new ActionType[ActionPlayback.totalNumberOfActions];
    }

    protected void OnEnable() {
        actionPlaybackObject.GetComponent<ActionPlayback>().RegisterActionQueue(this);
        actionCanvas.GetComponent<ActionCanvas>().RegisterActionQueue(this);
    }

    protected void OnDisable() {
        // Referenced objects may already be destroyed when this is disabled during teardown, and
        // Unity's null check catches that.
        if (actionPlaybackObject != null) {
            actionPlaybackObject.GetComponent<ActionPlayback>().UnregisterActionQueue(this);
        }
        if (actionCanvas != null) {
            actionCanvas.GetComponent<ActionCanvas>().UnregisterActionQueue(this);
        }
    }

    public void QueueAction(ActionType actionType, int slot) {
        // slot must lie in 0 to totalNumberOfActions - 1, otherwise the array index throws.
        actionQueue[slot] = actionType;
    }

    public IEnumerator PlayAction(int slot) {
        ActionType type = actionQueue[slot];

        // Any ActionType other than these five finishes at once without waiting, so playback moves
        // straight to the next queue.
        if (type == ActionType.MoveLeft) {
            yield return StartCoroutine(MoveLeft());
        } else if (type == ActionType.MoveRight) {
            yield return StartCoroutine(MoveRight());
        } else if (type == ActionType.MoveUp) {
            yield return StartCoroutine(MoveUp());
        } else if (type == ActionType.MoveDown) {
            yield return StartCoroutine(MoveDown());
        } else if (type == ActionType.Wait) {
            yield return StartCoroutine(Wait());
        }
    }

    private IEnumerator Wait() {
        yield return StartCoroutine(Auto.Wait(1f));
    }

    private IEnumerator MoveUp() {
        Vector3 target;
        // Targets are taken from localPosition when the step plays, so steps add up: two MoveUp
        // steps with movementDistance.y of 2 raise the unit by 4.
        target.x = transform.localPosition.x;
        target.y = transform.localPosition.y + movementDistance.y;
        target.z = transform.localPosition.z;

        yield return StartCoroutine(Move(target));
    }

    private IEnumerator MoveDown() {
        Vector3 target;
        target.x = transform.localPosition.x;
        target.y = transform.localPosition.y - movementDistance.y;
        target.z = transform.localPosition.z;

        yield return StartCoroutine(Move(target));
    }

    private IEnumerator MoveLeft() {
        Vector3 target;
        target.x = transform.localPosition.x - movementDistance.x;
        target.y = transform.localPosition.y;
        target.z = transform.localPosition.z;

        yield return StartCoroutine(Move(target));
    }

    private IEnumerator MoveRight() {
        Vector3 target;
        target.x = transform.localPosition.x + movementDistance.x;
        target.y = transform.localPosition.y;
        target.z = transform.localPosition.z;

        yield return StartCoroutine(Move(target));
    }

    private IEnumerator Move(Vector3 target) {
        // Each move takes one second, the same as Wait.
        yield return StartCoroutine(Auto.MoveTo(transform, target, 1f));
    }

    void OnMouseDown() {
        actionCanvasTransitionObject.GetComponent<ActionCanvasTransition>().SetActiveCanvas(actionCanvas);
    }
}
