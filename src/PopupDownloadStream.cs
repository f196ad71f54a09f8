/*
 * Hides at start and, if no download mode has been chosen yet, shows itself after popupDelay
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PopupDownloadStream : Popup {

	[SerializeField]
	float popupDelay = 2.0f;

	void Start () 
	{
		Hide (false);
		if(GameController.DownloadMode == DownloadMode.Undefined){
			Invoke ("Display", popupDelay);
		}
	}

	void Display()
	{
		Show (string.Empty);
	}
}
