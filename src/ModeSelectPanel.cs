/*
 * Lets the player choose how to view live history: each select button raises
 * OnLiveHistoryModeSelect with a view mode and then hides the panel. The Herald Square choice is
 * offered only while DataStorage reports presence there, toggled through its presence event. While
 * shown, the panel hides itself on a mode-change request or the back button, and drops both
 * handlers again when hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModeSelectPanel : Popup
{
	[SerializeField]
	private GameObject btnHeraldSquare;
	public static ModeSelectPanel instance;

	public event System.Action<LiveHistoryViewMode> OnLiveHistoryModeSelect;

	private void LiveHistoryModeSelect(LiveHistoryViewMode mode)
	{
		if (OnLiveHistoryModeSelect != null)
			OnLiveHistoryModeSelect(mode);
	}

	void Awake()
	{
		instance = this;
		// The Herald Square button stays hidden until DataStorage reports presence there.
		btnHeraldSquare.SetActive(false);
		Hide(false);
	}

	void OnEnable()
	{
		OnShow += _OnShow;
		OnHide += _OnHide;
		DataStorage.OnHeraldSquarePresenceChange += _OnHeraldSquareBeacon;
	}

	void OnDisable()
	{
		OnShow -= _OnShow;
		OnHide -= _OnHide;
		DataStorage.OnHeraldSquarePresenceChange -= _OnHeraldSquareBeacon;
	}

	private void _OnHeraldSquareBeacon(bool active)
	{
		btnHeraldSquare.SetActive(active);
	}

	private void _OnHide()
	{
		GameController.instance.OnModeChangeRequest -= Hide;
		GameController.instance.OnBackButtonPressed -= _OnBackButtonPressed;
	}

	private void _OnShow(string obj)
	{
		GameController.instance.OnModeChangeRequest += Hide;
		GameController.instance.OnBackButtonPressed += _OnBackButtonPressed;
	}

	private void _OnBackButtonPressed()
	{
		Hide();
	}

	public void SelectVRViewMode()
	{
		SetViewingMode(LiveHistoryViewMode.GVR_HEADSET);
		Hide();
	}

	public void SelectMobileViewMode()
	{
		SetViewingMode(LiveHistoryViewMode.HOME_MOBILE);
		Hide();
	}

	public void SelectHeraldSquareViewMode()
	{
		SetViewingMode(LiveHistoryViewMode.HERALD_SQUARE);
		Hide();
	}

	public void SetViewingMode(LiveHistoryViewMode mode)
	{
		LiveHistoryModeSelect(mode);
	}
}
