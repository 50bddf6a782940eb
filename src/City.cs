using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class City : MonoBehaviour {
	public string            cityName = "City 1";		// city name
	public List<Level>       levels;					// level list
	public uint              currentLevelIndex;		// current level index

	Level _currentLevel;
	
	// Use this for initialization
	public void Start () {
		// An empty list makes Count - 1 equal -1, so every index is rejected and the component
		// disables itself instead of throwing.
		if (currentLevelIndex > levels.Count - 1) {
			Debug.LogError("Invalid level index: " + currentLevelIndex);
			this.enabled = false;
			return;
		}
		_currentLevel = levels[(int)currentLevelIndex];
		// Level is a plain class, so City must call its Awake and Update by hand.
		_currentLevel.Awake();
	}
	
	// Update is called once per frame
	public void Update () {
		if (_currentLevel != null) {
			_currentLevel.Update();
		}
	}
}
