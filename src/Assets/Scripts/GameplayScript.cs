using UnityEngine;
using UnityEngine.UI;
using EVP;
using UnityEngine.Advertisements;


/// <summary>
/// Runs one play session. It activates the chosen vehicle, lays out the control buttons, runs the
/// timed engine boost and shows the end-of-level dialogs.
/// </summary>
public class GameplayScript : MonoBehaviour {
	public GameObject[] GameButtons;
	public static bool isGameStarted;
	public static bool isGameComplete;
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public Text RewardText;
	public GameObject pausedialouge;
	public GameObject completeimg;
	public GameObject failimg;
	public GameObject[] vehicles;
	private bool isBoost;
	private bool isBoostComp;
	public Image Boostimage;
	private int timeslot = 1;
	public GameObject connectinternetdialouge;
	public GameObject watchvideoBoostImage;
	public Text watchvideocount;
	void Awake()
	{


		// "SelectedBus" is used as a 1-based index, so it must be from 1 to vehicles.Length.
		int selectedBus = PlayerPrefs.GetInt("SelectedBus");
		vehicles[selectedBus - 1].SetActive(true);
		FindObjectOfType<VehicleCameraController>().target = vehicles[selectedBus - 1].transform;
		// The camera's fixed position is the vehicle's first child, so child order in each vehicle
		// matters.
		FindObjectOfType<VehicleCameraController>().targetFixedPosition = vehicles[selectedBus - 1].transform.GetChild(0);


		// Controls: 1 = steering (GameButtons[7]), 2 = left/right buttons (GameButtons[0] and
		// [1]), 3 = tilt. Any other value leaves the buttons as set in the scene.
		int controls = PlayerPrefs.GetInt("Controls", 1);
		if (controls == 2)
		{
///commn button enable disable
			GameButtons[0].SetActive(true);
			GameButtons[1].SetActive(true);
            GameButtons[7].SetActive(false);

        }
        if (controls == 1)
        {
        


            GameButtons[7].SetActive(true);
            GameButtons[0].SetActive(false);
            GameButtons[1].SetActive(false);

        }

        if (controls == 3)
		{


        
            GameButtons[0].SetActive(false);
            GameButtons[1].SetActive(false);
            GameButtons[7].SetActive(false);


            FindObjectOfType<CarController>().inputs.istilt = true;
		}


    }
	// Use this for initialization
	void Start () {
		// isBoostComp starts true so the first time the bar empties, the doubled power is halved
		// back once.
		isBoost = false;
		isBoostComp = true;
		isGameStarted = false;
		isGameComplete = false;
	}

	public void connectinternetDialougeOK()
	{
		connectinternetdialouge.SetActive(false);
	}
	public void watchvideotoboost()
    {
		// timeslot counts boost uses. 1 = the first boost is free, 2 = the next boost needs a
		// rewarded video, 3 = no boosts remain.
		if (timeslot == 1)
		{
		
			// Each doubling of powerArray[1] is undone by exactly one halving in Update when the
			// bar empties.
			FindObjectOfType<CarController>().engine.powerArray[1] = FindObjectOfType<CarController>().engine.powerArray[1] * 2;

			isBoost = true;
			Boostimage.gameObject.GetComponent<Button>().enabled = false;
			timeslot = 2;
			watchvideocount.text = "0";
		

		}
		else if (timeslot == 2)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleShowResult;
				Advertisement.Show("rewardedVideo", options);
			
				Boostimage.gameObject.GetComponent<Button>().enabled = false;
				timeslot = 3;



                // This is the only place isBoostComp is set true after the first boost ends, so
                // the video boost gets its own single halving.
                isBoostComp = true;

			}



