/*
 * Passes the truck's contacts to GamePlay. Entering a "p1" trigger disables and freezes the
 * selected truck and sets GamePlay.parked and CarParked.parked. An "Enemy" trigger raises damage
 * and failure at once. Road collisions are counted so that onTrack reflects contact.
 */
using UnityEngine;

public class TruckScript : MonoBehaviour {
	GamePlay play;
	GamePlay car;
	CarParked obj;
	int roads;
	// Use this for initialization
	void Start () {
		play = FindObjectOfType (typeof(GamePlay))as GamePlay;
		car = FindObjectOfType (typeof(GamePlay))as GamePlay;
		obj = FindObjectOfType (typeof(CarParked))as CarParked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
   public void OnTriggerEnter(Collider col){
				if (col.gameObject.tag == "p1") {
			play.Players [inappurchase.count].GetComponent<RCCCarControllerV2> ().enabled = false;
			CarParked.parked=1;
						print ("p1");
						GamePlay.parked = true;
						GamePlay.positionChanged = true;
			play.Players[inappurchase.count].GetComponent<RCCCarControllerV2>().enabled=false;
			play.Players [inappurchase.count].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
				}
	// levelFailedTrig is set directly, so the level fails on the first enemy hit whatever the
	// progress bar shows.
	if (col.gameObject.tag == "Enemy") {
			print ("enemy");
			GamePlay.damage=true;
			GamePlay.levelFailedTrig=true;
				}
	}
	/// <summary>
	/// onTrack stays true while the truck touches any object tagged "road".
	/// </summary>
	public void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "road") {
			
						// The count keeps overlapping pieces correct. While touching two road
						// pieces, leaving one gives 1, so onTrack stays true.
						play.onTrack = ++roads > 0;

				}
	}
	public void OnCollisionExit(Collision col){
		if (col.gameObject.tag == "road") {
			play.onTrack = --roads > 0;		
		}
	}
}
