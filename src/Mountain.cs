using UnityEngine;

/// <summary>
/// Parallax: two mountain strips move at 15% of the world speed and swap places to loop.
/// </summary>
public class Mountain : MonoBehaviour {
	public GameObject moutainFront;
	public GameObject moutainBack;

	MainObject main;
	CoverMainObject coverMain;
	float speed;

	public bool isGame = true;

	// Use this for initialization
	void Start () {
		// main 객체 얻어오기
		if (isGame) {
			main = Camera.main.GetComponent<MainObject>();
		} else {
			coverMain = Camera.main.GetComponent<CoverMainObject>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isGame) {
			speed = main.speed * 0.15f;
		} else {
			speed = coverMain.speed * 0.15f;
		}

		// 뒤에서 앞으로 속도에 따라 움직인다.
		moutainFront.transform.Translate(speed * Time.deltaTime, 0, 0);
		moutainBack.transform.Translate(speed * Time.deltaTime, 0, 0);

		// 맨 왼쪽에 도달 하면 오른쪽으로 보낸다.
		if (moutainBack.transform.position.x <= 3.34f) {
			moutainFront.transform.position = new Vector3(moutainBack.transform.position.x, -1.21f, 0);
			moutainBack.transform.position = new Vector3(moutainBack.transform.position.x + 20, -1.21f, 0);
		}
	}
}