			if (Advertisement.IsReady() == false || Application.internetReachability == NetworkReachability.NotReachable)
			{
				
					connectinternetdialouge.SetActive(true);

				
			}

		}
	}


	void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		switch (result)
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				{
					Debug.Log("The ad was successfully shown.");
				
					FindObjectOfType<CarController>().engine.powerArray[1] = FindObjectOfType<CarController>().engine.powerArray[1] * 2;
					isBoost = true;
					break;
				}
			case UnityEngine.Advertisements.ShowResult.Skipped:
				{
					Debug.Log("The ad was skipped before reaching the end.");
					break;
				}
			case UnityEngine.Advertisements.ShowResult.Failed:
				{
					Debug.LogError("The ad failed to be shown.");
					break;
				}
		}
	}



	// Update is called once per frame
	void Update () {
		if (isBoost)
		{
			
			print("first");
			// At 0.05 per second, a full bar drains in 20 seconds of scaled time. A timeScale of 0
			// stops the drain.
			Boostimage.fillAmount -= Time.deltaTime * 0.05f;
		}

		// The exact compare with 0 works because Image.fillAmount is clamped to 0..1.
		if (Boostimage.fillAmount == 0 && isBoostComp)
		{
	
			print("second");
			FindObjectOfType<CarController>().engine.powerArray[1] = FindObjectOfType<CarController>().engine.powerArray[1] /2;
			// After the free boost, the bar is refilled and the video boost is offered. After the
			// video boost, the bar is hidden.
			if(timeslot == 2)
            {
				Boostimage.gameObject.GetComponent<Button>().enabled = true;
				watchvideoBoostImage.SetActive (true);

                Boostimage.fillAmount = 1;
            }
			if (timeslot == 3)
			{
				Boostimage.gameObject.SetActive(false);

			}
			isBoost = false;
			// Clearing isBoostComp stops the power being halved again on later frames while the
			// bar stays at 0.
			isBoostComp = false;
		}
	}

	public void HideGameButtons()
	{
		foreach(GameObject GameButton in GameButtons)
		{
			GameButton.SetActive(false);
		}
	}
	public void ShowGameButtons()
	{
		foreach (GameObject GameButton in GameButtons)
		{
			GameButton.SetActive(true);
		}
	}

	public void ShowGameOver()
	{
		
		isGameComplete = true;
		HideGameButtons();
		GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("LevelFailsound").GetComponent<AudioSource>().Play();
        failimg.SetActive(true);
        // The fail image shows for 2 seconds, then the interstitial, then the dialog 1.7 seconds
        // after that.
        Invoke("ShowAdFail",2f);
	}


	public void ShowGameComplete()
	{
        int totalLevel = PlayerPrefs.GetInt("totalLevels", 1);
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int cash = PlayerPrefs.GetInt("UserCash");
        // The reward scales with level: level 3 pays 1500.
        cash = cash + (500 * currentLevel);
        RewardText.text = "" + (500 * currentLevel);
        PlayerPrefs.SetInt("UserCash", cash);

        // Only finishing the highest unlocked level unlocks the next one. Replaying an earlier
        // level only pays cash.
        if (currentLevel == totalLevel)
        {
            totalLevel++;
            PlayerPrefs.SetInt("totalLevels", totalLevel);
        }
		
		isGameComplete = true;
		HideGameButtons();

		GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
        completeimg.SetActive(true);

        Invoke("ShowAdComplete",2);
		
	}




    void ShowAdComplete()
    {
        completeimg.SetActive(false);
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
        Invoke("completeDialouge",1.7f);
        
    }

    void ShowAdFail()
    {
        failimg.SetActive(false);
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
        Invoke("failDialouge",1.7f);

    }
 void completeDialouge()
    {
        GameCompleteDialog.SetActive(true);
    }
    void failDialouge()
    {
        GameFailDialog.SetActive(true);
    }
    void ShowChartboostAd()
    {
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
    }



	string ToMinuteSeconds(float time)
	{
		// The fraction is truncated. For example, 125.7 seconds gives "2 : 05".
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;

		if (seconds < 10)
		{
			return minutes + " : "+ "0" + seconds;
		}
		else
			return minutes + " : " + seconds;
	}


    public void pausebuttonclicked()
    {
        // The ad source alternates on a stored counter. Even counts show Unity Ads, or the
        // interstitial if none is ready. Odd counts show the interstitial after 1 second.
        int adCallNo = PlayerPrefs.GetInt("AdCallNo", 0);

        if (adCallNo % 2 == 0)
        {
            print("Call to unity ad");
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                FindObjectOfType<AdsCalling>().ShowInterstialAd();
            }

        }
        else
        {
            print("Call to chartboost ad");
            Invoke("ShowChartboostAd", 1);
        }
        adCallNo++;
        PlayerPrefs.SetInt("AdCallNo", adCallNo);

        pausedialouge.SetActive(true);
    }
	
}
