/*
 * Shows and hides an objective dialog. Its OK button resumes time, plays the click, shows the
 * gameplay buttons and removes every StuntFailScript when SelectedMode is 1. It then marks the
 * game started and closes the dialog.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {
	public GameObject ObjectiveDialog;

	// Use this for initialization
	void Start () {

	}

	public void ShowObjectiveDialog()
	{
		

		ObjectiveDialog.SetActive (true);
	}

	public void HideObjectiveDialog()
	{
		ObjectiveDialog.SetActive (false);
	}

	public void OkButtonClicked()
	{
		Time.timeScale = 1;
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		int selectedMode = PlayerPrefs.GetInt("SelectedMode");
		if (selectedMode == 1)
		{
			print("heelooooo");
			foreach (StuntFailScript stuntFailScript in FindObjectsOfType<StuntFailScript>())
			{
				Destroy(stuntFailScript);
			}
		}
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog();
	}
}
