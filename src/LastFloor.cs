/*
 * Tells the game or cover controller, chosen by isGame, to add a floor when this marker leaves the
 * camera view, and records that it is no longer visible.
 */
using UnityEngine;

public class LastFloor : MonoBehaviour {
	MainObject main;
	CoverMainObject coverMain;
	public bool isGame = true;

	public bool isVisible = true;

	// Use this for initialization
	void Start () {
		if (isGame) {
			main = Camera.main.GetComponent<MainObject>();
		} else {
			coverMain = Camera.main.GetComponent<CoverMainObject>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameInvisible () {
		isVisible = false;

		if (isGame && main != null) {
			main.SendMessage ("AddFloor");
		} else if (coverMain != null) {
			coverMain.SendMessage ("AddFloor");
		}
	}
}
