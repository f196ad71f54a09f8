/*
 * Builds an ID lookup when the asset is enabled by pairing the two serialized lists by index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Beacon remapping.
/// </summary>
[CreateAssetMenu]
public class BeaconRemapping : ScriptableObject 
{

	Dictionary<string, string> _idMap;
	[SerializeField]
	List<string> _inputIds = new List<string>();
	[SerializeField]
	List<string> _remappedIds = new List<string>();

	void OnEnable()
	{
		_idMap = new Dictionary<string, string>();
        for (int i = 0; i < _inputIds.Count; i++) 
		{
			// If an input ID repeats, the last pair wins. _remappedIds must have at least as many
			// entries as _inputIds.
			_idMap[_inputIds[i]] = _remappedIds[i];
		}
	}

	public string GetMappedId(string id)
	{
		// An ID that is not in _inputIds throws KeyNotFoundException.
		return _idMap[id];
	}
}
