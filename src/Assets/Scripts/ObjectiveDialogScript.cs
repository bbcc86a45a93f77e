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
		int i = PlayerPrefs.GetInt("SelectedMode");
		if (i == 1)
		{
			print("heelooooo");
			StuntFailScript[] s = FindObjectsOfType<StuntFailScript>();
			foreach (StuntFailScript x in s)
			{
				Destroy(x);
			}
		}
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog();
	}
}
