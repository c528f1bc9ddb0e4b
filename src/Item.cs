using UnityEngine;

/// <summary>
/// Dropped pickup that scrolls with the ground; the template copy stays idle because isUsed is
/// false.
/// </summary>
public class Item : MonoBehaviour {
	public bool isUsed = false;
	public int id;

	MainObject main;

	// Use this for initialization
	void Start () {
		main = Camera.main.GetComponent("MainObject") as MainObject;
	}
	
	// Update is called once per frame
	void Update () {
		if (isUsed) {
			transform.Translate(new Vector3(main.speed * Time.deltaTime, 0, 0));
		}
	}

	/// <summary>
	/// Only spawned copies clean themselves up, so the template can sit off screen unharmed.
	/// </summary>
	void OnBecameInvisible() {
		if (isUsed) {
			Destroy(this.gameObject);
		}
	}
}
