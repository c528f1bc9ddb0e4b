/*
 * Drives an enemy that slides along with the world scroll plus its own speedX. If weaponType is
 * set, it fires a star or knife copy every timeAttack seconds. It acts only once MainObject.Spawn
 * has set isUsed on the copy. When a player Weapon touches it, it adds score, plays the hit sound,
 * may drop an item can, swaps to the dead sprite and is pushed away. It is destroyed after leaving
 * the view.
 */
using UnityEngine;

public class SlideEnemy : MonoBehaviour {
	public bool isUsed = false;
	public bool isDrop = false;
	public float speedX;
	public float timeAttack;
	public int weaponType = 0;			// 0 : none, 1: star, 2: knife
	public AudioClip clipHit;
	
	protected MainObject main;

	// Use this for initialization
	void Start () {

		main = Camera.main.GetComponent("MainObject") as MainObject;
		spriteDie = GameObject.Find ("enemy_die").GetComponent<SpriteRenderer> ();
		mItemCan = GameObject.Find ("item_can");
		mStarWeapon = GameObject.Find ("enemy_weapon_star");
		mKnifeWeapon = GameObject.Find ("enemy_weapon_knife");

		isDrop = false;
		if (Random.Range (0.0f, 1.0f) < 0.1) {
			isDrop = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isUsed) {
			if (!isDie) {
				// The enemy moves by world speed minus speedX. With speed -5 and speedX 2, it
				// moves -7 units per second.
				transform.Translate(new Vector3((main.speed - speedX) * Time.deltaTime, 0, 0));

				if (weaponType > 0) {
					timeCount += Time.deltaTime;
					// timeCount restarts after each shot, so this enemy keeps firing every
					// timeAttack seconds while it is alive.
					if (timeCount > (timeAttack)) {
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
	
	void OnBecameInvisible () {
		if (isUsed) {
			Destroy(this.gameObject);
		}
	}

	SpriteRenderer spriteDie;
	bool isDie = false;
	GameObject mStarWeapon;
	GameObject mKnifeWeapon;
	GameObject mItemCan;

	float timeCount = 0.0f;
	
	void OnTriggerEnter2D(Collider2D other) {

		if (isDie) {
			return;
		}

		// The hit collider may belong to a child of the weapon object, so its parent is checked
		// too.
		Weapon weapon = other.gameObject.GetComponent<Weapon>();
		if (weapon == null && other.transform.parent != null) {
			weapon = other.transform.parent.GetComponent<Weapon>();
		}
		if (weapon != null) {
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
				
				Rigidbody2D body = GetComponent<Rigidbody2D>();
				// Zeroing the velocity first makes the death push the same whatever the current
				// motion.
				body.velocity = Vector2.zero;
				body.AddForce(new Vector2(100, 200));

				gameObject.layer = 8;
			}
		}
	}
}
