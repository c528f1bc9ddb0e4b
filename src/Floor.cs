using UnityEngine;

/// <summary>
/// Floor piece whose LastFloor child marks where the next piece should start.
/// </summary>
public class Floor : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Set in Start, so a piece created this same frame returns null until its Start has run.
        mLastFloor = GetComponentInChildren(typeof(LastFloor)) as LastFloor;
	}
	
	// Update is called once per frame
	void Update () {
	}

    private LastFloor mLastFloor;

    public LastFloor getLastFloor() {
        return mLastFloor;
    }
}
