/*
 * Location readout that starts the service with 2 m accuracy and a 2 m update distance, and writes
 * status, latitude and longitude to three labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationHelpPanel : MonoBehaviour
{

	[SerializeField]
	private Text m_isEnabled;

	[SerializeField]
	private Text m_latitude;

	[SerializeField]
	private Text m_longitude;

	void Start ()
	{
		Input.location.Start(2f, 2f);
	}

	// Update is called once per frame
	void Update ()
	{
		m_isEnabled.text = "STATUS: " + Input.location.status;
		m_latitude.text = "LATITUDE: " + Input.location.lastData.latitude;
		m_longitude.text = "LONGITUDE: " + Input.location.lastData.longitude;
	}
}
