/*
 * Writes an int or a string into the UI Text on this object.
 */
using UnityEngine;

public class LabelController : MonoBehaviour
{
	public void OnUpdateValue(int amount) {
		GetComponent<UnityEngine.UI.Text>().text = "" + amount;
	}

	public void OnUpdateValue(string text) {
		GetComponent<UnityEngine.UI.Text>().text = text;
	}
}
