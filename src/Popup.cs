using UnityEngine;
using System;

/// <summary>
/// A panel that is shown and hidden. With a PopupManager in the scene, Show queues it there; otherwise it
/// shows at once.
/// </summary>
public class Popup : MonoBehaviour
{
    public Action<string> OnShow;
    public Action OnHide;
    public bool showElf;

    public void Show()
    {
        Show(null);
    }

    public void Show(string detail)
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        if (PopupManager.instance != null)
        {
            PopupManager.instance.RegisterPopup(this);
            return;
        }
        // Activating first lets the panel subscribe in OnEnable before OnShow is raised.
        gameObject.SetActive(true);
        if (OnShow != null)
        {
            OnShow(detail);
        }
    }

    public void Hide()
    {
        Hide(true);
    }

    public void Hide(bool notify)
    {
        // OnHide is raised before deactivating, since the panels unsubscribe in OnDisable.
        if (notify && OnHide != null)
        {
            OnHide();
        }
        gameObject.SetActive(false);
    }
}
