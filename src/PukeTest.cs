using UnityEngine;
using System.Collections;

/// <summary>
/// Loops forever, replaying the attack and puke toward target.
/// </summary>
public class PukeTest : MonoBehaviour
{
	public Transform target;
	public SpriteAnimator puke;

	private SpriteAnimator animator;

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		animator = GetComponent<SpriteAnimator>();
	}

	// Start is called just before any of the Update methods is called the first time.
	private IEnumerator Start()
	{
		Vector3 originalPosition = puke.transform.localPosition;
		while (true)
		{
			puke.gameObject.SetActive(false);
			animator.Play("attack", false, 0);
			yield return StartCoroutine(Auto.WaitUntil(delegate
			{
				// The puke is released only once the attack reaches frame 40.
				return animator.CurrentFrame >= 40;
			}));

			puke.gameObject.SetActive(true);
			// Unparented so it flies to target instead of following this object.
			puke.transform.parent = null;
			puke.Play("puke", false, 0);
			yield return StartCoroutine(Auto.MoveTo(puke.transform, target.position, 1.3f));
			puke.gameObject.SetActive(false);
			// Reparented and reset so the next loop starts from the same spot.
			puke.transform.parent = transform;
			puke.transform.localPosition = originalPosition;
			target.Find("Puke Splatter").gameObject.SetActive(true);
			yield return StartCoroutine(Auto.Wait(1f));
			target.Find("Puke Splatter").gameObject.SetActive(false);
		}
	}
}
