using UnityEngine;

public class MadLevelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

				// Escape on this scene returns to the InAppPurchase scene.
				if (Input.GetKey (KeyCode.Escape)) {
						Application.LoadLevel ("InAppPurchase");
				}
	}
}
