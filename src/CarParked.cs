using UnityEngine;

public class CarParked : MonoBehaviour {
	/// <summary>
	/// The stage: 0 while the car is to be loaded on the truck, 1 once TruckScript has met p1.
	/// GamePlay.Start sets it back to 0.
	/// </summary>
	public static int parked;

	/// <summary>
	/// Only the driven car counts. At stage 0 it is loaded on the truck, and GamePlay's handover
	/// at p1 undoes each step; at stage 1 it completes the level.
	/// </summary>
	void OnTriggerEnter (Collider col) {
		GamePlay play = FindObjectOfType (typeof(GamePlay)) as GamePlay;
		RCCCarControllerV2 car = col.GetComponent<RCCCarControllerV2> ();
		if (System.Array.IndexOf (play.vehicles, col.gameObject) < 0 || !car.enabled)
			return;
		if (parked == 1) {
			GamePlay.levelCompleteTrig = true;
			return;
		}
		GameObject truck = play.Players [inappurchase.count];
		car.enabled = false;
		col.GetComponent<Rigidbody> ().isKinematic = true;
		col.transform.parent = truck.transform;
		truck.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		truck.GetComponent<RCCCarControllerV2> ().enabled = true;
	}
}
