/*
 * Drives the player character: a two-step jump, a recovery run back to its start x, three weapons
 * sharing one cooldown, and a three-heart life count with a blinking invulnerable second after
 * each hit. Triggers send enemies and enemy projectiles into Hit, collisions send enemies there
 * too, and items change the weapon or raise its level, each followed by UpdateItemUI so the item
 * and star icons match currentWeapon and weaponLevel. Hit and the fall check reach MainObject by
 * SendMessage to stop the run. Once mIsDie is set, Update, Jump, Attack and Hit all return early.
 * isShield is set from outside and decides whether enemy projectiles hurt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Actor : MonoBehaviour {
    /// <summary>
    /// Selects the branch in Attack and the icon in mUiItems: 0 knife, 1 stars, 2 punches; a
    /// trigger item with id below 3 sets it.
    /// </summary>
    public int currentWeapon;
    /// <summary>
    /// Attack indexes its tables with weaponLevel - 1, so it must be 1 to 3 when firing; a new
    /// weapon resets it to 1 and a collision item raises it by one, stopping at 3.
    /// </summary>
    public int weaponLevel;
    /// <summary>
    /// Set and cleared by ActorShield; while true, enemy projectiles are destroyed without calling
    /// Hit.
    /// </summary>
    public bool isShield;

    public AudioClip clipJump;
    public AudioClip clipShield;
    public AudioClip clipHit;
    public AudioClip clipDie;
    public AudioClip clipWeapon1;
    public AudioClip clipWeapon2;
    public AudioClip clipGetItem;
    public AudioClip clipGetPowerUp;

    private MainObject main = null;
    private Rigidbody2D mBody;
    private Animator mAnime;
    private SpriteRenderer mSprite;

    /// <summary>
    /// Home position. Its x is where hits and item collisions put the actor and where the recovery
    /// run in Update stops; its y is overwritten with the current height each time it is used.
    /// </summary>
    private Vector3 mPosDefault;
    private Vector3 mRunSpeedX;

    private Vector2 mVecJump1;
    private Vector2 mVecJump2;

    /// <summary>
    /// Jumps used since the last landing: 0 allows the first jump, 1 the second, and 2 blocks
    /// jumping until Update detects a landing.
    /// </summary>
    private int mNumJump;
    /// <summary>
    /// mJumpUp and mJumpDown track the jump phases; rising turns into falling when vertical
    /// velocity goes negative, and landing is only checked while falling.
    /// </summary>
    private bool mJumpUp;
    private bool mJumpDown;

    private float width;

    public int life = 3;
    /// <summary>
    /// Seconds of invulnerability left after a hit; mHitToggle gathers time toward the next sprite
    /// blink.
    /// </summary>
    private float mHitCoolDown;
    private float mHitToggle;
    private GameObject[] mHearts;
    private List<GameObject> mUiStars;
    private List<GameObject> mUiItems;

    private bool mIsDie;
    public bool isGame = true;

    /// <summary>
    /// Read by ActorShield so a dead actor can't raise the shield.
    /// </summary>
    public bool IsDie {
        set {
            mIsDie = value;
        }
        get {
            return mIsDie;
        }
    }

    private bool mIsHit;
    
    private GameObject mWKnife;
    private GameObject mWStar;

    /// <summary>
    /// Delay in seconds after a star or punch shot and after a level-1 knife.
    /// </summary>
    private static float DEFAULT_COOLDOWN = 0.5f;
    /// <summary>
    /// Counts down in Update; Attack fires only once it is zero or below.
    /// </summary>
    private float mCoolDown;

    private float[] mKnifeSpeed;

    private float[] mKnifeCoolDown;

    private float[] mPunchSpeed;
    
    private GameObject[] mPunches;

    // Use this for initialization
    void Start () {
        mNumJump = 0;
        mJumpUp = false;
        mJumpDown = false;

        mIsDie = false;
        mIsHit = false;

        // Taken before anything moves, so home x is wherever the actor sits in the scene at start.
        mPosDefault = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        mBody = this.GetComponent<Rigidbody2D>();
        mAnime = this.GetComponent<Animator>();
        mSprite = this.GetComponent<SpriteRenderer>();

        // Both jumps push up by the same 350; Jump zeroes velocity first, so the second jump rises
        // as high as the first whatever the fall speed.
        mVecJump1 = new Vector2(0.0f, 350.0f);
        mVecJump2 = new Vector2(0.0f, 350.0f);

        // Attack spawns shots one collider width to the right of the actor.
        width = this.GetComponent<BoxCollider2D>().size.x;

        mRunSpeedX = new Vector3(3, 0, 0);

        main = Camera.main.GetComponent("MainObject") as MainObject;
        // Hit hides these from index 2 down to 0 as life drops from 3.
        mHearts = new GameObject[] { GameObject.Find("heart1"), GameObject.Find("heart2"), GameObject.Find("heart3") };

        mCoolDown = 0;

        // Per-level tables indexed by weaponLevel - 1: knives keep speed 10 but fire sooner (0.5,
        // 0.3, 0.1 s), punches slow from 10 to 8; a level-3 knife can fire once every 0.1 s.
        mKnifeSpeed = new float[] { 10f, 10f, 10f };
        mKnifeCoolDown = new float[] { DEFAULT_COOLDOWN, 0.3f, 0.1f };

        mPunchSpeed = new float[] { 10f, 9f, 8f };

        mUiStars = new List<GameObject>();
        mUiStars.Add(GameObject.Find("ui_star1"));
        mUiStars.Add(GameObject.Find("ui_star2"));
        mUiStars.Add(GameObject.Find("ui_star3"));

        mUiItems = new List<GameObject>();
        mUiItems.Add(GameObject.Find("ui_item1"));
        mUiItems.Add(GameObject.Find("ui_item2"));
        mUiItems.Add(GameObject.Find("ui_item3"));

        mWKnife = GameObject.Find("weapon_knife");
        mWStar = GameObject.Find("weapon_star");
        mPunches = new GameObject[] { GameObject.Find("weapon_punch1"), GameObject.Find("weapon_punch2"), GameObject.Find("weapon_punch3") };

        // Outside game mode the icons are left as they are at start.
        if (isGame) {
            UpdateItemUI();
        }
	}

    /// <summary>
    /// Hides every item and star icon, then shows the icon at index currentWeapon and the first
    /// weaponLevel stars; with weaponLevel 2, ui_star1 and ui_star2 show. currentWeapon must be 0
    /// to 2 and weaponLevel 0 to 3, or the list index throws.
    /// </summary>
    private void UpdateItemUI() {
        foreach (GameObject item in mUiItems) {
            item.SetActive(false);
        }

        foreach (GameObject star in mUiStars) {
            star.SetActive(false);
        }

        mUiItems[currentWeapon].SetActive(true);
        for (int i=0; i<weaponLevel; i++) {
            mUiStars[i].SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // After death nothing below runs, which also keeps the fall check from sending Die more
        // than once.
        if (mIsDie) {
            return;
        }

        if (mJumpUp) {
            if (this.mBody.velocity.y < 0) {
                mJumpUp = false;
                mJumpDown = true;
            }
        } 

        if (!mJumpUp && mJumpDown) {
            // A landing needs height at or below -3.2 + 0.96 = -2.24 and vertical speed within
            // 0.01 of zero; then the count resets so two jumps are allowed again.
            if (transform.position.y <= ((-3.2f) + 0.96f)) {
                if ((-0.01f <= mBody.velocity.y) && (mBody.velocity.y <= 0.01f)) {
                    mNumJump = 0;
                    mJumpUp = false;
                    mJumpDown = false;
                }
            }
        }
        mAnime.SetInteger("numJump", mNumJump);
        mAnime.SetFloat("speedY", mBody.velocity.y);

        // Recovery run: while left of home x the actor steps 3 units a frame (not scaled by time)
        // and snaps home once past it; from x = -4 with home 0, frames reach -1, then 2, which
        // snaps to 0 at the current height.
        if (transform.position.x < mPosDefault.x) {
            transform.Translate(mRunSpeedX);
            if (transform.position.x > mPosDefault.x) {
                mPosDefault.y = transform.position.y;
                transform.position = mPosDefault;
            }
        }

        if (mCoolDown > 0) {
            mCoolDown -= Time.deltaTime;
        }

        // While invulnerable, the sprite flips each time more than 0.02 s has built up, so at 60
        // fps it flips every second frame; when the time runs out, hits count again, layer returns
        // to 0 and the sprite is forced visible.
        if (mHitCoolDown > 0) {
            mHitCoolDown -= Time.deltaTime;
            mHitToggle += Time.deltaTime;
            if (mHitToggle > 0.02f) {
                mHitToggle = 0;
                mSprite.enabled = !mSprite.enabled;
            }

            if (mHitCoolDown < 0) {
                mHitCoolDown = 0;
                mIsHit = false;
                this.gameObject.layer = 0;
                mSprite.enabled = true;
            }
        }

        if (isGame) {
            // Falling below y = -4.5 ends the game at once whatever life is left: all hearts are
            // hidden, Die runs and the main object stops the run.
            if (transform.position.y < -4.5f) {
                mHearts[0].GetComponent<Image>().enabled = false;
                mHearts[1].GetComponent<Image>().enabled = false;
                mHearts[2].GetComponent<Image>().enabled = false;
                this.SendMessage("Die");
                main.SendMessage("StopRunning");
            }
        }
	}

    /// <summary>
    /// Each allowed jump zeroes velocity, applies the upward force, enters the rising phase and
    /// counts itself; a call while mNumJump is 2 does nothing.
    /// </summary>
    private void Jump() {
        if (mIsDie) {
            return;
        }
        if (this.mNumJump == 0) {
            SoundManager.instance.PlayEfx(this.clipJump);
            this.mBody.velocity = Vector2.zero;
            this.mBody.AddForce(this.mVecJump1, ForceMode2D.Force);
            this.mNumJump = this.mNumJump + 1;
            this.mJumpUp = true;
            this.mJumpDown = false;
        }
        else if (this.mNumJump == 1) {
            SoundManager.instance.PlayEfx(this.clipJump);
            this.mBody.velocity = Vector2.zero;
            this.mBody.AddForce(this.mVecJump2, ForceMode2D.Force);
            this.mNumJump = this.mNumJump + 1;
            this.mJumpUp = true;
            this.mJumpDown = false;
        }
    }

    /// <summary>
    /// Ignored while dead or cooling down. Each spawned shot gets its speeds and isUsed set, and
    /// mCoolDown gets the shared or per-level delay.
    /// </summary>
    private void Attack() {
        if (mIsDie) {
            return;
        }
        if (mCoolDown > 0) {
            return;
        }
        Vector3 vec = new Vector3(this.transform.position.x + width, this.transform.position.y, 0);

        if (this.currentWeapon == 2) { // Weapon 3
            SoundManager.instance.PlayEfx(clipWeapon2);
            // Both the punch prefab and its speed follow the level; isThrough is set on punches
            // and on no other weapon.
            GameObject obj = Instantiate(mPunches[weaponLevel-1], vec, Quaternion.identity) as GameObject;
            Weapon weapon = obj.GetComponent<Weapon>();
            weapon.speedX = mPunchSpeed[weaponLevel - 1];
            weapon.speedY = 0;
            mCoolDown = DEFAULT_COOLDOWN;
            weapon.isUsed = true;
            weapon.isThrough = true;
        } else if (this.currentWeapon == 1) { // Weapon 2
            SoundManager.instance.PlayEfx(clipWeapon1);
            // Stars fan out with speedY 0 and 2.5 at level 1, add -2.5 at level 2, and add 5 and
            // -5 at level 3, giving 2, 3 or 5 stars per shot.
            GameObject obj = Instantiate(mWStar, vec, Quaternion.identity) as GameObject;
            Weapon weapon = obj.GetComponent<Weapon>();
            weapon.speedX = 10;
            weapon.speedY = 0;
            mCoolDown = DEFAULT_COOLDOWN;
            weapon.isUsed = true;

            obj = Instantiate(mWStar, vec, Quaternion.identity) as GameObject;
            weapon = obj.GetComponent<Weapon>();
            weapon.speedX = 10;
            weapon.speedY = 2.5f;
            mCoolDown = DEFAULT_COOLDOWN;
            weapon.isUsed = true;

            if (weaponLevel > 1) {
                obj = Instantiate(mWStar, vec, Quaternion.identity) as GameObject;
                weapon = obj.GetComponent<Weapon>();
                weapon.speedX = 10;
                weapon.speedY = -2.5f;
                mCoolDown = DEFAULT_COOLDOWN;
                weapon.isUsed = true;
            }

            if (weaponLevel > 2) {
                obj = Instantiate(mWStar, vec, Quaternion.identity) as GameObject;
                weapon = obj.GetComponent<Weapon>();
                weapon.speedX = 10;
                weapon.speedY = 5;
                mCoolDown = DEFAULT_COOLDOWN;
                weapon.isUsed = true;

                obj = Instantiate(mWStar, vec, Quaternion.identity) as GameObject;
                weapon = obj.GetComponent<Weapon>();
                weapon.speedX = 10;
                weapon.speedY = -5;
                mCoolDown = DEFAULT_COOLDOWN;
                weapon.isUsed = true;
            }
        }
        else { // Weapon 1
            SoundManager.instance.PlayEfx(clipWeapon1);
            GameObject obj = Instantiate(mWKnife, vec, Quaternion.identity) as GameObject;
            Weapon weapon = obj.GetComponent<Weapon>();
            weapon.speedX = mKnifeSpeed[weaponLevel - 1];
            weapon.speedY = 0;
            // The knife delay comes from the level table rather than DEFAULT_COOLDOWN.
            mCoolDown = mKnifeCoolDown[weaponLevel - 1];
            weapon.isUsed = true;
        }
    }

    /// <summary>
    /// Ignored while invulnerable or dead. Puts the actor at home x, plays the hit sound and takes
    /// one life. At 2 or 1 left it hides the matching heart and starts one second of
    /// invulnerability on layer 9; at 0 or less it hides the last heart, dies and stops the run.
    /// From 3, a hit leaves 2 and hides hearts[2].
    /// </summary>
    private void Hit() {
        
        if (mIsHit || mIsDie) {
            return;
        }
        
        mPosDefault.y = this.transform.position.y;
        this.transform.position = mPosDefault;

        SoundManager.instance.PlayEfx(clipHit);
        life--;
        if (life == 2) {
            mHearts[2].GetComponent<Image>().enabled = false;
            mIsHit = true;
            mHitCoolDown = 1;
            mHitToggle = 0;
            this.gameObject.layer = 9;
        }
        else if (life == 1) {
            mHearts[1].GetComponent<Image>().enabled = false;
            mIsHit = true;
            mHitCoolDown = 1;
            mHitToggle = 0;
            this.gameObject.layer = 9;
        }
        
        if (life <= 0) {
            mHearts[0].GetComponent<Image>().enabled = false;
            this.Die();
            main.SendMessage("StopRunning");
        }
    }

    /// <summary>
    /// Sets the death flag, switches the animator to its die state, moves to layer 9 and pushes up
    /// by 200; the sound uses the manager's low volume and pitch.
    /// </summary>
    private void Die() {
        Debug.Log("Actor Die");
        SoundManager.instance.PlayEfx(clipDie, SoundManager.LowVolume, SoundManager.LowPitch);
        mIsDie = true;
        mAnime.SetBool("die", mIsDie);
        this.gameObject.layer = 9;
        mBody.AddForce(new Vector2(0, 200));
    }

    /// <summary>
    /// Solid contacts: an enemy calls the private Hit through SendMessage. An item raises
    /// weaponLevel up to 3, refreshes the icons, is destroyed, and the actor is set back to home x
    /// at its current height.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Enemy") {
            this.SendMessage("Hit");
        }
        else if (coll.gameObject.tag == "Item") {
            SoundManager.instance.PlayEfx(clipGetPowerUp);
            if (weaponLevel < 3) {
                weaponLevel++;
            }
            UpdateItemUI();
            Destroy(coll.gameObject);
            mPosDefault.y = this.transform.position.y;
            this.transform.position = mPosDefault;
        }
    }

    /// <summary>
    /// Trigger contacts: enemy projectiles hurt unless the shield is up, and are told to DestroyMe
    /// either way through whichever of InnerWeapon or EnemyWeapon they carry. An item with id below
    /// 3 switches to that weapon at level 1; other ids only play the sound, refresh the icons and
    /// disappear.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Enemy") {
            this.SendMessage("Hit");
        } else if (coll.gameObject.tag == "EnemyWeapon") {
            if (!isShield) {
                this.SendMessage("Hit");
            } else {
                SoundManager.instance.PlayEfx(clipShield);
            }
            InnerWeapon inner = coll.gameObject.GetComponent<InnerWeapon>();
            if (inner != null) {
                inner.SendMessage("DestroyMe");
            }
            EnemyWeapon eweap = coll.gameObject.GetComponent<EnemyWeapon>();
            if (eweap != null) {
                eweap.SendMessage("DestroyMe");
            }
        }
        else if (coll.gameObject.tag == "Item") {
            SoundManager.instance.PlayEfx(clipGetItem);
            Item item = coll.GetComponent<Item>();
            if (item.id < 3) {
                this.currentWeapon = item.id;
                this.weaponLevel = 1;
            }
            UpdateItemUI();
            Destroy(coll.gameObject);
        }
    }
}
