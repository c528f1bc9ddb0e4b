/*
 * Aims a projectile at the object named actor once in Start, turns the sprite to face it, and
 * flies in a straight line at speed. It is destroyed on leaving view if used, or through DestroyMe
 * when the actor's trigger reaches it.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour {

    public float speed;
    public bool isUsed;

    private GameObject mActor;

    private Vector3 mV3Direction;

    void Start() {
        mActor = GameObject.Find("actor");

        mV3Direction = mActor.transform.position - transform.position;
        mV3Direction.Normalize();

        // Atan2 turns the direction into a z angle; an actor straight to the left gives 180°.
        float angleRet = Mathf.Atan2(mV3Direction.y, mV3Direction.x) * Mathf.Rad2Deg;
        this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angleRet);
    }

    void Update() {
        if (isUsed) {
            // The step is in world space, so the rotation only turns the sprite.
            transform.Translate(mV3Direction.x * speed * Time.deltaTime, mV3Direction.y * speed * Time.deltaTime, 0, Space.World);
        }
    }

    private void OnBecameInvisible() {
        if (isUsed) {
            Destroy(this.gameObject);
        }
    }

    private void DestroyMe() {
        Destroy(this.gameObject);
    }

}
