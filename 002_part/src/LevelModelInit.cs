/*
 * Empty component: Start and Update contain no code.
 */
using UnityEngine;

public class LevelModelInit : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
