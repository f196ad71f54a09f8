/*
 * Shows the legal popup two seconds after Start, and only while the ShowedLegal PlayerPrefs flag
 * is unset. The flag is written as soon as the display is scheduled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PopupLegal : Popup {

	[SerializeField]
	GameObject privacyDlg;
	[SerializeField]
	string termsUrl;

	void Start () 
	{
		if(PlayerPrefs.GetInt("ShowedLegal", 0)==0)
		{
			Invoke ("Display",2.0f);
			PlayerPrefs.SetInt("ShowedLegal", 1);
		}

		Hide ();
	}

	void Display()
	{
		Show (null);
	}

	public void ShowTermsOfUse()
	{
		privacyDlg.SetActive (true);
	}

	public void ShowPrivacyPractices()
	{
		Application.OpenURL(termsUrl);
	}
}
