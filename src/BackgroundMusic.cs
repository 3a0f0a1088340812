/*
 * Keeps the attached object alive across scene loads so it persists.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
