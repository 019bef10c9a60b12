/*
 * Runs one transport level. Start reads MadLevel.arguments, "1" to "12", to choose which entry of
 * vehicles, guide arrow, first parking marker and pair of loadedVehicle objects to show, and it
 * holds still the truck chosen by inappurchase.count. Other scripts talk to Update only through
 * the static flags parked, damage, levelCompleteTrig and levelFailedTrig, which Update reads and
 * clears. Once parked is seen, control passes to the chosen vehicle and the marker moves to a
 * second spot. Success or failure sets timeScale to 0 and shows a panel, and its buttons set
 * timeScale back to 1 before loading a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using MadLevelManager;
using System.Linq;

public class GamePlay : MonoBehaviour {

	/// <summary>
	/// Indexed by inappurchase.count, the same as Players. "Open" plays at the start and after
	/// parking, and "Close" plays every frame while the truck's controller is enabled.
	/// </summary>
	public Animator[] anim;
	public GameObject[] vehicles;
	/// <summary>
	/// One entry per selectable truck; Start activates only the one at inappurchase.count.
	/// </summary>
	public GameObject[] Players;
	public GameObject trailer1;
	public GameObject trailer2;
	private RCCCarCamera target;
	/// <summary>
	/// Update fails the level once this is zero or below.
	/// </summary>
	private float timeLeft = 500f;
	/// <summary>
	/// Level clock in seconds. convertToHHMMSS lowers it, and Update fails the level when it
	/// reaches zero.
	/// </summary>
	private float countdown=500f;
	public Rigidbody[] rigidBodies;
	/// <summary>
	/// Set by TruckScript when the truck enters a "p1" trigger; Update handles it once and clears
	/// it.
	/// </summary>
	public static bool parked=false;
	/// <summary>
	/// Markers indexed by parkIndex. Start uses even indices, and the second stage uses odd ones.
	/// </summary>
	public GameObject[] parking;
	/// <summary>
	/// Copied each frame into ArrowScript.parkIndex.
	/// </summary>
	public int parkIndex;
	public int vehicleIndex;
	public int totalScore;
	public Text score;
	public Text time;
	[HideInInspector]
	public bool onTrack;
	/// <summary>
	/// Any script may raise these two flags; Update shows the matching panel and clears the flag in
	/// the same frame.
	/// </summary>
	public static bool levelCompleteTrig;
	public static bool levelFailedTrig;
	public GameObject success;
	public GameObject fail;
	public GameObject pause;
	private bool completed;
	public GameObject[] loadedVehicle;
	public Transform vehiclePosition;
	ArrowScript arrow;
	/// <summary>
	/// Each time this is raised, Update takes 0.25 off progressBar.fillAmount.
	/// </summary>
	public static bool damage;
	/// <summary>
	/// Its fillAmount works as a health bar: yellow at 0.5 or below, red at 0.25 or below, and
	/// failure at 0.
	/// </summary>
	public Image progressBar;
	public static bool positionChanged;
	public GameObject[] arrows;
	public Text successScore;
	public Text failedScore;
	public bool adsOff;
	public allAds allAdsObj;
	/// <summary>
	/// Stays false until the first result ad is shown, so only one result ad is shown per scene
	/// load.
	/// </summary>
	public bool Adstrig;

	
	// Use this for initialization
	void Start () {
		// Looked up before the first ad call. When adsOff is true, allAdsObj is never used.
		allAdsObj= FindObjectOfType(typeof(allAds))as allAds; 
		if(!adsOff){
			allAdsObj.showAllAds("loading");
		}
		success.SetActive(false);
		fail.SetActive (false);
		pause.SetActive (false);
		// Static fields keep their values across scene loads, so Retry and Restart would carry
		// over the old parked count without these resets.
		positionChanged = false;
		CarParked.parked = 0;
		totalScore = PlayerPrefs.GetInt ("Score");
		for(int i=0;i<arrows.Length;i++){
			arrows[i].SetActive(false);
						}
		// All trucks are switched off, then the chosen one comes back with its controller disabled
		// and every rigidbody axis frozen, so it stays still at the start.
		for (int k=0; k<Players.Length; k++) {
			Players[k].SetActive(false);		
		}
		Players [inappurchase.count].SetActive (true);
		Players[inappurchase.count].GetComponent<RCCCarControllerV2>().enabled=false;
		Players [inappurchase.count].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		// Levels 7 to 12 move the truck to vehiclePosition; levels 1 to 6 keep its place in the
		// scene.
		if (MadLevel.arguments=="7"||MadLevel.arguments=="8"||MadLevel.arguments=="9"||MadLevel.arguments=="10"||MadLevel.arguments=="11"||MadLevel.arguments=="12") {
			Players [inappurchase.count].transform.position=vehiclePosition.transform.position;
			Players [inappurchase.count].transform.rotation=vehiclePosition.transform.rotation;		
		}
		for (int i=0; i< loadedVehicle.Length; i++) {
			loadedVehicle[i].SetActive(false);
		}

		for (int i=0; i<parking.Length; i++) {
			parking[i].SetActive(false);		
		}
		target = FindObjectOfType(typeof(RCCCarCamera)) as RCCCarCamera;
		arrow = FindObjectOfType (typeof(ArrowScript)) as ArrowScript;
		for (int i=0; i<vehicles.Length; i++) {
			vehicles[i].SetActive(false);
		}
		// The level blocks below all follow one pattern. For "2", vehicles[1] and arrows[1] are
		// enabled, the camera follows vehicles[1], parking[2] is shown with parkIndex 2, and
		// loadedVehicle 0 and 2 appear. Levels 7 to 12 reuse vehicles 2 to 5. An argument not
		// listed here enables no vehicle and leaves parkIndex at its Inspector value.
		if (MadLevelManager.MadLevel.arguments == "1") {
			vehicles [0].GetComponent<RCCCarControllerV2>().enabled = true;
			vehicles [0].SetActive (true);
			arrows[0].SetActive(true);
		     	target.playerCar = vehicles [0].transform;		
			parking[0].SetActive(true);
			parkIndex=0;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[1].SetActive(true);
		}
		if (MadLevelManager.MadLevel.arguments == "2") {
			vehicles[1].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles[1].SetActive (true);
			arrows[1].SetActive(true);
			target.playerCar = vehicles[1].transform;	
			parking[2].SetActive(true);
			parkIndex=2;
			loadedVehicle[0].SetActive(true); 
			loadedVehicle[2].SetActive(true);
		}
		if(MadLevel.arguments == "3") {
			vehicles[2].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles[2].SetActive (true);
			arrows[2].SetActive(true);
			target.playerCar = vehicles[2].transform;	
			parking[4].SetActive(true);
			parkIndex=4;
			loadedVehicle[2].SetActive(true);
			loadedVehicle[3].SetActive(true);
		}
		if (MadLevel.arguments == "4") {
						vehicles [3].GetComponent<RCCCarControllerV2> ().enabled = true;
						vehicles [3].SetActive (true);
				arrows[3].SetActive(true);
				target.playerCar = vehicles [3].transform;	
						parking[6].SetActive(true);
						parkIndex=6;
						loadedVehicle[0].SetActive(true);
						loadedVehicle[1].SetActive(true);
		}
		if (MadLevel.arguments == "5") {
						vehicles [4].GetComponent<RCCCarControllerV2> ().enabled = true;
						vehicles [4].SetActive (true);
				arrows[4].SetActive(true);
				target.playerCar = vehicles [4].transform;
			parking[8].SetActive(true);
			parkIndex=8;
			loadedVehicle[2].SetActive(true);
			loadedVehicle[3].SetActive(true);
		}
		if (MadLevel.arguments == "6") {
			vehicles [5].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles [5].SetActive (true);
			arrows[5].SetActive(true);
				target.playerCar = vehicles [5].transform;				
			parking[10].SetActive(true);
			parkIndex=10;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[2].SetActive(true);
		}
		if (MadLevel.arguments == "7") {
			vehicles[2].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles[2].SetActive (true);
				arrows[2].SetActive(true);
				target.playerCar = vehicles[2].transform;	
				parking[4].SetActive(true);
				parkIndex=4;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[1].SetActive(true);
					}
		if (MadLevel.arguments == "8") {
						vehicles [3].GetComponent<RCCCarControllerV2> ().enabled = true;
						vehicles [3].SetActive (true);		
				arrows[3].SetActive(true);
				target.playerCar = vehicles [3].transform;	
				parking[6].SetActive(true);
				parkIndex=6;
			loadedVehicle[2].SetActive(true);
			loadedVehicle[3].SetActive(true);
					}
		if (MadLevel.arguments == "9") {
				vehicles [4].GetComponent<RCCCarControllerV2> ().enabled = true;
						vehicles [4].SetActive (true);
				arrows[4].SetActive(true);
				target.playerCar = vehicles [4].transform;
								parking[8].SetActive(true);
				parkIndex=8;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[1].SetActive(true);
		}
		if (MadLevel.arguments == "10") {
			vehicles [5].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles [5].SetActive (true);		
				arrows[5].SetActive(true);
				target.playerCar = vehicles [5].transform;
			parking[10].SetActive(true);
			parkIndex=10;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[1].SetActive(true);
		}
		if(MadLevel.arguments=="11"){
						vehicles [4].GetComponent<RCCCarControllerV2> ().enabled = true;
						vehicles [4].SetActive (true);	
						arrows[4].SetActive(true);
						target.playerCar = vehicles [4].transform;	
			parking[12].SetActive(true);
			parkIndex=12;
			loadedVehicle[2].SetActive(true);
			loadedVehicle[3].SetActive(true);		
		}
		if (MadLevel.arguments == "12") {
			vehicles [5].GetComponent<RCCCarControllerV2> ().enabled = true;
			vehicles [5].SetActive (true);	
				arrows[5].SetActive(true);
				target.playerCar = vehicles [5].transform;	
			parking[10].SetActive(true);
			parkIndex=10;
			loadedVehicle[0].SetActive(true);
			loadedVehicle[2].SetActive(true);
		}
		anim [inappurchase.count].Play ("Open");

	}

	/// <summary>
	/// Each call also lowers countdown by one frame's delta, so it advances only while Update
	/// calls this. A timeScale of 0 stops the clock. Example: 500 gives "08:20", and 3725 gives
	/// "01:02:05". The hour part is left out when it is zero.
	/// </summary>
	public string convertToHHMMSS(float seconds)
	{
		countdown -= Time.deltaTime;
		sec = Mathf.FloorToInt (countdown);
		// Neither secs nor the uint casts are rounded, so the fraction is cut off. For 65.7:
		// minutes = floor(65.7 / 60) = 1, secs = 5.7, which casts to 5, giving "01:05".
		float secs = seconds % 60;
		float minutes= Mathf.Floor((seconds % 3600) / 60);
		float hours= Mathf.Floor(seconds/ 3600);
		
		//adjust hours,min and sec values and store in a string
		string HoursResult=(hours == 0 ? string.Empty : doubleDigitFormat ((uint)hours)+":");
		// When minutes is 0, "00" is written directly.
		string MinutesResult = minutes>0?doubleDigitFormat((uint)minutes):"00";
		string SecondsResult = secs > 0 ? ":"+ doubleDigitFormat((uint)secs): ":00";
		
		//return the string
		return HoursResult+MinutesResult+SecondsResult;
	}
	
	// value = a 0-60 number to convert to a string
	private string doubleDigitFormat(uint value)
	{
		// Pads single digits, so 7 becomes "07" and 12 stays "12".
		if(value > 9)
		{
			//the value is okay already
			return value.ToString();
		}
		
		//prefix a 0
		return "0"+value.ToString();
	}
	private float sec;
	// Update is called once per frame
	void Update () {
		// Update keeps running while timeScale is 0, and the panel stays active for many frames.
		// Adstrig is what limits the ad to one call.
		if (success.activeSelf && Adstrig==false) {	
			if(!adsOff){
				allAdsObj.showAllAds("success");
			}
			Adstrig=true;
						}
		if (fail.activeSelf && Adstrig==false) {
			if(!adsOff){
				allAdsObj.showAllAds("fail");
			}
			Adstrig=true;
				}
		if (timeLeft<=0) {
			levelFailedTrig=true;		
		}

		// The argument is read before the method subtracts this frame's delta, so the text shows
		// the value from before the subtraction.
		time.text = convertToHHMMSS (countdown);
		// Once the clock runs out, the text is fixed at "00:00" and failure is raised.
		if (countdown <= 0) {
			time.text="00:00";
			levelFailedTrig=true;
		}
		// The score is read again from PlayerPrefs "Score" every frame.
		score.text = PlayerPrefs.GetInt ("Score").ToString ();
		// This maps the level to the vehicle to unload and its second parking spot. The second
		// spot is always odd. The spot shown in Start is hidden first.
		if (parked) {
			positionChanged=true;
			parking[parkIndex].SetActive(false);
			if (MadLevel.arguments == "1") {
					vehicleIndex=0;
				parkIndex=1;
			}
			if(MadLevel.arguments=="2"){
				vehicleIndex=1;
				parkIndex=3;
			}
			if( MadLevel.arguments=="3"){
				vehicleIndex=2;
				parkIndex=5;
			}
			if(MadLevel.arguments=="4"){
				vehicleIndex=3;
				parkIndex=7;
			}
			if(MadLevel.arguments=="5"){
				vehicleIndex=4;
				parkIndex=9;
			}
			if(MadLevel.arguments=="6"){
				vehicleIndex=5;
				parkIndex=11;
			}
			if(MadLevel.arguments=="7"){
				vehicleIndex=2;
				parkIndex=3;
			}
			if(MadLevel.arguments=="8"){
				vehicleIndex=3;
				parkIndex=5;
			}
			if(MadLevel.arguments=="9"){
				vehicleIndex=4;
				parkIndex=7;
			}
			if(MadLevel.arguments=="10"){
				vehicleIndex=5;
				parkIndex=9;
			}
			if(MadLevel.arguments=="11"){
				vehicleIndex=4;
				parkIndex=11;
			}
			if(MadLevel.arguments=="12"){
				vehicleIndex=5;
				parkIndex=9;
			}
	
			// Clearing the flag makes this stage change run once for each "p1" trigger that
			// TruckScript reports.
			parked=false;
		anim[inappurchase.count].Play("Open");

			// Control passes to the chosen vehicle. Its controller is enabled, it is moved to the
			// top of the hierarchy so it no longer follows the truck, its rigidbody is made
			// non-kinematic so physics acts on it, and the camera follows it.
			vehicles[vehicleIndex].GetComponent<RCCCarControllerV2>().enabled=true;
		Players [inappurchase.count].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
				Players[inappurchase.count].GetComponent<RCCCarControllerV2>().enabled=false;
			
			vehicles[vehicleIndex].transform.parent=null;
			rigidBodies[vehicleIndex].isKinematic=false;
			target.playerCar =vehicles[vehicleIndex].transform;
			// For levels 1 to 6, parkIndex - 1 is the first spot Start showed. For "3", 5 - 1 = 4,
			// which matches parking[4].
			parking[parkIndex-1].SetActive(false);
			parking[parkIndex].SetActive(true);
			

		}

		// Keeps the arrow pointing at the current marker.
		ArrowScript.parkIndex = parkIndex;
		// Whenever the truck's controller is enabled again, the camera returns to the truck and
		// "Close" plays every frame.
		if(Players[inappurchase.count].GetComponent<RCCCarControllerV2>().enabled){
			target.playerCar = Players[inappurchase.count].transform;
			anim[inappurchase.count].Play("Close");
		}
		else if(Players[inappurchase.count].GetComponent<RCCCarControllerV2>().enabled){
			target.playerCar = Players[inappurchase.count].transform;
			anim[inappurchase.count].Play("Close");
		}
		// On success, the score is copied to the panel, the truck is frozen, time is stopped, and
		// MarkLevelCompleted records the level in MadLevelProfile.
		if (levelCompleteTrig) {	
			successScore.text=PlayerPrefs.GetInt ("Score").ToString ();
			levelCompleteTrig=false;
			Players [inappurchase.count].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			success.SetActive(true);
			Time.timeScale=0;
			WaitForAnimation ();
			MarkLevelCompleted();

		}
		// Failure works like success but shows the fail panel and records nothing.
		if (levelFailedTrig) {
			failedScore.text=PlayerPrefs.GetInt ("Score").ToString ();
			levelFailedTrig=false;
			Time.timeScale=0;
			Players [inappurchase.count].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			fail.SetActive (true);		
		}
		// Worked example, starting full: 1 → 0.75 → 0.5 (yellow) → 0.25 (red) → 0 (failure), so
		// four hits end the level.
		if (damage) {
			damage=false;
			progressBar.fillAmount-=0.25f;
			if (progressBar.fillAmount<=0.5)
				progressBar.color=Color.yellow;
			if (progressBar.fillAmount<=0.25)
				progressBar.color=Color.red;
			if(progressBar.fillAmount<=0){
				levelFailedTrig=true;	
			}
		}
	}
	/// <summary>
	/// Time.timeScale is global and stays 0 after the result screen, so it must be set back to 1
	/// before the next scene loads.
	/// </summary>
	public void Next(){
		Time.timeScale = 1;
		success.SetActive(false);
		Application.LoadLevel ("MadLevel");
	}
	/// <summary>
	/// timeScale is not changed here; MainMenu's Start sets it back to 1.
	/// </summary>
	public void Home(){
		MadLevel.LoadLevelByName ("MainMenu");
	}
	/// <summary>
	/// Reloads the current scene, and Start resets the panels and static state.
	/// </summary>
	public void Retry(){
		Time.timeScale=1;
					fail.SetActive(false);
		Application.LoadLevel (Application.loadedLevel);
	}
	/// <summary>
	/// Pause and Resume work only through timeScale; Update keeps running, but physics and
	/// deltaTime-based timing stop.
	/// </summary>
	public void Pause(){
		Time.timeScale = 0;
				pause.SetActive(true);
	}
	public void Resume(){
		pause.SetActive(false);
		Time.timeScale = 1;
	}
	/// <summary>
	/// Opens the game's store page.
	/// </summary>
	public void Rate(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.lorletor.hill.car.transport");
	}
	public void Restart(){
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
	/// <summary>
	/// Sets the local completed flag, which WaitForAnimation reads to pick where to go next.
	/// </summary>
	private void MarkLevelCompleted()
	{
		// Mark the level as completed so in the future
		// it would have a marker that it's completed.
		MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
		
		// Set local flag if player has completed the level to
		// change the result screen.
		completed = true;
	}
	
	
	/// <summary>
	/// Waits two seconds of scaled time. After a completion it uses the MadLevel extension's
	/// Continue when allowed, then the next level in the group, and otherwise the level select
	/// screen.
	/// </summary>
	IEnumerator WaitForAnimation ()
	
	{
		yield return new WaitForSeconds(2f);
		if (completed) {
			completed = false;
			if (MadLevel.hasExtension && MadLevel.CanContinue ()) {
				MadLevel.Continue ();
			} else if (MadLevel.HasNextInGroup (MadLevel.Type.Level)) {
					MadLevel.LoadNextInGroup (MadLevel.Type.Level);
				} else {
						LoadLevelSelectScreen ();
				}
		} else {
			LoadLevelSelectScreen ();		
		}
	}
	/// <summary>
	/// Loads the level named "MadLevel" if the active configuration has it. If not, it loads the
	/// first level of type Other in the current group, in configured order, and logs an error when
	/// there is none.
	/// </summary>
	public void LoadLevelSelectScreen()
	{
		if (MadLevel.activeConfiguration.FindLevelByName("MadLevel") != null)
		{
			MadLevel.LoadLevelByName("MadLevel");
		} else {
			// Fallback when there is no menu item, get back to first level.
			string groupName = MadLevel.currentGroupName;
			MadLevelConfiguration.Group group = MadLevel.activeConfiguration.FindGroupByName(groupName);
			var levels = from level in MadLevel.activeConfiguration.levels
				where level.groupId == @group.id && level.type == MadLevel.Type.Other
					orderby level.order
				select level;
			MadLevelConfiguration.Level menuLevel = levels.FirstOrDefault();
			
			if (menuLevel != null) {
				MadLevel.LoadLevelByName(menuLevel.name);
			} else {
				Debug.LogError("Cannot found level to get back to :-(");
			}
		}
	}

}
