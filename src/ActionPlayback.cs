/*
 * Plays the queued actions turn by turn: for each slot, every registered ActionQueue plays its
 * action in registration order, each coroutine finishing before the next starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Type;

/* USE: Attach to a parent object with all ActionQueues as children */
public class ActionPlayback : MonoBehaviour {
    /// <summary>
    /// Sets the length of every ActionQueue array and the number of playback turns.
    /// </summary>
    public static readonly int totalNumberOfActions = 7;

    private List<ActionQueue> actionQueues = new List<ActionQueue>();

    protected void Start() {

    }

    public void RegisterActionQueue(ActionQueue actionQueue) {
        actionQueues.Add(actionQueue);
    }

    public void UnregisterActionQueue(ActionQueue actionQueue) {
        actionQueues.Remove(actionQueue);
    }

    public void OnPlayActions() {
        StartCoroutine(PlayActions());
    }

    public IEnumerator PlayActions() {
        for (int i = 0; i < totalNumberOfActions; i++) {
            for (int j = 0; j < actionQueues.Count; j++) {
                yield return StartCoroutine(actionQueues[j].PlayAction(i));
            }
        }
    }
}
