/*
 * Entry menu for balloon making: one button opens the selfie panel, the other opens the balloon
 * browser, and either way this menu hides.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BalloonModeSelectPanel : Popup
{

    public static BalloonModeSelectPanel instance;
    
    void Awake()
    {
        instance = this;
    }

	public void CreateNewBalloon()
	{
        SelfieInterfacePanel.instance.Show();
		Hide();
    }

	public void ManageBalloons()
	{
		BalloonBrowserPanel.instance.Show();
		Hide();
	}
}
