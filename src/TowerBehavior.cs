/*
 * Runs a tower's targeting state machine: trigger enter and exit events add creeps to and remove
 * them from a target list, switching between Searching and Combat, and each Update in Combat picks
 * the current target. Child TowerUnit components read state and currentTarget to attack, and Start
 * hands each of them a share of the tower's attack values. The static s_showRedBox flag, which
 * PlaceableTower sets while a tower is being placed, makes every tower show its red box.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerBehavior : AggressiveCreature {
	public enum State
    {
        Creating,
        Idle,
        Searching,
        Combat,
        Dying,
        Dead,
        Selling,
        Moving,
    };

     public enum TargetPrioritization {
        ClosestToTower,
        ClosestToTarget,
        Weakest,
        Strongest,
        Specific // For this one, take into account which specific unit or set of units you want to attack.
    };

	public bool _canAttackFliers;
	/// <summary>
	/// Shared by all towers; each tower's Update copies it onto its own red box every frame.
	/// </summary>
	public static bool s_showRedBox = false;
	private State _state = State.Idle;
    private Transform _redBox;
    private Transform _greenBox;
    /// <summary>
    /// Never assigned in this class, so it keeps the enum default, ClosestToTower, and only that
    /// branch of UpdateCurrentTarget picks a target.
    /// </summary>
    private TargetPrioritization _targetPrioritization;
    /// <summary>
    /// May hold duplicates because AddToTargetList does not check membership, so a creep added
    /// twice needs two exits; destroyed creeps stay until UpdateCurrentTarget sweeps them out.
    /// </summary>
    private List<GameObject> _targetList = new List<GameObject>();
    private GameObject _currentTarget;
    private TextMesh _debugText;
    private TowerUnit[] _units;
	private Vector3 _boxOffset;

    public GameObject currentTarget {
        get { return _currentTarget; }
    }

    public State state {
        get { return _state; }
    }

    public void Awake() {
        _redBox = transform.FindChild("RedBox");
        _redBox.active = false;
        _greenBox = transform.FindChild("GreenBox");
        _greenBox.active = false;
        // Sizes both boxes to the collider: bounds.extents is half the world-space size, so
        // doubling it gives the full box, e.g. extents (1,2,1) give scale (2,4,2).
        BoxCollider bc = transform.FindChild("Collider").GetComponent<BoxCollider>();
        if(bc) {
            _redBox.localPosition = bc.center;
            _redBox.localScale = bc.bounds.extents*2;
            _greenBox.localPosition = bc.center;
            _greenBox.localScale = bc.bounds.extents*2;
        }
    }

	public void Start () {
        base.Start();
        // Get all of the critters that are part of this tower
        _units = GetComponentsInChildren<TowerUnit>();
        // Splits the tower's attack among its units: with GetAttackSpeed 1.0, damage 30 and 3
        // units, each unit waits 3.0 seconds between hits and deals 10 per hit.
        foreach(TowerUnit unit in _units) {
            unit.attackSpeed = GetAttackSpeed() * _units.Length;
            unit.damagePerHit = CalculateAttackDamage() / _units.Length;
        }
        _debugText = GetComponentInChildren<TextMesh>();
		// Must come after the TextMesh lookup, because TransitionTo writes _debugText; Searching
		// also clears _currentTarget.
		TransitionTo(State.Searching);
	}

	/// <summary>
	/// Searching switches to Combat on the first creep, Combat only adds more, and every other
	/// state ignores entries.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
        switch(_state) {
            case State.Searching: {
                // Look for creeps
                if(Utils.isCreep(other.gameObject)) {
					AddToTargetList(other);
                    TransitionTo(State.Combat);
				}
                break;
            }
            case State.Combat: {
				if(Utils.isCreep(other.gameObject)) {
					AddToTargetList(other);
				}
                break;
            }
        }
	}
	
	/// <summary>
	/// Only Combat reacts to exits; a creep destroyed inside the range never raises this, so Update
	/// also falls back to Searching once the list empties.
	/// </summary>
	public void OnTriggerExit(Collider other) {
		switch(_state) {
			case State.Combat: {
				if(Utils.isCreep(other.gameObject)) {
					RemoveFromTargetList(other);
					if(_targetList.Count == 0) {
						TransitionTo(State.Searching);
					}
				}
				break;
			}
		}
	}

    public void Update () {
	    if(s_showRedBox) {
		    _redBox.active = true;
	    } else {
		    _redBox.active = false;
	    }
        switch(_state) {
            case State.Searching: {
                break;
            }
            case State.Combat: {
				UpdateCurrentTarget();
				// Checked after UpdateCurrentTarget because that call may drop destroyed creeps
				// from the list in this same frame.
				if(!_currentTarget && _targetList.Count == 0) {
					TransitionTo(State.Searching);
				}
                break;
            }
        }
	}

    /// <summary>
    /// States other than Combat and Searching, such as Dying sent by TowerStats through
    /// BroadcastMessage, are stored but only label the text Unknown State.
    /// </summary>
    public void TransitionTo(State state) {
        Debug.Log("Transitioning to state: " + state);
        _state = state;
        switch(state) {
            case State.Combat: {
                _debugText.text = "Combat";
                break;
            }
            case State.Searching: {
				// Clearing the target here stops TowerUnit, which attacks whenever a target
				// exists, from hitting a creep that has left range.
				_currentTarget = null;
                _debugText.text = "Searching";
                break;
            }
            default: {
                _debugText.text = "Unknown State";
                break;
            }
        }
    }

	private void AddToTargetList(Collider target) {
		_targetList.Add(target.gameObject);
	}

	private void RemoveFromTargetList(Collider target) {
		_targetList.Remove(target.gameObject);
	}

    private void UpdateCurrentTarget() {
        // Chosen from scratch each call, so a creep destroyed since the last frame is never
        // returned.
        _currentTarget = null;
        List<GameObject> deletedTargets = new List<GameObject>();
        switch(_targetPrioritization) {
            case TargetPrioritization.ClosestToTarget:
                break;
            case TargetPrioritization.ClosestToTower: {
                // Compares squared distances to avoid square roots; with this starting bound,
                // creeps more than about 1000 units away (sqrt of 999999) are never chosen.
                float closestDist = 999999f;
                foreach(GameObject t in _targetList) {
                    if(t) {
                        float dist = (t.transform.position-transform.position).sqrMagnitude;
                        if(dist < closestDist) {
                            closestDist = dist;
                            _currentTarget = t;
                        }
                    } else {
                        // Remove null target
                        deletedTargets.Add(t);
                    }
                }
                break;
            }
            case TargetPrioritization.Weakest:
                break;
            case TargetPrioritization.Strongest:
                break;
            case TargetPrioritization.Specific:
                break;
        }
        // Removal waits until here because changing _targetList inside the foreach above would
        // throw.
        foreach(GameObject go in deletedTargets) {
            _targetList.Remove(go);
        }
    }
	
    protected override float CalculateAttackDamage() {
		float damageMod = GetDamageModifier();
		// Clamped at zero so a negative modifier cannot produce negative damage.
		return Mathf.Max(baseDamage * damageMod, 0);
    }

}
