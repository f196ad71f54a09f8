/*
 * Keeps the live-history era picked through the slider, casting the slider index to
 * LiveHistoryMode and logging it, and stores the view mode passed to SetViewingMode.
 */
using UnityEngine;

public class SliderInterface_LiveHistory : SliderInterface
{
	private LiveHistoryMode m_CurrentEra;
	private LiveHistoryViewMode m_CurrentViewMode;

	public static SliderInterface_LiveHistory instance;

	void Awake()
	{
		instance = this;
	}

	protected override void ChangeGameMode(int mode)
	{
		m_CurrentEra = (LiveHistoryMode)mode;
		Debug.Log("CHANGE MODE TO:" + m_CurrentEra);
	}

	public void SetViewingMode(LiveHistoryViewMode mode)
	{
		m_CurrentViewMode = mode;

		if (mode == LiveHistoryViewMode.GVR_HEADSET)
		{

		}
	}
}
