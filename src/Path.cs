/*
 * Keeps an ordered list of waypoint transforms and edits it from the editor through toggles
 * handled in OnDrawGizmos. The reverse and CorrectWayNames toggles act once and then reset.
 * DrawAndRefreshList draws each child and adds any child not yet listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path : MonoBehaviour {

    public bool DrawAndRefreshList;
    public bool CorrectWayNames;

    public List<Transform> Waypoints = new List<Transform>();
    public bool reverse;

    private Vector3 lastPos;


	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos () {

        if (reverse == true) {
            Waypoints.Reverse ();
            reverse = false;
        }


        if (CorrectWayNames) {

            for (int i=0; i<Waypoints.Count; i++) {
                Waypoints[i].name = "Way-" + i;
            }
            CorrectWayNames = false;
        }

        if (DrawAndRefreshList == true) {

            // GetComponentInChildren returns this object's own Transform first, and iterating a
            // Transform visits its direct children in hierarchy order.
            Transform WPes = gameObject.GetComponentInChildren<Transform> ();


            foreach (Transform wp in WPes) {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere (wp.position, 0.5f);
                Gizmos.color = Color.yellow;
                // lastPos persists between draws, so the first child's line starts at the previous
                // draw's last child, or at the origin on the first draw.
                Gizmos.DrawLine (wp.position, lastPos);
                lastPos = wp.position; 

                // SearchInArray returns 1 when found and -1 otherwise, so only unlisted children
                // are added.
                int row = SearchInArray (wp, Waypoints);
                if (row != 1) {
                    Waypoints.Add (wp);
                }
            }
        }


    }


    int SearchInArray (Transform item, List<Transform> array) {
        for (int i=0; i<array.Count; i++) {
            if (item == array[i]) {
                return 1;
            }
        }
        return -1;
    }

}
