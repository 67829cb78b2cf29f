using UnityEngine;

/// <summary>
/// Sits on a child collider of an obstacle or a building and hands each 2D trigger or collision
/// enter to its owner through OnAnyColliderEnter, while checkCollision is on.
/// </summary>
public class CollisionTransfer : MonoBehaviour {

	public BoxCollider2D cachedCollider;
	public bool checkCollision = true;

	public event GameDelegate.Collider2DDelegate OnAnyColliderEnter;

	void Awake() {
		if (cachedCollider == null) {
			cachedCollider = GetComponent<BoxCollider2D>();
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		Transfer(other);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		Transfer(collision.collider);
	}

	private void Transfer(Collider2D other) {
		if (checkCollision && OnAnyColliderEnter != null) {
			OnAnyColliderEnter(other);
		}
	}
}
