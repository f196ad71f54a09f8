/*
 * Each frame, writes the compass true heading and the camera's Euler rotation into two text
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reset gyro.
/// </summary>
public class ResetGyro : MonoBehaviour 
{

	[SerializeField]
	Transform _camTransform;
	[SerializeField]
	Text _compassGeo;
	[SerializeField]
	Text _gyro;
		
	void Update()
	{
		_compassGeo.text = string.Format("Heading: {0}", Input.compass.trueHeading); 
		_gyro.text = string.Format("Gyro: {0}", _camTransform.rotation.eulerAngles);

	}
}
