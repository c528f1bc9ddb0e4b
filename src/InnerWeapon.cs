/*
 * Destroys the parent weapon object when this child leaves the camera view or receives a DestroyMe
 * message. It does so only if the parent's EnemyWeapon or Weapon component, chosen by isEnemy, is
 * marked used.
 */
using UnityEngine;

public class InnerWeapon : MonoBehaviour {
	public bool isEnemy = false;
	private GameObject parent;

	// Use this for initialization
	void Start () {
		parent = transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameInvisible() {
		if (isEnemy) {
			if (parent.GetComponent<EnemyWeapon>().isUsed) {
				Destroy (parent);
			}
		} else {
			if (parent.GetComponent<Weapon>().isUsed) {
				Destroy (parent);
			}
		}
	}

	/// <summary>
	/// Reached through SendMessage, and applies the same used check as going off-screen.
	/// </summary>
	void DestroyMe() {
		if (isEnemy) {
			if (parent.GetComponent<EnemyWeapon>().isUsed) {
				Destroy (parent);
			}
		} else {
			if (parent.GetComponent<Weapon>().isUsed) {
				Destroy (parent);
			}
		}
	}
}
