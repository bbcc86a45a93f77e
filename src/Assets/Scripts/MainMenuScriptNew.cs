/*
 * Runs the main menu. Start shows the cash total, initializes Unity Ads, hides the dialogs and may
 * open the rate prompt. Update toggles the video button on ad readiness, opens the exit dialog on
 * Escape and zooms the camera once play is pressed. Button handlers swap between the menu buttons
 * and one dialog at a time, and a finished rewarded video adds 500 to UserCash.
 */
using EVP;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenuScriptNew : MonoBehaviour {

	public GameObject MainMenuButtons;
	public GameObject BusMenuButtons;
    public GameObject RateUsDialog;
    public GameObject ExitDialog;
    public GameObject SettingDialouge;
	public Text cashText;
	public GameObject VideoButton;
	/// <summary>
	/// Static, so it outlives this instance; Start clears it and PlayButtonClicked sets it to begin
	/// the camera zoom in Update.
	/// </summary>
	public static bool isplay;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
        cashText.text = PlayerPrefs.GetInt("UserCash") + " Xp";
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        RateUsDialog.SetActive(false);
        ExitDialog.SetActive(false);

		MainMenuButtons.SetActive (true);


		// Counts menu starts, defaulting to 1, and opens the prompt when the count is a multiple
		// of 3 and AlreadyRated is still 0. The first start reads 1, the second 2, the third 3 and
		// shows it, then the sixth, ninth and so on.
		int mainMenuStarts = PlayerPrefs.GetInt("ShowRateDialog",1);
		int alreadyRated = PlayerPrefs.GetInt("AlreadyRated");
		if (alreadyRated==0 && mainMenuStarts % 3 == 0)
		{
			ShowRateDialog();
		}
		mainMenuStarts++;
		PlayerPrefs.SetInt("ShowRateDialog", mainMenuStarts);

        isplay = false;
	}

	public void PlayButtonClicked()
	{

		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        MainMenuButtons.SetActive(false);
		BusMenuButtons.SetActive(true);

        isplay = true;
        BusSelectionScriptNew.isback = false;

	}
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the video button appears and disappears as an ad becomes ready.
		if(Advertisement.IsReady())
		{
		
			VideoButton.SetActive(true);
		}
		else
        {
			VideoButton.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            ShowExitDialog();
        }

        if (isplay)
        {

            // Narrows the field of view by 40 degrees per second. The clamp below runs every
            // frame, so starting from 80 the zoom stops at 60 after half a second.
            Camera.main.fieldOfView -= 40 * Time.deltaTime;
        }

        if(Camera.main.fieldOfView < 60)
        {
            Camera.main.fieldOfView = 60;
        }
	}



	public void ShowRateDialog()
    {
		RateUsDialog.SetActive(true);
		MainMenuButtons.SetActive(false);
    }


	public void SettingbuttonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		SettingDialouge.SetActive(true);
		MainMenuButtons.SetActive(false);

	}

	public void SettingOkButtonClicked()
	{
		SettingDialouge.SetActive(false);
		MainMenuButtons.SetActive(true);
	}


	public void LikeButtonClicked()
	{
		// Setting AlreadyRated to 1 stops the rate prompt from opening in later Start calls.
		PlayerPrefs.SetInt("AlreadyRated", 1);
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	Application.OpenURL("market://details?id=com.example.offroadbusgame");
	}

	public void FacebookButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.OpenURL("https://web.facebook.com/exampledeveloperpage/");
	}
	public void TwitterButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.OpenURL("https://twitter.com/ExampleDeveloperPage");
	}


	public void LaterButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	}
	public void ShowExitDialog()
    {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        // Shows a Unity ad when one is ready and otherwise falls back to the AdsCalling
        // interstitial. This happens each time the exit dialog opens, including on Escape.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            FindObjectOfType<AdsCalling>().ShowInterstialAd();
        }
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
    }
	public void YesButtonClicked()
	{


		
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.Quit();

	


    }

	public void NoButtonClicked()
    {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		MainMenuButtons.SetActive(true);
		ExitDialog.SetActive(false);
	}

	public void QuitButtonClicked()
    {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		ShowExitDialog();
	}

    public void MoreAppsButtonClicked()
    {

		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.OpenURL("market://search?q=pub:Example Studio");

	}


	public void VideoButtonClicked()
	{
		
		// Does nothing when the rewardedVideo placement is not ready; the reward is granted only
		// in HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		switch (result)
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				{
					Debug.Log("The ad was successfully shown.");
					// Reads UserCash, adds 500 and writes it back, so 1200 becomes 1700.
					int cash = PlayerPrefs.GetInt("UserCash");
					cash = cash + 500;
					PlayerPrefs.SetInt("UserCash", cash);
					cashText.text = "" + cash;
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
}
