using UnityEngine;

public class Spin : MonoBehaviour {

	/// <summary>
	/// Degrees per second, so one full turn takes 30 s.
	/// </summary>
	float speed = 12;


	// Use this for initialization
	void Start () {
		// Resets timeScale so the spin runs even if the previous scene left it at 0.
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
				transform.Rotate(Vector3.up,speed*Time.deltaTime);
	}
}
