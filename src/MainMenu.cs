/*
 * Runs the main menu panels. Start hides the exit, settings and rate panels, sets adsOff from the
 * boost purchase, hides the remove-ads button when the boost was bought, and puts timeScale back
 * to 1. Most handlers play the click sound and then switch panels, load a scene or open a page,
 * and several first show an allAds ad when adsOff is false. Leaving goes Exit → rate panel → Later
 * → exit panel → Yes, which quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {


	public GameObject exitPanel;
	public GameObject settings;
	public GameObject mainPanel;
	int curLevel;
	public Button volumeBtn;
	AudioSource audio;
	public AudioClip click;
	public GameObject ratePanel;
	public allAds AlladsObj;
	public bool adsOff;
	public GameObject btn1;	//remove_ads

	void Start()
	{
		exitPanel.SetActive (false);
		settings.SetActive (false);
		ratePanel.SetActive (false);
		audio = GetComponent<AudioSource>();

		// A purchased boost turns ads off for this menu.
		adsOff = GameDataExample.IsBoostPurchased;
		//boost purchasing for removing ads
		if (adsOff) {
			btn1.SetActive(false);		//remove_ads
		}
		AlladsObj= FindObjectOfType(typeof (allAds ))as allAds ; 
		if (!adsOff) {
			AlladsObj.showAllAds ("entry");
		}
		// Gameplay can leave timeScale at 0 after a pause or result screen, and it stays that way
		// across scene loads.
		Time.timeScale = 1;
	}
	// Update is called once per frame
	void Update () {
		// Refreshed every frame from PlayerPrefs "Levels".
		curLevel = PlayerPrefs.GetInt ("Levels");
	}

	public void Play()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		if (!adsOff) {
						AlladsObj.showAllAds ("play");
				}
		Application.LoadLevel ("InAppPurchase");
	}
	public void Exit()
	{
		if (!adsOff) {
						AlladsObj.showAllAds ("rate");
				}
		mainPanel.SetActive (false);
		ratePanel.SetActive (true);
		AudioSource.PlayClipAtPoint (click, transform.position);
	}
	public void RateUs(){
		mainPanel.SetActive (false);
		ratePanel.SetActive (true);
	}
	public void Now(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.lorletor.hill.car.transport");
		mainPanel.SetActive (true);
		ratePanel.SetActive (false);
	}
	public void CloseRatePanel(){
		mainPanel.SetActive (true);
		ratePanel.SetActive (false);
	}
	public void Later(){
		AudioSource.PlayClipAtPoint (click, transform.position);
		ratePanel.SetActive (false);
		exitPanel.SetActive (true);
		mainPanel.SetActive (false);
	}
	public void Yes()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		Application.Quit ();
	}
	public void No()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		exitPanel.SetActive (false);
		mainPanel.SetActive (true);
	}
	public void moregames(){
		if (!adsOff) {
						AlladsObj.showAllAds ("moregames");
				}
		Application.OpenURL (allAds.MORE_APPS_URL);
	}
	public void ClosePlayPanel()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		mainPanel.SetActive (true);

	}
	public void Settings()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		settings.SetActive (true);
		mainPanel.SetActive (false);
	}
	public void CloseSettingPanel()
	{
		AudioSource.PlayClipAtPoint (click, transform.position);
		settings.SetActive (false);
		mainPanel.SetActive (true);	
	}
	public void optTouch(){
		AudioSource.PlayClipAtPoint (click, transform.position);
		// The steering choice is stored under "optSteering" as "Touch" or "Steer".
		PlayerPrefs.SetString ("optSteering", "Touch");
		mainPanel.SetActive (true);
		settings.SetActive (false);
	}
	public void optSteer(){
		AudioSource.PlayClipAtPoint (click, transform.position);
		PlayerPrefs.SetString ("optSteering", "Steer");
		mainPanel.SetActive (true);
		settings.SetActive (false);
	}
	public void triggerAudio(){
		// Toggles the global AudioListener volume between 0 and 1 and swaps the button sprite,
		// loaded from Resources as "off" or "on". Any volume above 0 counts as on.
		if (AudioListener.volume > 0) {
			AudioListener.volume = 0;
			volumeBtn.GetComponent<Image>().sprite=Resources.Load<Sprite>("off");
				} else {
			AudioListener.volume = 1;
			volumeBtn.GetComponent<Image>().sprite=Resources.Load<Sprite>("on");
				}
	
	}
}
