/*
 * A popup that only hides itself when it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PopupTermsOfUse : Popup {

	void Start () 
	{
		Hide ();
	}
}
