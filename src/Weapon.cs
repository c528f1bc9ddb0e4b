using UnityEngine;

/// <summary>
/// The actor's thrown knife, star or punch. Only copies with isUsed move, in a straight line at
/// speedX and speedY units a second, so the scene templates stay where they are.
/// </summary>
public class Weapon : MonoBehaviour {
	public bool isUsed = false;
	public bool isThrough = false;
	public float speedX;
	public float speedY;

	// Update is called once per frame
	void Update () {
		if (isUsed) {
			transform.Translate(speedX * Time.deltaTime, speedY * Time.deltaTime, 0);
		}
	}

	void OnBecameInvisible () {
		if (isUsed) {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Sent by the enemy it hits; punches (isThrough) go on through enemies.
	/// </summary>
	void DestroyMe () {
		if (!isThrough) {
			Destroy(this.gameObject);
		}
	}
}
