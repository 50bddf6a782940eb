using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

/// <summary>
/// An enemy of a wave. Walks the A* path from its spawn point to its goal, stops when its attack
/// trigger meets the goal and attacks it every attackSpeed seconds, and dies at 0 hit points.
/// </summary>
public class CreepBehavior : AggressiveCreature {
	public enum State
	{
		Idle,
		Moving,
		Attacking,
		Dying,
		Dead,
	};

	public float speed = 4.0f;
	// Every live creep, for GenerateNewPaths and YouWin.
	private static List<CreepBehavior> s_creeps = new List<CreepBehavior>();
	private State _state = State.Idle;
	private GameObject _goal;
	private GameObject _target;
	private Vector3[] _path;
	private int _nextPoint;

	public State state {
		get { return _state; }
	}

	public void Awake() {
		gameObject.layer = (int)Utils.UserLayers.Creeps;
		s_creeps.Add(this);
	}

	new public void Start() {
		base.Start();
		_state = State.Moving;
		RequestPath();
	}

	public void SetGoal(GameObject goal) {
		_goal = goal;
	}

	public void Update() {
		switch(_state) {
			case State.Moving: {
				FollowPath();
				break;
			}
			case State.Attacking: {
				if(_target && timeSinceLastAttack >= attackSpeed) {
					AttackTarget(_target);
				}
				break;
			}
		}
	}

	public void OnTriggerEnter(Collider other) {
		if(_state == State.Moving && Utils.isGoal(other.gameObject)) {
			_target = other.gameObject;
			_state = State.Attacking;
		}
	}

	public void PlayAnimation(Utils.AnimationParams anim) {
		if(animation) {
			animation.CrossFade(anim.name);
		}
	}

	public override void Kill() {
		_state = State.Dying;
		s_creeps.Remove(this);
		base.Kill();
	}

	public void OnDestroy() {
		_state = State.Dead;
		s_creeps.Remove(this);
	}

	/// <summary>
	/// Every live creep asks for a new path from where it stands, after the graph has changed.
	/// </summary>
	public static void GenerateNewPaths() {
		foreach(CreepBehavior creep in s_creeps.ToArray()) {
			creep.RequestPath();
		}
	}

	/// <summary>
	/// The goal has fallen: every live creep stops moving and attacking.
	/// </summary>
	public static void YouWin() {
		foreach(CreepBehavior creep in s_creeps) {
			creep._state = State.Idle;
		}
		Debug.Log("The goal has fallen");
	}

	private void RequestPath() {
		AstarPath.active.StartPath(new Path(transform.position, _goal.transform.position, OnPathComplete));
	}

	private void OnPathComplete(Path p) {
		// A failed path (no walkable route) leaves the creep on its old one.
		if(!p.error) {
			_path = p.vectorPath;
			_nextPoint = 0;
		}
	}

	private void FollowPath() {
		if(_path == null || _nextPoint >= _path.Length) {
			return;
		}
		// Walks at its own height over the flat grid.
		Vector3 next = _path[_nextPoint];
		next.y = transform.position.y;
		Vector3 dir = next - transform.position;
		float step = speed * Time.deltaTime;
		if(dir.magnitude <= step) {
			transform.position = next;
			_nextPoint++;
		} else {
			transform.position += dir.normalized * step;
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
