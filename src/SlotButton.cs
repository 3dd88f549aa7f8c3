using UnityEngine;

public class SlotButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Only logs the press.
	/// </summary>
	public void OnSlotBtn () {
		Debug.Log("Slot Button");
	}
}
