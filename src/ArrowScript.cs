using UnityEngine;

public class ArrowScript : MonoBehaviour {
	/// <summary>
	/// GamePlay copies its parkIndex here every frame.
	/// </summary>
	public static int parkIndex;
	GamePlay play;

	// Use this for initialization
	void Start () {
		play = FindObjectOfType (typeof(GamePlay)) as GamePlay;
	}

	// Update is called once per frame
	void Update () {
		transform.LookAt (play.parking [parkIndex].transform);
	}
}
