using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wave is not a MonoBehaviour, so Unity never calls its Awake or Update. The owner must call Awake
/// before the first Update.
/// </summary>
[System.Serializable()]
public class Wave {
    public enum Pattern {
        Line,
        Cluster,
        Single,
    };
    // when etc
    public enum Trigger {
        WithPrevious,
        AfterPrevious,
        AfterPreviousDefeated
    };

    public Wave.Trigger trigger;
    public Wave.Pattern pattern;
    public		int		numCreeps = 10;
	public		CreepBehavior creepType = null;
    public		float	lineTimeOffset = 1.0f;
    public		float	lineRandomOffset = 0.25f;
    public		float	clusterRadius = 10;
    public		Transform spawnPoint;
    public      float   tiggerTimeOffset = 0;
    public      Goal    goal;
    public      bool    expanded;
	/// <summary>
	/// This starts at 0, so a Line wave spawns its first creep on the first Update.
	/// </summary>
	private float timeUntilNextCreep;
	private int numLeftToSpawn;
	
    private bool _isComplete;
    public bool isComplete {
        get { return _isComplete; }
    }

    private bool _isFinishedSpawning;
    public bool isFinishedSpawning {
        get { return _isFinishedSpawning; }
    }

    private float _timeBeganSpawning;
    public float timeBeganSpawning {
        get { return _timeBeganSpawning; }
    }

    private float _timeFinishedSpawning;
    public float timeFinishedSpawning {
        get { return _timeFinishedSpawning; }
    }

    private float _timeComplete;
    public float timeComplete {
        get { return _timeComplete; }
    }

    // Keep track of the creeps we have spawned in this wave so we can determine when waves are complete.
    private List<CreepBehavior> spawnedCreeps;

	// Use this for initialization
	public void Awake () {
        numLeftToSpawn = numCreeps;
        _timeBeganSpawning = Time.time;
        spawnedCreeps = new List<CreepBehavior>();
	}
	
	// Update is called once per frame
	public void Update () {
        // only spawn creeps if we have more to spawn
		if (numLeftToSpawn > 0) {
			UpdateSpawn ();
		}
		UpdateStatus ();
	}
	
	private void UpdateSpawn() {
		switch (pattern) {
		    case Pattern.Line: {
			    timeUntilNextCreep -= Time.deltaTime;
			    if (timeUntilNextCreep <= 0) {
				    SpawnCreep ();
				    // The gap to the next creep is lineTimeOffset plus a random jitter. With 1.0
				    // and 0.25 it falls between 0.75 and 1.25 seconds.
				    timeUntilNextCreep = lineTimeOffset + Random.Range (-lineRandomOffset, lineRandomOffset);
                    Finish();
			    }
			    break;
            }
		    case Pattern.Cluster: {
                // A cluster spawns all numCreeps in one Update. numLeftToSpawn then reaches zero,
                // so UpdateSpawn is not called again.
                for(int i = 0; i < numCreeps; i++) {
                    float spawnAngle = Random.Range(0,Mathf.PI*2);
                    float spawnDist = Random.Range(0.0f, 1.0f);
                    // Squaring the random fraction bunches creeps toward the centre. A draw of 0.5
                    // with clusterRadius 10 lands 2.5 units out.
                    spawnDist = spawnDist*spawnDist*clusterRadius;
                    Vector3 posOffset = new Vector3(Mathf.Cos(spawnAngle)*spawnDist, 0, Mathf.Sin(spawnAngle)*spawnDist);
                    Vector3 spawnPos = spawnPoint.position + posOffset;
                    spawnPos.y = Utils.terrainHeight(spawnPos.x, spawnPos.z) + 0.5f;// Add offset to avoid getting stuck in the ground
                    SpawnCreep(spawnPos);
                }
                Finish();
			    break;
            }
            case Pattern.Single: {
                // Single spawns one creep per Update until numLeftToSpawn reaches zero. With
                // numCreeps 10 that takes ten frames.
                SpawnCreep();
                Finish();
                break;
            }
		}
	}

    private void UpdateStatus() {
        // Check if any of the creeps have died or been removed from the game.  This will happen either because they were
        // defeated, they made it to the end, or they walked off the map.
        for(int i = 0; i < spawnedCreeps.Count; i++) {
            if(spawnedCreeps[i] == null || spawnedCreeps[i].state == CreepBehavior.State.Dying || spawnedCreeps[i].state == CreepBehavior.State.Dead) {
                spawnedCreeps.RemoveAt(i);
                i--;
            }
        }
        // Once we have no more creeps to spawn and no creeps left on the map we are done.
        if(numLeftToSpawn <= 0 && spawnedCreeps.Count == 0) {
            _isComplete = true;
            Debug.Log("Wave of " + creepType.name + " defeated");
            _timeComplete = Time.time;
        }
    }

    private void SpawnCreep() {
        SpawnCreep(spawnPoint.position);
    }

    private void SpawnCreep(Vector3 pos) {
        // creepType, spawnPoint and goal must all be assigned before spawning starts.
        CreepBehavior creep = GameObject.Instantiate(creepType, pos, spawnPoint.rotation) as CreepBehavior;
        creep.SetGoal(goal.gameObject);
        spawnedCreeps.Add(creep);
	    numLeftToSpawn --;
    }

    private void Finish() {
        // Spawning finishes only once the last creep is out.
        if (numLeftToSpawn > 0) {
            return;
        }
        _timeFinishedSpawning = Time.time;
        _isFinishedSpawning = true;
    }
}
