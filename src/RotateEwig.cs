/*
 * Spins the object about the negative x axis by speed degrees per second each frame.
 */
using UnityEngine;

public class RotateEwig : MonoBehaviour {
	public int speed;

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate(Vector3.left * Time.deltaTime * speed);
	}
}
