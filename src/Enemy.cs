/*
 * Moves an enemy at MainObject's speed and, if it has a weaponType, fires one aimed projectile
 * after timeAttack seconds. It dies on the first player weapon that touches it. Death adds score,
 * may drop an item, swaps to the enemy_die sprite and knocks the body away. Instances with isUsed
 * set are destroyed when they leave the camera view.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    /// <summary>
    /// Enemies without isUsed never move or fire, and are not destroyed on leaving view.
    /// </summary>
    public bool isUsed = false;
    public bool isDrop = false;
    public float timeAttack;
    public int weaponType;

    public AudioClip clipHit;
    
    private MainObject main = null;
    private SpriteRenderer spriteDie;

    private bool isDie = false;

    private GameObject mStarWeapon;
    private GameObject mKnifeWeapon;
    private GameObject mItemCan;

    private float timeCount = 0;
    private bool mIsUseWeapon = false;

    void Start() {
        main = Camera.main.GetComponent("MainObject") as MainObject;
        spriteDie = GameObject.Find("enemy_die").GetComponent<SpriteRenderer>();
        mItemCan = GameObject.Find("item_can");

        isDie = false;
        mIsUseWeapon = false;

        mStarWeapon = GameObject.Find("enemy_weapon_star");
        mKnifeWeapon = GameObject.Find("enemy_weapon_knife");
        isDrop = false;
        // Each enemy gets a 10 % chance to drop an item on death; any value set in the inspector
        // is replaced here.
        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.1f) {
            isDrop = true;
        }
    }


    void Update() {

        if (isUsed && !isDie) {
            transform.Translate(new Vector3(main.speed * Time.deltaTime, 0, 0));

            // mIsUseWeapon limits each enemy to one shot: weaponType 1 fires a star, any other
            // positive value a knife, 0 nothing. The timer only runs while the enemy is alive and
            // in use.
            if (weaponType > 0 && !mIsUseWeapon) {
                timeCount += Time.deltaTime;
                if (timeCount > timeAttack) {
                    mIsUseWeapon = true;
                    timeCount = 0;
                    if (weaponType == 1) {
                        GameObject obj = Instantiate(mStarWeapon, transform.position, Quaternion.identity) as GameObject;
                        obj.GetComponent<EnemyWeapon>().isUsed = true;
                    }
                    else {
                        GameObject obj = Instantiate(mKnifeWeapon, transform.position, Quaternion.identity) as GameObject;
                        obj.GetComponent<EnemyWeapon>().isUsed = true;
                    }
                }
            }
        }
    }

    private void OnBecameInvisible() {
        if (isUsed) {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (isDie) {
            return;
        }
        // 무기
        Weapon weapon = other.gameObject.GetComponent<Weapon>();
        // The Weapon script may sit on the collider's parent, so the parent is checked when the
        // collider has none.
        if (weapon == null && other.transform.parent != null) {
            weapon = other.transform.parent.GetComponent<Weapon>();
        }
        if (weapon != null) {
            weapon.SendMessage("DestroyMe");
            if (!isDie) {
                Debug.Log("Enemy Die");
                isDie = true;
                // Score and the drop happen once, because isDie is set just before and checked on
                // entry.
                main.SendMessage("AddScore");
                SoundManager.instance.PlayEfx(clipHit, SoundManager.LowVolume);
                if (isDrop) {
                    GameObject obj = Instantiate(mItemCan, transform.position, Quaternion.identity) as GameObject;
                    obj.GetComponent<Item>().isUsed = true;
                    obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 10));
                }

                this.GetComponent<SpriteRenderer>().sprite = spriteDie.sprite;
                Rigidbody2D body = this.GetComponent<Rigidbody2D>();
                body.velocity = Vector2.zero;
                // The corpse is stopped and then given a fresh (5, 40) push.
                body.AddForce(new Vector2(5, 40));
                // Layer 8 takes the corpse out of play.
                this.gameObject.layer = 8; // 시체일 때는 안보이는 레이어로
            }
        }
    }
}
