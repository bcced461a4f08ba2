/*
 * Component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class FillIcons : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
		
	}
}
