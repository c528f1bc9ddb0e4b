/*
 * Turns an enemy, once isUsed is set, into a flyer that heads straight for the actor's starting
 * position and, if weaponType is positive, spawns a weapon template every timeAttack seconds.
 * Start finds the actor, weapon, can and death-sprite objects by scene name, so they must exist.
 * The first Weapon hit kills it: score, sound, maybe a dropped can, then a gravity fall.
 */
using UnityEngine;

public class FlyEnemy : MonoBehaviour
{
    public bool isUsed = false;
    public bool isDrop;
    public float speed;
    public float timeAttack;
    
    public AudioClip clipHit;
    
    protected MainObject main;
	
	GameObject mActor;
	/// <summary>
	/// Set once in Start, so the enemy never follows the actor's later movement.
	/// </summary>
	Vector3 mV3Direction;
	SpriteRenderer spriteDie;
	
	bool isDie = false;
	GameObject mStarWeapon;
	
	public int weaponType; // 1 star, 2 knife
	GameObject mKnifeWeapon;
	GameObject mItemCan;

    float timeCount = 0;
	// Use this for initialization
	void Start ()
    {
        main = Camera.main.GetComponent("MainObject") as MainObject;
		mActor = GameObject.Find("actor");
		spriteDie = GameObject.Find("enemy_die").GetComponent<SpriteRenderer>();
		mItemCan = GameObject.Find("item_can");
		
		mV3Direction = mActor.transform.position - transform.position;
		mV3Direction.Normalize();
		
		mStarWeapon = GameObject.Find("enemy_weapon_star");
		mKnifeWeapon = GameObject.Find("enemy_weapon_knife");
		
		isDrop = false;
		// Gives each enemy about a one-in-ten chance to drop a can.
		if (Random.Range(0, 1.0f) < 0.1f)
		{
			isDrop = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isUsed && !isDie)
        {
            // Moves in world space by speed times deltaTime per frame, so the enemy's own rotation
            // can't bend the path.
            transform.Translate(mV3Direction.x * speed * Time.deltaTime,
							  mV3Direction.y * speed * Time.deltaTime, 0, Space.World);
							  
			if (weaponType > 0)
			{
				timeCount += Time.deltaTime;
				
				if (timeCount > timeAttack)
				{
					timeCount = 0;
					
					// Any positive weaponType other than 1 fires the knife.
					if (weaponType == 1)
					{
						GameObject bullet = Instantiate(mStarWeapon, transform.position, Quaternion.identity) as GameObject;
						bullet.GetComponent<EnemyWeapon>().isUsed = true;
					}
					else
					{
						GameObject bullet = Instantiate(mKnifeWeapon, transform.position, Quaternion.identity) as GameObject;
						bullet.GetComponent<EnemyWeapon>().isUsed = true;
					}
				}
			}
			
			
        }
	}
	
	void OnBecameInvisible()
	{
		if (isUsed)
		{
			// isUsed stays true after death, so falling dead enemies are removed here too.
			Destroy(this.gameObject);
		}
	}
	
	//Collide 2D
	void OnTriggerEnter2D(Collider2D other)
	{
		if (isDie) return;
		
		Weapon weaponHit =  other.gameObject.GetComponent<Weapon>();
		if (weaponHit == null)
		{
			// Lets a hit on a weapon's child collider count as a hit.
			if (other.transform.parent != null)
			{
				weaponHit = other.transform.parent.GetComponent<Weapon>();
			}
		}
		
		if (weaponHit != null)
        {
			weaponHit.SendMessage("DestroyMe");
			
			if (!isDie)//cap nhat diem
			{
				Debug.Log("Enemy Die");
                isDie = true;
				
				main.SendMessage("AddScore");
					
				SoundManager.instance.PlayEfx(clipHit, SoundManager.LowVolume);
				
				//Drop Item
				if (isDrop)
				{
					GameObject can = Instantiate(mItemCan, transform.position, Quaternion.identity) as GameObject;
					can.GetComponent<Item>().isUsed = true;
					can.GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 10));
				}
				
				// isDie now blocks Update, so only physics moves the body from here.
				GetComponent<SpriteRenderer>().sprite = spriteDie.sprite;
			
				Rigidbody2D rigi = GetComponent<Rigidbody2D>();
				rigi.gravityScale = 1;
				rigi.velocity = Vector2.zero;
				rigi.AddForce(new Vector2(100, 200));
				
				this.gameObject.layer = 8;
			}
        }
	}
}
