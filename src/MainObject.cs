/*
 * Runs the game scene's scrolling world. It keeps a queue of floor pieces moving at speed, and
 * each time a piece's end marker leaves the view it appends a new piece and spawns an enemy and
 * sometimes an item. It also retires the oldest piece. Score is counted here through AddScore
 * messages. After StopRunning, the scroll slows to a halt, the score is handed to SoundManager and
 * the result scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class MainObject : MonoBehaviour {

	/// <summary>
	/// Pieces in creation order. Index 0 is the oldest and is the next one removed.
	/// </summary>
	ArrayList mFloors;
	/// <summary>
	/// Pieces removed in AddFloor are destroyed at the end of the next Update rather than at once.
	/// </summary>
	ArrayList mDestroyFloors;
	public GameObject mSpawn1;
	public GameObject mSpawn2;
	public GameObject mSpawn3;

	public GameObject mEnemyIdle;
	public GameObject mEnemyJump;
	public GameObject mEnemySlide;
	public GameObject mEnemyFly;
	public GameObject mRocket;

	public GameObject mOrigin;
	public GameObject mOriginLast;

	public GameObject[] mFloorObjects;
	public float speed;
	public List<GameObject> mEnemies;
	public List<GameObject> mSpawns;
	public List<GameObject> mItems;

	public int score;
	Text mUiScore;
	bool mIsStop = false;

	int floorCount;

	// Use this for initialization
	void Start () {
		// 배너 광고 숨기기
		SoundManager.instance.ShowBannerAds(false);

		mIsStop = false;
		mOrigin = GameObject.Find("origin");
		mOriginLast = GameObject.Find("origin_last");
		mFloorObjects = new GameObject[]{
			GameObject.Find("floor1"),
			GameObject.Find("floor2"),
			GameObject.Find("floor3"),
		};

		// Plain pieces placed since the last special piece. It decides when a special piece comes
		// next.
		floorCount = 0;

		mEnemyIdle = GameObject.Find("enemy_idle");
		mEnemyJump = GameObject.Find("enemy_jump");
		mEnemySlide = GameObject.Find("enemy_slide");
		mEnemyFly = GameObject.Find("enemy_fly");
		mRocket = GameObject.Find("rocket");
		mEnemies = new List<GameObject>();
		mEnemies.Add(mEnemyIdle);
		mEnemies.Add(mEnemyJump);
		mEnemies.Add(mEnemySlide);
		mEnemies.Add(mEnemyFly);
		mEnemies.Add(mRocket);

		mSpawn1 = GameObject.Find("spawn1");
		mSpawn2 = GameObject.Find("spawn2");
		mSpawn3 = GameObject.Find("spawn3");
		mSpawns = new List<GameObject>();
		mSpawns.Add(mSpawn1);
		mSpawns.Add(mSpawn2);
		mSpawns.Add(mSpawn3);

		mItems = new List<GameObject>();
		mItems.Add(GameObject.Find("item_knife"));
		mItems.Add(GameObject.Find("item_star"));
		mItems.Add(GameObject.Find("item_punch"));

		mUiScore = GameObject.Find("ui_score").GetComponent<Text>();

		mDestroyFloors = new ArrayList();

		// 바닥
		mFloors = new ArrayList();
		
		GameObject floor1 = Instantiate (mFloorObjects[0], new Vector3(mOrigin.transform.position.x, mOrigin.transform.position.y), Quaternion.identity) as GameObject;
		mFloors.Add(floor1);
		
		LastFloor lastFloor1 = floor1.GetComponentInChildren(typeof(LastFloor)) as LastFloor;
		// The second piece starts at the first piece's LastFloor child, so the pieces join end to
		// end.
		GameObject floor2 = Instantiate (mFloorObjects[0], new Vector3(lastFloor1.transform.position.x, lastFloor1.transform.position.y), Quaternion.identity) as GameObject;
		mFloors.Add(floor2);
	}
	
	// Update is called once per frame
	void Update () {

		// While running, speed is negative. After StopRunning it rises by 2 per second, so a speed
		// of -6 reaches 0 in 3 seconds. Only then does the result scene load.
		if (speed < 0) {
			if (mIsStop == true) {
				speed += 2.0f * Time.deltaTime;
				if (speed > 0) {
					speed = 0;
					SoundManager.instance.score = score;

					Application.LoadLevel(2);
				}
			}
		}

		// Only the floor pieces are moved here. Spawned enemies and items translate themselves by
		// the same speed.
		for (int i = 0; i < mFloors.Count; i++) {
			GameObject floor = mFloors[i] as GameObject;
			floor.transform.Translate(speed * Time.deltaTime, 0, 0);
		}

		for (int i = 0; i < mDestroyFloors.Count; i++) {
			Destroy (mDestroyFloors[i] as GameObject);
		}
		mDestroyFloors.Clear ();
	}

	void UpdateScoreUI() {
		// Groups thousands and shows at least one digit: 1234 becomes "1,234" and 0 becomes "0".
		mUiScore.text = string.Format("{0:##,0}", score);
	}

	void AddScore() {
		score ++;
		UpdateScoreUI ();
	}

	/// <summary>
	/// Called by LastFloor when a marker leaves the view. A new piece is added only when at least
	/// two pieces exist, but the oldest piece is removed whenever any exists.
	/// </summary>
	public void AddFloor () {
		if (mFloors.Count > 1) {
			GameObject secondFloor = mFloors[1] as GameObject;
			if (secondFloor != null) {
				Floor floor = secondFloor.GetComponent(typeof(Floor)) as Floor;
				if (floor != null && floor.getLastFloor() != null) {
					int idx = 0;

					// Random.Range with integers excludes the upper bound, so the threshold is 3,
					// 4 or 5. For example, with floorCount 4 and a roll of 3, a special piece is
					// chosen and the count restarts.
					if (floorCount > Random.Range(3, 6)) {
						floorCount = 0;
						// This skips index 0, the plain piece. With three floor objects, the
						// result is 1 or 2.
						idx = Random.Range(1, mFloorObjects.Length);
					} else if (floorCount > 6) {
						floorCount = 0;
						idx = Random.Range(1, mFloorObjects.Length);
					} 
					floorCount ++;

					// The new piece is attached to the second piece's end marker, because the
					// first piece is removed below.
					GameObject newFloor = Instantiate(mFloorObjects[idx], new Vector3(floor.getLastFloor().transform.position.x, floor.getLastFloor().transform.position.y), Quaternion.identity) as GameObject;
					mFloors.Add(newFloor);

					// Each new piece brings an enemy, and a special piece a weapon item as well.
					Spawn(mEnemies[Random.Range(0, mEnemies.Count)]);
					if (idx > 0) {
						Spawn(mItems[Random.Range(0, mItems.Count)]);
					}
				}
			}
		}
		if (mFloors.Count > 0) {
			GameObject floor = mFloors[0] as GameObject;
			mFloors.RemoveAt(0);
			mDestroyFloors.Add (floor);
		}
	}
	
	/// <summary>
	/// Copies a template at a random spawn point and marks the copy used before its Start runs;
	/// only used copies move, fire and clean up after themselves.
	/// </summary>
	void Spawn(GameObject template) {
		GameObject obj = Instantiate(template, mSpawns[Random.Range(0, mSpawns.Count)].transform.position, Quaternion.identity) as GameObject;
		// Each check is separate, so a copy carrying several of these components has every one
		// flagged.
		if (obj.GetComponent<Enemy>() != null) { obj.GetComponent<Enemy>().isUsed = true; }
		if (obj.GetComponent<JumpEnemy>() != null) { obj.GetComponent<JumpEnemy>().isUsed = true; }
		if (obj.GetComponent<SlideEnemy>() != null) { obj.GetComponent<SlideEnemy>().isUsed = true; }
		if (obj.GetComponent<FlyEnemy>() != null) { obj.GetComponent<FlyEnemy>().isUsed = true; }
		if (obj.GetComponent<Rocket>() != null) { obj.GetComponent<Rocket>().isUsed = true; }
		if (obj.GetComponent<Item>() != null) { obj.GetComponent<Item>().isUsed = true; }
	}
	
	/// <summary>
	/// The scene templates in mFloorObjects and mEnemies are destroyed here along with the live
	/// pieces.
	/// </summary>
	void OnDestroy() {
		foreach (GameObject floor in mFloors) {
			Destroy (floor);
		}
		mFloors.Clear();

		for (int i = 0; i < mFloorObjects.Length; i++) {
			Destroy (mFloorObjects[i]);
		}
		mFloorObjects = null;

		foreach (GameObject enemy in mEnemies) {
			Destroy(enemy);
		}
		mEnemies.Clear();
	}

	/// <summary>
	/// Sets the flag that Update checks. Deceleration happens only while speed is below zero.
	/// </summary>
	void StopRunning () {
		mIsStop = true;
	}
}
