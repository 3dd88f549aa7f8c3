/*
 * Plays the new-record sound effect when NewRecordAppear is called.
 */
using UnityEngine;

public class NewRecord : MonoBehaviour {

	public void NewRecordAppear(){
		SoundManager.Instance.PlaySE_NewRecord ();
	}
}
