using UnityEngine;
using UnityEngine.UI;

public class LevelManagerScript : MonoBehaviour {

    private GameObject LevelParent;
    public Text LevelText;

	// Use this for initialization
	void Start () {
        LevelParent = GameObject.Find("Levels");
        int CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Children of "Levels" must be in level order: level 1 is child 0.
        LevelParent.transform.GetChild(CurrentLevel - 1).gameObject.SetActive(true);
        LevelText.text = "" + CurrentLevel;

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
