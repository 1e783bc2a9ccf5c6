/*
 * An empty MonoBehaviour whose Start and Update do nothing when it is attached.
 */
using UnityEngine;

public class Fuse : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
