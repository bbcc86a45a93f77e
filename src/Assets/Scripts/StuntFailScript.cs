/*
 * A collision fails the level unless the game is already complete.
 */
using UnityEngine;

public class StuntFailScript : MonoBehaviour {

	void OnCollisionEnter()
	{
		if (!GameplayScript.isGameComplete)
		{
			FindObjectOfType<GameplayScript>().ShowGameOver();
		}
	}
}
