/*
 * Scrolls a row of bushes sideways at the speed of MainObject in game mode, or of CoverMainObject
 * on the cover, and moves the row back once its child named bush 1 reaches -6.67.
 */
using UnityEngine;

public class Bushes : MonoBehaviour {
    private MainObject main;
    private CoverMainObject coverMain;
    private GameObject bush1;

    public bool isGame = true;
    
	// Use this for initialization
	void Start () {
        if (isGame) {
            main = Camera.main.GetComponent<MainObject>();
        }
        else {
            coverMain = Camera.main.GetComponent<CoverMainObject>();
        }
        foreach (Transform child in this.transform) {
            if (child.name.Equals("bush 1")) {
                bush1 = child.gameObject;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        float speed = 0;
        if (isGame) {
            speed = main.speed;
        }
        else {
            speed = coverMain.speed;
        }
        transform.Translate(speed * Time.deltaTime, 0, 0);
        // The row moves to x = 6.67 plus bush 1's x, with y and z set to 0; bush 1 at -6.70 puts
        // the row at -0.03.
        if (bush1.transform.position.x <= -6.67f) {
            transform.position = new Vector3(6.67f + bush1.transform.position.x, 0, 0);
        }
	}
}
