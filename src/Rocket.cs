using UnityEngine;

/// <summary>
/// Moves left at its own speed, not the world speed; only spawned copies with isUsed set play sound
/// or move.
/// </summary>
public class Rocket : MonoBehaviour {
	public bool isUsed = false;
	public float speed;

	public AudioClip clipStart;

	// Use this for initialization
	void Start () {
		if (isUsed) {
			SoundManager.instance.PlayEfx(clipStart);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isUsed) {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
        }
    }

	void DestroyMe () {
		Destroy(this.gameObject);
	}
}
