/*
 * Base class for 2D hit queries at a point. Subclasses supply only the two abstract overloads that
 * take a mask and coordinates; every other overload fills in the stored collidesWith mask and/or
 * the cached transform's current x and y, then delegates. Overriding Awake must call the base one
 * first.
 */
using UnityEngine;

public abstract class HitArea : MonoBehaviour {

	public LayerMask collidesWith;

	/// <summary>
	/// Hides the inherited transform with a property set once in Awake.
	/// </summary>
	public new Transform transform { get; protected set; }

	public Collider2D collider2D { get; protected set; }

	protected virtual void Awake() {

		transform = gameObject.transform;
		collider2D = GetComponent<Collider2D>();
	}

	public Collider2D GetHit() {
		
		return this.GetHit(this.collidesWith, this.transform.position.x, this.transform.position.y);
	}

	public Collider2D GetHit(float x, float y) {
		return this.GetHit(this.collidesWith, x, y);
	}

	public Collider2D GetHit(LayerMask layerMask) {
		return this.GetHit(layerMask, this.transform.position.x, this.transform.position.y);
	}

	public abstract Collider2D GetHit(LayerMask layerMask, float x, float y);

	public Collider2D[] GetHits() {
		return this.GetHits(this.collidesWith, this.transform.position.x, this.transform.position.y);
	}

	public Collider2D[] GetHits(float x, float y) 
	{
		return this.GetHits(this.collidesWith, x, y);
	}

	public Collider2D[] GetHits(LayerMask layerMask) {
		return this.GetHits(layerMask, this.transform.position.x, this.transform.position.y);
	}

	public abstract Collider2D[] GetHits(LayerMask layerMask, float x, float y);

	public static LayerMask GetLayerMask(string layerName) {
		return GetLayerMask(LayerMask.NameToLayer(layerName));
	}

	public static LayerMask GetLayerMask(int layer) {
		// Turns a layer index into a one-bit mask, e.g. layer 8 gives 1 << 8 = 256.
		return 1 << layer;
	}
}
