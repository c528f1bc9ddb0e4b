/*
 * Drives an enemy that hops in place while drifting with the world scroll speed taken from
 * MainObject. It may fire one star or knife copy after timeAttack seconds, and it dies when a
 * player Weapon touches it. Nothing moves or fires unless isUsed is set, which MainObject.Spawn
 * does on each copy it creates, so the scene template stays still. On death it adds score, plays
 * the hit sound, may drop an item can, swaps to the dead sprite and is knocked away. It is then
 * destroyed once it leaves the view.
 */
using UnityEngine;

public class JumpEnemy : MonoBehaviour {
	public bool isUsed = false;
	public bool isDie = false;
	public bool isDrop = false;
	public float timeAttack;
	public int weaponType = 0;			// 0 : none, 1: star, 2: knife
	public AudioClip clipHit;
	
	protected MainObject main;

	SpriteRenderer spriteDie;
	/// <summary>
	/// Jump cycle: 2 means waiting to take off, 1 means rising. Starting at 2 makes it jump as soon
	/// as it rests.
	/// </summary>
	int state = 2;
	Rigidbody2D body;
	Vector2 jumpForce;

	GameObject mStarWeapon;
	GameObject mKnifeWeapon;

	float timeCount = 0.0f;
	GameObject mItemCan;

	bool mIsUseWeapon = false;

	// Use this for initialization
	void Start () {
		main = Camera.main.GetComponent("MainObject") as MainObject;
		spriteDie = GameObject.Find ("enemy_die").GetComponent<SpriteRenderer> ();

		body = GetComponent<Rigidbody2D> ();
		jumpForce = new Vector2 (0, 500);

		timeCount = 0;

		mItemCan = GameObject.Find ("item_can");
		mIsUseWeapon = false;
		mStarWeapon = GameObject.Find ("enemy_weapon_star");
		mKnifeWeapon = GameObject.Find ("enemy_weapon_knife");

		isDrop = false;
		// Rolled once per copy, giving about a one in ten chance that this enemy drops an item can
		// when killed.
		if (Random.Range (0.0f, 1.0f) < 0.1) {
			isDrop = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isUsed) {
			if (!isDie) {
				if (state == 2) {
					// 평지
					if (body.velocity.y == 0) {
						// Clearing the velocity first gives every jump the same 500-unit upward
						// push.
						body.velocity = Vector2.zero;
						body.AddForce(jumpForce);
						state = 1; // 점프

					}
				}
				// Once the body starts falling, state returns to 2, and the next frame with zero
				// vertical velocity (on landing) starts another jump.
				if (state == 1) {
					// 위로 올라감
					if (body.velocity.y < 0) {
						state = 2;	// 땅
					}
				}
				transform.Translate(new Vector3(main.speed * Time.deltaTime, 0, 0));

				if (weaponType > 0) {
					// mIsUseWeapon is never cleared, so each enemy fires at most once.
					if (mIsUseWeapon == false) {
						timeCount += Time.deltaTime;
						if (timeCount > timeAttack) {
							mIsUseWeapon = true;
							timeCount = 0;

							if (weaponType == 1) {
								GameObject star = Instantiate(mStarWeapon, transform.position, Quaternion.identity) as GameObject;
								star.GetComponent<EnemyWeapon>().isUsed = true;
							} else {
								GameObject knife = Instantiate(mKnifeWeapon, transform.position, Quaternion.identity) as GameObject;
								knife.GetComponent<EnemyWeapon>().isUsed = true;
							}
						}
					}
				}
			}
		}
	}

	void OnBecameInvisible () {
		if (isUsed) {
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (isDie) {
			return;
		}

		// The collider may sit on a child of the weapon object, so the parent is checked as well.
		Weapon weapon = other.gameObject.GetComponent<Weapon>();
		if (weapon == null && other.transform.parent != null) {
			weapon = other.transform.parent.GetComponent<Weapon>();
		}
		if (weapon != null) {
			// The hit weapon is told to destroy itself before the enemy dies.
			weapon.SendMessage("DestroyMe");

			if (!isDie) {
				Debug.Log ("Enemy Die");
				isDie = true;
				main.SendMessage("AddScore");
				SoundManager.instance.PlayEfx(clipHit, SoundManager.LowVolume);

				if (isDrop) {
					// 아이템 박스 띄워주기
					GameObject item = Instantiate(mItemCan, transform.position, Quaternion.identity) as GameObject;
					item.GetComponent<Item>().isUsed = true;
					item.GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 10));
				}

				GetComponent<SpriteRenderer>().sprite = spriteDie.sprite;
				GetComponent<Rigidbody2D>().AddForce(new Vector2(300, 100));
				gameObject.layer = 8;
			}
		}
	}
}
