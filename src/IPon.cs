using UnityEngine;

public class IPon : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Relies on having a parent that handles a "DestroyMe" message when this child leaves view.
	/// </summary>
	void OnBecameInvisible() {
		transform.parent.SendMessage("DestroyMe");
	}
}
