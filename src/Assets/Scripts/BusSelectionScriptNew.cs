/*
 * Runs the bus menu. A chosen bus is stored one-based and ModeSelection loads. Back returns to the
 * main buttons and sets the static isback flag; after that, each Update widens the main camera's
 * view by 40 degrees a second, capped at the value Start read.
 */
using UnityEngine;

public class BusSelectionScriptNew : MonoBehaviour {
	public GameObject MainMenuButtons;
	public GameObject BusMenuButtons;
	public static bool isback;
	private float fieldOfView;

	// Use this for initialization
	void Start () {
		fieldOfView = Camera.main.fieldOfView;
	}

	// Update is called once per frame
	void Update () {
		if (isback)
		{
			Camera.main.fieldOfView += 40 * Time.deltaTime;
		}

		if (Camera.main.fieldOfView > fieldOfView)
		{
			Camera.main.fieldOfView = fieldOfView;
		}
	}

	public void BusButtonClicked(int bus)
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		PlayerPrefs.SetInt("SelectedBus", bus + 1);
		Application.LoadLevel("ModeSelection");
	}

	public void BackButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		BusMenuButtons.SetActive(false);
		MainMenuButtons.SetActive(true);

		isback = true;
		MainMenuScriptNew.isplay = false;
	}
}
