/*
 * Drives one attacking unit inside a tower. Awake finds the owning TowerBehavior up the parent
 * chain, and each LateUpdate mirrors the tower's state, turns toward the tower's current target
 * and, once attackSpeed seconds have passed since the last hit, either fires a Projectile or
 * broadcasts TakeDamage directly. Entering Combat scales the attack clip to the attack interval
 * and randomises the first hit so that units fall out of step; leaving Combat returns to the idle
 * combat clip and the starting rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerUnit : MonoBehaviour {

    public Projectile projectile = null;
    // Animations, some may be optional
    public AnimationClip idleAnimation;
    public AnimationClip idleCombatAnimation;
    public AnimationClip attackAnimation;
    public AnimationClip victoryAnimation;
    /// <summary>
    /// Frame offset that StartAttack converts to seconds with the clip's frameRate and adds to the
    /// clip's start time.
    /// </summary>
    public int attackFrame = 0;

    private TowerBehavior.State _state = TowerBehavior.State.Idle;
    private float _lastAttackTime = 0;
    private float _speed = 0;
    private float _damage = 0;
    private TowerBehavior _tower = null;
    private float _attackAnimationSpeed = 1;
    // Why? What is this? I don't think it is used at all.
    static Dictionary<string, int> bb;
    private AnimationClip currentClip = null;
    private Quaternion defaultOrientation;
    private bool isAttacking = false;
    
    /// <summary>
    /// Seconds between attacks, compared with timeSinceLastAttack; TowerBehavior.Start sets it
    /// after this unit's Awake has run.
    /// </summary>
    public float attackSpeed {
        get { return _speed; }
        set { _speed = value; }
    }
    public float damagePerHit {
        get { return _damage; }
        set { _damage = value; }
    }
    /// <summary>
    /// Read from the tower on each access, so it changes as soon as the tower retargets or clears
    /// its target.
    /// </summary>
    public GameObject target {
        get { return _tower.currentTarget; }
    }
	public float timeSinceLastAttack {
		get { return Time.time - _lastAttackTime; }
	}
	
	public void Awake() {
        Transform parent = transform.parent;
        // Climbs one parent at a time until a TowerBehavior is found or the root is passed; the
        // unit's own object is not checked.
        while(parent && !_tower) {
            _tower = parent.GetComponent<TowerBehavior>();
            if(!_tower) {
                parent = parent.parent;
            }
        }
        if(!_tower) {
            Debug.LogError("TowerUnit cannot find parent TowerBehavior.  Disabling script.");
            enabled = false;
            return;
        }
        // Captured before any TurnToFace call so that ResetOrientation can restore the rotation
        // the unit started with.
        defaultOrientation = transform.rotation;
        PlayAnimation("IdleCombat");
	}

    /// <summary>
    /// LateUpdate runs after every Update, so the tower has already refreshed its state and
    /// currentTarget this frame.
    /// </summary>
    public void LateUpdate() {
        // Check for a state change
        UpdateState();
        // On each attack frame check if the conditions are right to inflict damage
        if(target) {
            // Turn toward the target
            TurnToFace(target.transform.position);
            // Attacks depend only on a target existing and the interval having elapsed, not on
            // _state.
            if(TimeToAttackTarget()) {
                if(projectile) {
					// Spawned one unit above this unit, facing the target, and given the same
					// per-hit damage that the direct path applies.
					Projectile ball = GameObject.Instantiate(projectile, transform.position + new Vector3(0,1.0f,0), Quaternion.LookRotation(target.transform.position - transform.position)) as Projectile;
					ball.target = target; 
					ball.damage = damagePerHit;
				} else {
					target.BroadcastMessage("TakeDamage",damagePerHit);
				}
				// Set after either path, so the next hit comes attackSpeed seconds later.
				_lastAttackTime = Time.time;
            }
        }
    }

    public void TurnToFace(Vector3 point) {
        Vector3 dir = point - transform.position;
        // Make sure we are only rotation around y axis
        dir.y = 0;
        // With y zeroed, the unit stays upright when the target stands higher or lower.
        transform.rotation = Quaternion.LookRotation(dir);
    }

    public void ResetOrientation() {
        transform.rotation = defaultOrientation;
    }

    public void PlayAnimation(Utils.AnimationParams anim) {
        PlayAnimation(anim.name, anim.speed);
    }

    /// <summary>
    /// Unknown names leave clip null, which PlayAnimationClip ignores.
    /// </summary>
    public void PlayAnimation(string name, float speed = 1.0f) {
        AnimationClip clip = null;
        switch(name) {
            case "Idle": {
                clip = idleAnimation;
                break;
            }
            case "IdleCombat": {
                clip = idleCombatAnimation;
                break;
            }
            case "Attack": {
                clip = attackAnimation;
                break;
            }
            case "Victory": {
                clip = victoryAnimation;
                break;
            }
        }
        PlayAnimationClip(clip, speed);
    }

    private void PlayAnimationClip(AnimationClip clip, float speed = 1.0f) {
        // Does nothing when the clip is already current, so repeated requests do not restart the
        // crossfade; the random start time keeps units from animating in lockstep.
        if(animation && clip && (clip != currentClip)) {
			animation[clip.name].time = Random.Range(0, clip.length);
            animation.CrossFade(clip.name);
            currentClip = clip;
        }
    }

	private bool TimeToAttackTarget() {
        return timeSinceLastAttack >= attackSpeed;
	}

    private void UpdateState() {
        // Acts only on a change: Combat starts attacking, Searching stops it, and any other state
        // is just recorded. On the first frame the unit's initial Idle differs from the tower's
        // Searching, so StopAttack runs.
        if(_state != _tower.state) {
            switch(_tower.state) {
                case TowerBehavior.State.Combat: {
                    StartAttack();
                    break;
                }
                case TowerBehavior.State.Searching: {
                    StopAttack();
                    break;
                }
            }
            _state = _tower.state;
        }
    }

    private void StartAttack() {
        if(attackAnimation) {
            // Ensure that the attack animation repeats indefinitely
            attackAnimation.wrapMode = WrapMode.Loop;
            // Speed the attack animation to match the attack speed of the tower
            // i.e. we need to change the playback speed of the animation to match how fast the tower attacks
            float animLength = attackAnimation.length;
            // Ratio of attack interval to clip length; playback speed is its inverse. For example,
            // a 0.5 s clip with attackSpeed 2 gives 4, so speed 0.25 stretches one cycle to 2 s. A
            // zero interval falls back to speed 1.
            float idealAnimLength = attackSpeed/animLength;
            if(idealAnimLength > 0) {
                _attackAnimationSpeed = 1.0f/idealAnimLength;
            } else {
                _attackAnimationSpeed = 1;
            }
            animation[attackAnimation.name].speed = _attackAnimationSpeed;
        }
        PlayAnimation("Attack");

        // Offset the attack animations so that the towers don't all attack in sync
        float addedAttackOffsetTime = UnityEngine.Random.Range(0f, attackSpeed);
        // Backdating the last attack by a random share of the interval makes the first hit land
        // attackSpeed minus that offset after combat starts.
        _lastAttackTime = Time.time-addedAttackOffsetTime;
        if(attackAnimation) {
            // Moves the clip forward to match the backdated timer, plus attackFrame in seconds;
            // for example, offset 1 s, speed 0.25 and frame 12 at 24 fps give 0.25 + 0.5 = 0.75 s.
            float animOffsetTime = addedAttackOffsetTime*_attackAnimationSpeed + attackFrame/attackAnimation.frameRate;
            animation[attackAnimation.name].time = animOffsetTime;
        }
    }

    private void StopAttack() {
        PlayAnimation("IdleCombat");
        ResetOrientation();
    }
}
