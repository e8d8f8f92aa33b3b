/*
 * A landing spot that can hold one crystal. Eat swaps in the crumbs sprite and drops the crystal,
 * and PukeOn puts one back. MeteorController later runs Die on meteors left without a crystal.
 */
using UnityEngine;
using System.Collections;

public class Meteor : MonoBehaviour
{
	public Transform landing;
	public bool occupied;
	public Crystal crystal;
	public Sprite crumbs;

	private SpriteRenderer spriteRenderer;
	private SpriteAnimator blackHole;

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		// With no landing set, the meteor's own transform is used.
		if (landing == null)
		{
			landing = transform;
		}

		spriteRenderer = transform.GetChild(0).Find("Sprite").GetComponent<SpriteRenderer>();
		blackHole = transform.GetChild(0).Find("Black Hole").GetComponent<SpriteAnimator>();

		crystal.sprite = spriteRenderer.sprite;
	}

	public IEnumerator Eat()
	{
		spriteRenderer.sprite = crumbs;
		crystal = null;
		yield return null;
	}

	public IEnumerator PukeOn(Crystal crystal)
	{
		this.crystal = crystal;
		spriteRenderer.sprite = crystal.sprite;
		yield return null;
	}

	public IEnumerator Die()
	{
		// Play closing animation
		blackHole.Play("blackHole", false, 0);
		// The shrink runs alongside; only the black hole's end is awaited.
		StartCoroutine(Auto.ScaleTo(transform, Vector3.zero, 1f, EaseType.CubeIn));
		yield return StartCoroutine(Auto.WaitUntil(delegate
		{
			return !blackHole.Playing;
		}));
	}
}
