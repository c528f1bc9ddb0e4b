/*
 * Shows or hides the shield sprite and mirrors it in the parent Actor's isShield; ShieldUp is
 * refused once the actor is dead, while ShieldDown always works.
 */
using UnityEngine;

public class ActorShield : MonoBehaviour {
    
    private SpriteRenderer mSprite;
    private Actor mActor;

	// Use this for initialization
	void Start () {
        mSprite = this.GetComponent<SpriteRenderer>();
        mActor = this.transform.parent.GetComponent<Actor>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void ShieldUp() {
        if (!mActor.IsDie) {
            mSprite.enabled = true;
            mActor.isShield = true;
        }
    }

    private void ShieldDown() {
        mSprite.enabled = false;
        mActor.isShield = false;
    }
}
