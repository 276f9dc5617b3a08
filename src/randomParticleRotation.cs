/*
 * Each time the object is enabled, adds a random turn of 0 to 360 degrees about each selected
 * local axis. The turns add to the current rotation instead of replacing it, so they build up over
 * repeated enables.
 */
using UnityEngine;

public class randomParticleRotation : MonoBehaviour {
	public bool x;
	public bool y;
	public bool z;
	void OnEnable () {
		if(x){
			transform.localEulerAngles += new Vector3(Random.value*360f, 0f, 0f);
		}
		if(y){
			transform.localEulerAngles += new Vector3(0f, Random.value*360f, 0f);
		}
		if (z){
			transform.localEulerAngles += new Vector3(0f, 0f, Random.value*360f);
		}
	}
}
