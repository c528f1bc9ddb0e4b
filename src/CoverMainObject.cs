/*
 * Keeps a chain of scrolling floor pieces on the cover screen. Start places two floor1 copies end
 * to end, and Update slides every live piece by speed per second. AddFloor appends a new piece and
 * retires the oldest. Retired pieces wait in mDestroyFloors and are destroyed in the next Update.
 * Bushes also reads speed from this object.
 */
using UnityEngine;
using System.Collections;

public class CoverMainObject : MonoBehaviour {
    private ArrayList mFloors;

    private ArrayList mDestroyFloors;

    public float speed;

    public GameObject mFloor1;

    public GameObject mOrigin;
    public GameObject mOriginLast;

    void Start() {
        // Load Resources
        mOrigin = GameObject.Find("origin");
        mOriginLast = GameObject.Find("origin_last");
        mFloor1 = GameObject.Find("floor1");

        mDestroyFloors = new ArrayList();

        // create floors
        mFloors = new ArrayList();

        GameObject obj = Instantiate(mFloor1, new Vector3(mOrigin.transform.position.x, mOrigin.transform.position.y), Quaternion.identity) as GameObject;
        mFloors.Add(obj);

        // The LastFloor child marks where the next piece starts; GetComponentInChildren finds it
        // on the new instance at once.
        LastFloor lastFloor = obj.GetComponentInChildren(typeof(LastFloor)) as LastFloor;

        obj = Instantiate(mFloor1, new Vector3(lastFloor.transform.position.x, lastFloor.transform.position.y), Quaternion.identity) as GameObject;
        mFloors.Add(obj);
    }

    void Update() {
        foreach (GameObject floor in mFloors) {
            floor.transform.Translate(speed * Time.deltaTime, 0, 0);
        }

        foreach (GameObject floor in mDestroyFloors) {
            Destroy(floor);
        }
        mDestroyFloors.Clear();
    }

    public void AddFloor() {
        // With the two pieces from Start, index 1 is the newer one, so the new piece goes at its
        // LastFloor and the piece at index 0 is queued for destruction, leaving two. If that
        // Floor's Start has not run yet, getLastFloor is null and nothing is added, but index 0 is
        // still removed.
        if (mFloor1 != null && mFloors.Count > 1) {

            GameObject floor = mFloors[1] as GameObject;

            if (floor != null) {
                Floor floorScript = floor.GetComponent(typeof(Floor)) as Floor;

                if (floorScript != null && floorScript.getLastFloor() != null) {
                    GameObject obj = Instantiate(mFloor1, new Vector3(floorScript.getLastFloor().transform.position.x, floorScript.getLastFloor().transform.position.y), Quaternion.identity) as GameObject;
                    mFloors.Add(obj);
                }
            }
        }

        if (mFloors.Count > 0) {

            GameObject floor = mFloors[0] as GameObject;

            mFloors.RemoveAt(0);
            mDestroyFloors.Add(floor);
        }
    }

    void OnDestroy() {
        foreach(GameObject floor in mFloors) {
            Destroy(floor);
        }
        mFloors.Clear();
    }
}
