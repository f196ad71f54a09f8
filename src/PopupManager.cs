/*
 * Shows registered popups one at a time in registration order. Update activates the next queued
 * popup when none is visible, announces it through OnPopup and the popup's OnShow, and treats it
 * as closed once its GameObject is inactive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RenteNor;

public class PopupManager : MonoBehaviour {
    public static PopupManager instance = null;
	public Action<bool> OnPopup;
	Popup visiblePopup;
	/// <summary>
	/// The popup queue.
	/// </summary>
	readonly Queue<Popup> popupQueue = new Queue<Popup> ();

	void Awake () 
	{
        instance = this;	
	}

	// Update is called once per frame
	void Update () 
	{
		if(popupQueue.Count == 0) {
			return;
		}

		if (visiblePopup == null) {
			visiblePopup = popupQueue.Dequeue ();
			visiblePopup.gameObject.SetActive (true);
			if(visiblePopup.showElf){
				Singleton<PopupElf>.Instance.Show();
			}
			Debug.Log("Showing popup: " + visiblePopup);
			if (OnPopup != null) {
				OnPopup (true);
			}
			if (visiblePopup.OnShow != null) {
				visiblePopup.OnShow(string.Empty);
			
			}
		} 

		// Checked only while other popups are queued. The next one appears on the following
		// Update.
		if(!visiblePopup.gameObject.activeSelf) {
			visiblePopup = null;
		}
	}

	/// <summary>
	/// Registers a Popup with the manager
	/// </summary>
	/// <param name="popup">Popup.</param>
	public void RegisterPopup(Popup popup) {
		Debug.Log("Registering popup: " + popup);
		popupQueue.Enqueue (popup);
	}

}
