/*
 * Holds a crystal's size, plus a sprite hidden from the inspector.
 */
using UnityEngine;

public class Crystal : MonoBehaviour
{
	public CrystalSize size;

	[HideInInspector]
	public Sprite sprite;

	void Awake()
	{

	}

	public void PickUp()
	{

	}

	public void Drop()
	{

	}
}
