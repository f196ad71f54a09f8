/*
 * Shows a scrollable list of balloons: the player's owned balloons first, in their saved order,
 * then the rest of the catalogue. It lets the player preview one, page through the list and store
 * a new order. Showing the panel builds rows from locally held data at once, then asks the server
 * for balloon data and appends only rows not already listed. m_balloons mirrors the rows in
 * creation order and is what the duplicate checks use. Hiding destroys every row, clears both
 * lists and unloads bundles and unused assets, so each showing starts empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class BalloonBrowserPanel : Popup
{

	[SerializeField]
	private GameObject m_ContentParent;

	[SerializeField]
	private Image m_PreviewSprite;

	[SerializeField]
	private GameObject m_ListObject;

	[SerializeField]
	private Text m_AmountLabel;

	[SerializeField]
	private GameObject balloonWarning;
	/// <summary>
	/// PlayerPrefs flag: 0 or missing means the one-time balloon warning has not yet been shown on
	/// this device.
	/// </summary>
	private const string BALLOON_WARNING_KEY = "SHOWN_BALLOON_WARNING";

	public static BalloonBrowserPanel instance;

	private int m_currentInd;
	private BalloonData m_currentBalloon;
	/// <summary>
	/// Number of ten-row pages, used by the scroll coroutines as the pivot step 1/m_pageCount; it
	/// is set by truncation, so 25 balloons give 2.
	/// </summary>
	private int m_pageCount;
	/// <summary>
	/// Ids marked as new; each row is told whether its id is in here when it is built. Cleared on
	/// hide.
	/// </summary>
	public List<string> m_newBalloonIDs = new List<string>();

	//things that should be deleted on hide
	private List<BalloonData> m_balloons = new List<BalloonData>();

	// Use this for initialization
	void Awake()
	{
		// Set in Awake so other panels can call instance.Show() before this panel has ever been
		// shown.
		instance = this;
		Hide(false);
	}

	void OnEnable()
	{
		// Subscribed only while enabled and removed in OnDisable, so a disabled panel does not
		// react to show or hide.
		OnShow += _OnShow;
		OnHide += _OnHide;
	}

	void OnDisable()
	{
		OnShow -= _OnShow;
		OnHide -= _OnHide;
	}

	private void _OnHide()
	{
		// Undoes the subscription made in _OnShow, so a later mode change no longer reaches this
		// hidden panel.
		GameController.instance.OnModeChangeRequest -= Hide;
		GameController.instance.m_BottomBarInterface.SetActive(true);

		m_balloons.Clear();
		m_newBalloonIDs.Clear();
		//delete em
		for (int i = 0; i < m_ContentParent.transform.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount stays fixed and every
			// index stays valid during this loop.
			Destroy(m_ContentParent.transform.GetChild(i).gameObject);
		}

		// Releases bundles loaded for previews in SelectBalloon; UnloadUnusedAssets then frees
		// assets no longer referenced by the destroyed rows.
		BundleManager.instance.UnloadBundles();
		Resources.UnloadUnusedAssets ();
	}

	private void _OnShow(string obj)
	{
		Debug.Log("Loading balloon list...");
		GameController.instance.OnModeChangeRequest += Hide;
		GameController.instance.m_BottomBarInterface.SetActive(false);
		// Local rows go in first, so they exist before the server callback, and RefreshBalloonList
		// skips anything already in m_balloons.
		LoadBalloonList();
		Debug.Log("Refreshing balloon list from server...");
		DataStorage.instance.GetAppBalloonData((response) =>
		{
			RefreshBalloonList(response);
		});
		
		// The flag is written before the warning is shown, so the warning appears once per device
		// even if the panel is closed straight away.
		if(PlayerPrefs.GetInt(BALLOON_WARNING_KEY, 0) == 0)
        {
			PlayerPrefs.SetInt(BALLOON_WARNING_KEY, 1);
            balloonWarning.SetActive(true);
		}
	}

	private void RefreshBalloonList(List<BalloonData> balloons)
	{
        //if our data storage sends us back balloons that we're already displaying
        foreach (BalloonData balloon in balloons)
        {
            Debug.Log(string.Format("Server sent balloonn id {0}.",balloon.balloonId));
            // Contains compares using BalloonData's equality, not by balloonId.
            if (!m_balloons.Contains(balloon))
            {
                Debug.Log(string.Format("Adding balloonn id {0} to collection.", balloon.balloonId));
                //instantiate
                GameObject contentData = Instantiate(m_ListObject);
                contentData.transform.parent = m_ContentParent.transform;
                contentData.transform.localScale = Vector3.one;
                // The position passed is one-based: the row count before this row is added, plus
                // one, so the third row added gets 3.
                contentData.GetComponent<DraggableBalloonListObject>().Set(m_balloons.Count + 1, balloon, false, m_newBalloonIDs.Contains(balloon.balloonId));
                m_balloons.Add(balloon);
            }
        }

		//set the amount of pages
		m_pageCount = (int)(m_balloons.Count / 10f);
	}

	private void LoadBalloonList()
	{
		//set up our own balloons first if we have any

		if(DataStorage.MyBalloonData.Count>0){
			// For each index, picks the owned balloon whose id is the i-th saved id; if i is past
			// the saved order or no id matches, the i-th entry of MyBalloonData is kept. With
			// saved order [b, a] and data [a, b, c], rows come out b, a, c.
			for(int i = 0;i<DataStorage.MyBalloonData.Count;i++){
		
			//instantiate
			GameObject contentData = Instantiate(m_ListObject);
			contentData.transform.parent = m_ContentParent.transform;
			contentData.transform.localScale = Vector3.one;
			BalloonData dat = DataStorage.MyBalloonData[i];
			
			foreach(BalloonData myData in DataStorage.MyBalloonData){
				if(i< DataStorage.MySortedBalloons.Count){
					if(myData.balloonId ==DataStorage.MySortedBalloons[i]){
						dat = myData;
					}
				}
			}
			
			// Owned rows are built with true as the third argument, where catalogue rows pass
			// false.
			contentData.GetComponent<DraggableBalloonListObject>().Set(m_balloons.Count + 1, dat, true, m_newBalloonIDs.Contains(dat.balloonId));
			m_balloons.Add(dat);
			}
		}


        // Catalogue rows follow the owned ones; a balloon already listed as owned is not added
        // again when it compares equal.
        foreach (BalloonData balloon in DataStorage.BalloonList)
        {
            if(!m_balloons.Contains(balloon)){
            //instantiate
   			GameObject contentData = Instantiate(m_ListObject);
   			contentData.transform.parent = m_ContentParent.transform;
    		contentData.transform.localScale = Vector3.one;
   			contentData.GetComponent<DraggableBalloonListObject>().Set(m_balloons.Count + 1, balloon, false, m_newBalloonIDs.Contains(balloon.balloonId));

   			m_balloons.Add(balloon);
	  		}
        }
        
		//set the amount of pages
		m_pageCount = (int)(m_balloons.Count / 10f);
	}

	public void SelectBalloon(BalloonData data)
	{
		// The bundle is named by balloonId and must hold a sprite called Preview_ plus that id; if
		// the callback gets null, the current preview stays.
		BundleManager.instance.LoadBundle(data.balloonId, (response) =>
		{
			if (response != null)
			{
				var sprite = Instantiate(response.LoadAsset<Sprite>("Preview_" + data.balloonId));
				m_PreviewSprite.sprite = sprite;
				// A white tint draws the sprite in its own colours.
				m_PreviewSprite.color = Color.white;
			}
		});
	}

	public void ScrollLeft()
	{
		Debug.Log("SCROLL LEFT");
		// Stopping by name first ends a scroll in the same direction that is still running, so
		// repeated taps restart from the current pivot.
		StopCoroutine("_SmoothScrollLeft");
		StartCoroutine("_SmoothScrollLeft");
	}

	public void ScrollRight()
	{
		Debug.Log("SCROLL RIGHT");
		StopCoroutine("_SmoothScrollRight");
		StartCoroutine("_SmoothScrollRight");
	}

	IEnumerator _SmoothScrollRight()
	{
		float timer = 0;
		// Moves the content pivot one page right in normalized units, clamped to 1; with 4 pages
		// and pivot 0.9, the target 1.15 becomes 1.
		float to = m_ContentParent.GetComponent<RectTransform>().pivot.x + (1f / m_pageCount);
		float current = m_ContentParent.GetComponent<RectTransform>().pivot.x;
		float MoveX = 0;

		if (to > 1)
		{
			to = 1;
		}

		while (m_ContentParent.GetComponent<RectTransform>().pivot.x != to)
		{
			// Once timer reaches 0.3 s, SmoothStep returns exactly `to` and the loop ends.
			MoveX = Mathf.SmoothStep(current, to, timer / 0.3f);
			m_ContentParent.GetComponent<RectTransform>().pivot = new Vector2(MoveX, 0.5f);
			timer += Time.deltaTime;
			yield return 0;
		}

		m_ContentParent.GetComponent<RectTransform>().pivot = new Vector2(to, 0.5f);
	}

	IEnumerator _SmoothScrollLeft()
	{
		float timer = 0;
		// Mirror of the right scroll: one page left, clamped to 0; with 4 pages and pivot 0.1, the
		// target -0.15 becomes 0.
		float to = m_ContentParent.GetComponent<RectTransform>().pivot.x - (1f / m_pageCount);
		float current = m_ContentParent.GetComponent<RectTransform>().pivot.x;
		float MoveX = 0;

		if (to < 0)
		{
			to = 0;
		}

		while (m_ContentParent.GetComponent<RectTransform>().pivot.x != to)
		{
			MoveX = Mathf.SmoothStep(current, to, timer / 0.3f);
			m_ContentParent.GetComponent<RectTransform>().pivot = new Vector2(MoveX, 0.5f);
			timer += Time.deltaTime;
			yield return 0;
		}

		m_ContentParent.GetComponent<RectTransform>().pivot = new Vector2(to, 0.5f);
	}

	//write the order of the player's own balloons to the DataStorage
	public void SaveBalloonOrder()
	{
		List<string> newSortedBalloons = new List<string>();
		// Walks rows in sibling order, so the saved order is the order in which rows now sit under
		// m_ContentParent; catalogue rows are skipped.
		for (int i = 0; i < m_ContentParent.transform.childCount; i++)
		{
			BalloonListContent content = m_ContentParent.transform.GetChild(i).GetComponent<DraggableBalloonListObject>().m_content;
			if (content.isOwned) // if it's one that the player owns
			{                           //add the balloon id to our sorted list now
                newSortedBalloons.Add(content.m_data.balloonId);
			}
		}

		// LoadBalloonList reads this list on the next showing to order the owned rows.
		DataStorage.MySortedBalloons = newSortedBalloons;
	}

	public void GoToParade()
	{
		// Hiding triggers the _OnHide cleanup registered above, which also turns the bottom bar
		// back on.
		Hide();
		GameController.instance.m_TopBarInterface.SetActive(true);
	}
}
