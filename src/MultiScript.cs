/*
 * Editor helper driven by inspector toggles, all handled in OnDrawGizmos. It draws colored cubes
 * for child brake zones and clears every PlayerPrefs key on request. For placement it either draws
 * a green guide line along a chosen axis or casts a ray along that axis and snaps the object onto
 * the first surface hit. DeletePrefs and isStart switch themselves off after acting.
 */
using UnityEngine;

public class MultiScript : MonoBehaviour {

	[System.Serializable]
	public class reclinefloor {

		public enum Direction {X,Y,Z,rX,rY,rZ};
		public Direction direction;
		/// <summary>
		/// Only the placement raycast uses this range; the guide line's endpoint uses a fixed 200.
		/// </summary>
		public int Distance=200;
		public bool DrawGizmo;
		public bool isStart;
		[HideInInspector] public Vector3 fwd = new Vector3 (0,0,0);
		public Ray ray;
	}

	[System.Serializable]
	public class Prefs{
		public bool DeletePrefs;
	}

	[System.Serializable]
	public class BrakeZones{
		public bool Show;
		public Color GizmoColor;
	}


	public reclinefloor reclineFloor;
	public Prefs playerPrefs;
	public BrakeZones brakeZones;

	void OnDrawGizmos(){

		if(brakeZones.Show){
			// Only an object tagged Triggers draws cubes, one per direct child, at the child's
			// position with its local scale as the size; on any other object Show is switched back
			// off.
			if(gameObject.tag=="Triggers"){
				foreach(Transform zone in gameObject.transform){
					Gizmos.color = brakeZones.GizmoColor;
					Gizmos.DrawCube(zone.position,zone.localScale);
				}
			}else{
				brakeZones.Show = false;
			}
		}

		if(playerPrefs.DeletePrefs){
			PlayerPrefs.DeleteAll ();
			Debug.Log ("Deleted All Prefs.");
			playerPrefs.DeletePrefs = false;
		}

		// DrawGizmo and isStart exclude each other, so with both set neither block runs.
		if(reclineFloor.DrawGizmo && !reclineFloor.isStart){
			if(reclineFloor.direction == reclinefloor.Direction.X){
				// The chosen axis gets the absolute coordinate 200 or -200 instead of an offset,
				// so from (10, 5, 3) with direction X the line ends at (200, 5, 3).
				reclineFloor.fwd = new Vector3 (200,transform.position.y,transform.position.z);
			}else if(reclineFloor.direction == reclinefloor.Direction.Y){
				reclineFloor.fwd = new Vector3 (transform.position.x,200,transform.position.z);
			}else if(reclineFloor.direction == reclinefloor.Direction.Z){
				reclineFloor.fwd = new Vector3 (transform.position.x,transform.position.y,200);
			}else if(reclineFloor.direction == reclinefloor.Direction.rX){
				reclineFloor.fwd = new Vector3 (-200,transform.position.y,transform.position.z);
			}else if(reclineFloor.direction == reclinefloor.Direction.rY){
				reclineFloor.fwd = new Vector3 (transform.position.x,-200,transform.position.z);
			}else if(reclineFloor.direction == reclinefloor.Direction.rZ){
				reclineFloor.fwd = new Vector3 (transform.position.x,transform.position.y,-200);
			}
			Gizmos.color = Color.green;
			Gizmos.DrawLine (transform.position,reclineFloor.fwd);
		}

		if(reclineFloor.isStart && !reclineFloor.DrawGizmo){
			if(reclineFloor.direction == reclinefloor.Direction.X){
				reclineFloor.ray.direction = new Vector3 (1,0,0);
			}else if(reclineFloor.direction == reclinefloor.Direction.Y){
				reclineFloor.ray.direction = new Vector3 (0,1,0);
			}else if(reclineFloor.direction == reclinefloor.Direction.Z){
				reclineFloor.ray.direction = new Vector3 (0,0,1);
			}else if(reclineFloor.direction == reclinefloor.Direction.rX){
				reclineFloor.ray.direction = new Vector3 (-1,0,0);
			}else if(reclineFloor.direction == reclinefloor.Direction.rY){
				reclineFloor.ray.direction = new Vector3 (0,-1,0);
			}else if(reclineFloor.direction == reclinefloor.Direction.rZ){
				reclineFloor.ray.direction = new Vector3 (0,0,-1);
			}
			reclineFloor.ray.origin = transform.position;
			RaycastHit hit;
			// On a hit within Distance the object moves to the hit point raised by 0.1 and isStart
			// clears, so a hit at (4, 0, 7) places it at (4, 0.1, 7); with no hit isStart stays
			// set and the cast repeats on the next gizmo draw.
			if(Physics.Raycast(reclineFloor.ray,out hit, reclineFloor.Distance)){
				transform.position = hit.point;
				Vector3 transformPosition = transform.position;
				transformPosition.y += 0.1f;
				transform.position = transformPosition;
				reclineFloor.isStart = false;
			}
		}
	}	
}
