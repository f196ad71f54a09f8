using UnityEngine;
using System;

/// <summary>
/// Holds the app's current modes and raises their change events; the bottom bar, the my-parade button, the
/// view mode panel and the back button go through it.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public static DownloadMode DownloadMode;

    public GameObject m_TopBarInterface;
    public GameObject m_BottomBarInterface;

    public SceneViewMode CurrentMode;
    public LiveHistoryViewMode CurrentHistoryViewMode;
    public MyParadeMode CurrentMyParadeMode;

    public event Action OnModeChangeRequest;
    public event Action OnBackButtonPressed;
    public event Action OnMyParadeModeChange;
    public event Action<LiveHistoryViewMode> OnLiveHistoryViewModeSwitch;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The panels set their instance in Awake, which has run by now.
        ModeSelectPanel.instance.OnLiveHistoryModeSelect += _OnLiveHistoryModeSelect;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonPressed != null)
        {
            OnBackButtonPressed();
        }
    }

    /// <summary>
    /// The bottom bar's buttons pass a SceneViewMode value. A new mode starts in balloon capture.
    /// </summary>
    public void ChangeMode(int mode)
    {
        CurrentMode = (SceneViewMode)mode;
        CurrentMyParadeMode = MyParadeMode.BalloonCapture;
        if (OnModeChangeRequest != null)
        {
            OnModeChangeRequest();
        }
    }

    public void ShowMyParadeMode()
    {
        CurrentMyParadeMode = CurrentMyParadeMode == MyParadeMode.BalloonCapture ? MyParadeMode.Parade : MyParadeMode.BalloonCapture;
        if (OnMyParadeModeChange != null)
        {
            OnMyParadeModeChange();
        }
    }

    private void _OnLiveHistoryModeSelect(LiveHistoryViewMode mode)
    {
        CurrentHistoryViewMode = mode;
        if (OnLiveHistoryViewModeSwitch != null)
        {
            OnLiveHistoryViewModeSwitch(mode);
        }
    }
}
