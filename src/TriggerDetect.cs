/*
 * isDetect turns on when a collider whose GameObject shares this object's name enters, and off
 * when one leaves.
 */
using UnityEngine;

public class TriggerDetect : MonoBehaviour {
	public bool isDetect;

	void OnTriggerEnter(Collider col){
		if(col.gameObject.name == this.gameObject.name){
			isDetect = true;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.name == this.gameObject.name){
			isDetect = false;
		}
	}
}
