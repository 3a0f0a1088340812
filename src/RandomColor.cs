/*
 * Gives the renderer's material a random RGB colour at Start, keeping the alpha already set in
 * NewColor.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour {
	
	public Renderer MyRenderer;
	public Color NewColor;
	
	void Start () {
	
		NewColor.r = Random.Range(0, 1f);
		NewColor.g = Random.Range(0, 1f);
		NewColor.b = Random.Range(0, 1f);
		
		MyRenderer.material.color = NewColor;
	}
}
