using UnityEngine;

/// <summary>
/// The truck chosen on the InAppPurchase screen; GamePlay shows Players[count].
/// </summary>
public class inappurchase : MonoBehaviour {
	public static int count;
}
