using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain class driven by City. Awake must run before Update, because wavesInProgress is null until
/// then.
/// </summary>
[System.Serializable]
public class Level {
	public string        levelName = "New Level";	// name of this level
	public List<Wave>    waves;						// Waves to be spawned over course of LevelScript
	public Goal          goal;						// Player's goal

	public bool	         expanded;                  // is expanded in the Inspector

	bool               _isComplete;					// level end condition
	List<Wave>         wavesInProgress;				// current Waves	
	Wave               prevWave;					// Cache of previous wave spawned
	float              timeLastWaveBegan;			// Cache of the time of last Wave spawn  
	float              timeLastWaveDefeated;		// Cache of the time of the last Wave cleanup 

	public Level (string name) {
		levelName = name;
	}

	public bool isComplete { get { return _isComplete; } }

	/// <summary>
	/// Initialize internal state
	/// </summary>
	public void Awake() {
		// Reference time for the first wave's trigger offset.
		timeLastWaveBegan = Time.time;
		wavesInProgress = new List<Wave>();
	}

	/// <summary>
	/// Update this level and any active waves
	/// </summary>
	public void Update() {
		if (!isComplete) {
			UpdateWavesInProgress();
			CheckOnNextWave();
			
			// The level completes only when every wave has started and finished. After that,
			// Update does nothing.
			if (wavesInProgress.Count == 0 && waves.Count == 0) {
				_isComplete = true;
				Debug.Log("Level " + levelName + " complete");
			}
		}
	}
	
	/// <summary>
	/// Update the waves that are currently spawning
	/// </summary>
	void UpdateWavesInProgress() {
		for (int i = 0; i < wavesInProgress.Count; i++) {
			Wave wave = wavesInProgress[i];
			wave.Update();
			if (wave.isComplete) {
				EndWave(wave);
				// EndWave removed the current element, so step back to avoid skipping the next
				// one.
				i--; // adjust index accordingly since we're removing element
			}
		}
	}
	
	/// <summary>
	/// See if we are able to spawn the next wave
	/// </summary>
	void CheckOnNextWave() {
		// Only waves[0] is checked, so waves start in list order and at most one starts per frame.
		if (waves.Count > 0) {
			// get next wave to start
			Wave nextWave = waves[0];
			switch (nextWave.trigger) {
			// The offset is counted from when the previous wave began spawning, or from level
			// start if there is none.
			case Wave.Trigger.WithPrevious:
				float prevWaveBeganTime = timeLastWaveBegan;
				if (prevWave != null) { prevWaveBeganTime = prevWave.timeBeganSpawning; }
				// check for trigger delay
				if (nextWave.tiggerTimeOffset < Time.time - prevWaveBeganTime) {
					StartWave(nextWave);
				}
				break;
			case Wave.Trigger.AfterPrevious:
				float prevWaveFinishedTime = timeLastWaveBegan;
				bool finishedSpawning = true;
				if (prevWave != null) { 
					prevWaveFinishedTime = prevWave.timeFinishedSpawning;
					finishedSpawning = prevWave.isFinishedSpawning;
				}
				// scheduled spawn times can empty eventually, in this case prev wave should override
				if (finishedSpawning && nextWave.tiggerTimeOffset < Time.time - prevWaveFinishedTime) {
					StartWave(nextWave);
				}
				break;
			case Wave.Trigger.AfterPreviousDefeated:
				// Waits until no wave is in progress and counts the offset from the last wave's
				// end. Before any wave has ended, that time is 0.
				if (wavesInProgress.Count == 0 && nextWave.tiggerTimeOffset < Time.time - timeLastWaveDefeated) {
					StartWave(nextWave);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Start a wave and move it to wavesInProgress
	/// </summary>
	/// <param name="wave">Wave.</param>
	void StartWave(Wave wave) {
		wave.goal = this.goal;
		// The goal is assigned before Awake, and each wave is initialised only when it starts.
		wave.Awake(); // have to initialize waves just before they are used
		// Removing the wave is what moves the next one into waves[0].
		waves.Remove(wave);
		wavesInProgress.Add(wave);
		prevWave = wave;
	}
	
	/// <summary>
	/// End a wave by removing the wave from wavesInProgress
	/// </summary>
	/// <param name="wave">Wave.</param>
	void EndWave(Wave wave) {
		wavesInProgress.Remove(wave);
		timeLastWaveDefeated = Time.time;
	}
}
