/*
 * Opens the balloon mode menu as soon as the scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MakeHistory_UIManager : MonoBehaviour
{
    void Start()
    {
        BalloonModeSelectPanel.instance.Show();
    }
}
