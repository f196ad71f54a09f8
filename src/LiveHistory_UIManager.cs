/*
 * Steps through the live-history flow: a mode choice opens the era panel, and an era choice
 * records it and loads a video into the movie sphere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LiveHistory_UIManager : MonoBehaviour
{

	[SerializeField]
	private MediaPlayerCtrl m_MovieSphere;

	[SerializeField]
	private EraSelectPanel m_EraSelectPanel;

	[SerializeField]
	private ModeSelectPanel m_ModeSelectPanel;

	private int m_Era;
	private int m_Mode;

	// Use this for initialization
	void Start ()
	{
		// Play is wired to the ready event, so it follows each Load once the file is prepared.
		m_MovieSphere.OnReady += PlayVideo;
	}

	public void GoHome()
	{
		SceneManager.LoadScene("Title");
	}

	public void SetMode(int mode)
	{
		m_Mode = mode;
		m_EraSelectPanel.Show();
	}

	public void SetEra(int era)
	{
		m_Era = era;
		Load();
	}

	private void Load()
	{
		Debug.Log("LOAD ERA : " + m_Era + " MODE: " + m_Mode);
		m_MovieSphere.Load("testvideo2.mp4");
	}

	public void PlayVideo()
	{

		m_MovieSphere.Play();
	}
}
