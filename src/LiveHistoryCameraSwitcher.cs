/*
 * Turns the gyro camera object off while the live-history view mode is the headset mode, and on
 * for any other mode.
 */
using UnityEngine;

public class LiveHistoryCameraSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject _gyroCamera;

	// Use this for initialization
	void Start ()
    {
        // Start applies the mode current at load, since the event only reports later switches.
        HandleModeChange(GameController.instance.CurrentHistoryViewMode);
	}

    void OnEnable()
    {
        GameController.instance.OnLiveHistoryViewModeSwitch += HandleModeChange;
    }

    void OnDisable()
    {
        GameController.instance.OnLiveHistoryViewModeSwitch -= HandleModeChange;
    }

    private void HandleModeChange(LiveHistoryViewMode mode)
    {
        if (mode == LiveHistoryViewMode.GVR_HEADSET)
        {
            _gyroCamera.SetActive(false);
        }
        else
        {
            _gyroCamera.SetActive(true);
        }
    }
}
