/*
 * Drives a level-selection screen. Start shows the image of the highest unlocked level and unlocks
 * that many locks. Level buttons switch the shown image and record the choice as CurrentLevel.
 * Play shows a loading image, requests an interstitial ad and then loads the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour {
	public GameObject[] locks;

	public GameObject[] levelimages;
	public GameObject playbutton;
	private int selectedLevel;

    // Use this for initialization
    void Start () {

        Time.timeScale = 1;
        // Clamps to the image count. With totalLevels 3 and five images, level is 3, image index 2
        // is shown and CurrentLevel becomes 3.
        int level = System.Math.Min(PlayerPrefs.GetInt("totalLevels", 1), levelimages.Length);
		levelimages[level-1].SetActive(true);
        selectedLevel = level-1;
        PlayerPrefs.SetInt("CurrentLevel", selectedLevel+1);



        // locks needs at least ten entries. All of them are locked first, then the first level
        // entries are unlocked.
        for (int i = 0; i < 10; i++)
        {

			locks[i].SetActive(true);

        }
		for (int i = 0; i <  level; i++)
		{

			locks[i].SetActive(false);

		}
	}

    public void LevelButtonClicked(int level)
    {

        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        foreach (GameObject img in levelimages)
        {
            img.SetActive(false);
        }
        levelimages[level].SetActive(true);
        if (levelimages[level].transform.GetChild(0).gameObject.activeInHierarchy)
        {
            playbutton.SetActive(false);
        }
        else
        {
            playbutton.SetActive(true);
        }
        // level is zero-based, so CurrentLevel stores level plus one.
        PlayerPrefs.SetInt("CurrentLevel", (level+1));

    }



	public void playbuttonclicked () {


        GameObject.Find("Loading").GetComponent<Image>().enabled = true;
        Invoke("ShowAD",0);
	
    }

    void loadGame()
    {
       
        // Loads Level1 for every choice; the chosen level travels through CurrentLevel instead.
        Application.LoadLevel("Level1");
    }


    void ShowAD()
    {
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
        Invoke("loadGame", 0);
    }

    public void SelectButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
    }
    // Update is called once per frame
    void Update () {


	}

    public void BackButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Application.LoadLevel("MainMenu");
    }

}
