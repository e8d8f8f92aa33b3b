/*
 * Shows a picker panel over one of a row of slot buttons and writes the chosen action into the
 * registered ActionQueue at that slot. After each pick, every slot image is redrawn from the queue
 * array, using the ActionType's integer value as the index into actionSprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Type;

/* USE: Attach to a canvas, set relevant references (no need to set references to objects in higher groups) */
public class ActionCanvas : MonoBehaviour {
    public GameObject actionPanel;
    public GameObject[] actionSlots;
    public Sprite[] actionSprites;

    private ActionQueue actionQueue;
    /// <summary>
    /// -1 means no slot is selected; it is reset whenever the panel is hidden.
    /// </summary>
    private int activeSlot = -1;

    protected void Awake() {
        actionPanel.SetActive(false);
    }

    public void RegisterActionQueue(ActionQueue actionQueue) {
        this.actionQueue = actionQueue;
    }

    public void UnregisterActionQueue(ActionQueue actionQueue) {
        this.actionQueue = null;
    }

    public void OnToggleActionPanel(int slot) {
        // Picking the same slot twice hides the panel: a slot counts as current only when the
        // panel's x equals that slot's x exactly.
        if (actionPanel.activeInHierarchy && actionPanel.transform.position.x == actionSlots[slot].transform.position.x) {
            actionPanel.SetActive(false);
            activeSlot = -1;
        } else {  // It's either inactive or active but in a different slot
            if (!actionPanel.activeInHierarchy) {
                actionPanel.SetActive(true);
            }
            // Only x follows the slot; y and z keep the panel's own row.
            actionPanel.transform.position = new Vector3(actionSlots[slot].transform.position.x, actionPanel.transform.position.y, actionPanel.transform.position.z);
            activeSlot = slot;
        }
    }

    public void OnQueueAction(int actionType) {
        ActionType action = (ActionType)actionType;
        actionQueue.QueueAction(action, activeSlot);
        // actionSlots needs at least as many entries as the queue array, and actionSprites one
        // sprite per ActionType value that can be queued.
        for (int i = 0; i < actionQueue.actionQueue.Length; i++) {
            actionSlots[i].GetComponent<Image>().sprite = actionSprites[(int)actionQueue.actionQueue[i]];
        }
        actionPanel.SetActive(false);
        activeSlot = -1;
    }
}
