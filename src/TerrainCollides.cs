using UnityEngine;

public class TerrainCollides : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Any Player-tagged contact, by trigger or by collision, fails the level.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {
						print ("Terrain Trigger");
						     GamePlay.levelFailedTrig=true;	
			}
	}
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Player") {
			print ("Terrain Collision");
			GamePlay.levelFailedTrig=true;	
		}
	}
}
