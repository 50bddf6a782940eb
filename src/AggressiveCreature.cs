using UnityEngine;
using System; // for event args

/// <summary>
/// Creature that deals damage to targets. Start gives it a trigger collider sized from its attack
/// range.
/// </summary>
public class AggressiveCreature : HealthAndStatus {
    public enum Damage
    {
        None = 0,
        VeryLow = 10,
        Low = 20,
        Medium = 40,
        High = 80,
        VeryHigh = 160,
    }

    /// <summary>
    /// The value divided by 100 gives the attack speed multiplier: Slow 100 becomes 1.0 and Fast 25
    /// becomes 0.25. Continuous (0) uses frame time instead.
    /// </summary>
    public enum AttackSpeed
    {
        Continuous = 0,
        VeryFast = 10,
        Fast = 25,
        Medium = 50,
        Slow = 100,
        VerySlow = 500,
    }

    public enum AttackRange
    {
        VeryShort = 2,
        Short = 8,
        Medium = 15,
        Long = 30,
        VeryLong = 70,
    }

	private float _lastAttackTime;
	private float _attackSpeedHz = 1.0f;
	
	public Damage _DPS = Damage.Low;
	public AttackSpeed _attackRate = AttackSpeed.Slow;
	public AttackRange _attackRange = AttackRange.Short;

	public float attackSpeed   { get { return _attackSpeedHz; } }
	public float attackRange   { get { return (int)_attackRange;     } }
	public float baseDamage    { get { return (int)_DPS;             } }
	public float timeSinceLastAttack { get { return Time.time - _lastAttackTime; } }

	new public void Start()
	{
        // base.Start must run so hit points are set from initialHitPoints. Because this Start
        // hides the base one, Unity calls only this one.
        base.Start();
        
        _attackSpeedHz = (int)_attackRate / 100.0F;

		// VeryShort uses a box trigger: the first child box's world size plus 2 units in x and z,
		// with height unchanged.
		if (_attackRange == AttackRange.VeryShort) {
			BoxCollider bc = this.GetComponentInChildren<BoxCollider>();
			BoxCollider s = this.gameObject.AddComponent<BoxCollider>();
			s.size = bc.bounds.size + new Vector3(attackRange, 0, attackRange);
			s.center = bc.center;
			s.isTrigger = true;
		} else {
			// All other ranges use a trigger sphere with radius equal to the range value, for
			// example Short gives 8.
			SphereCollider s = this.gameObject.AddComponent<SphereCollider>();
			s.radius = attackRange;
			s.isTrigger = true;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0, 1, 1, 0.075f);
		if (_attackRange == AttackRange.VeryShort) {
			// The gizmo finds the child named "Collider", while Start uses the first BoxCollider
			// in the children.
			BoxCollider bc = this.transform.FindChild("Collider").GetComponent<BoxCollider>();
			Gizmos.DrawCube(this.transform.position + bc.center, bc.bounds.size + new Vector3(attackRange, 0, attackRange));
		} else {
			Gizmos.DrawSphere(this.transform.position, attackRange);
		}
	}

	protected virtual void AttackTarget(GameObject target)
	{
		float damage = CalculateAttackDamage();
        // BroadcastMessage reaches the target and all of its children, so every receiver of
        // TakeDamage takes the full amount.
        target.BroadcastMessage("TakeDamage", damage);
		_lastAttackTime = Time.time;

		this.BroadcastMessage("PlayAnimation", new Utils.AnimationParams("Attack", 1.0f));
	}
	
    /// <summary>
    /// The attack damage the subclass creature has. Takes into account _DPS and _attackRate.
    /// </summary>
    /// <returns>Attack damage.</returns>
    protected virtual float CalculateAttackDamage()
    {
        float damageModifier = GetDamageModifier();
        float attackSpeed = GetAttackSpeed();
		// With Low (20), modifier 1 and Slow (1.0), each hit deals 20. Continuous at 60 fps deals
		// about 20 * 0.016 = 0.33 per call. The clamp stops a negative modifier from healing.
		return Mathf.Max(baseDamage * damageModifier * attackSpeed, 0);
    }
    
    /// <summary>
    /// Override this method to specify how this Creature varies its damage depending on
    /// what level it is in (e.g. Fire Trolls may have a higher damage output in the volcano level).
    /// 
    /// This multiplier does not alter the attack speed.
    /// </summary>
    /// <returns>Damage modifier.</returns>
    protected virtual float GetDamageModifier()
    {
        return 1.0F;
    }
    
	/// <summary>
	/// Gets the attack speed (continuous damage or discrete damage events)
	/// </summary>
	/// <returns>The attack speed.</returns>
    protected virtual float GetAttackSpeed() {
		if (_attackRate == AttackSpeed.Continuous) {
			// Scaling by frame time makes damage per second independent of frame rate, as long as
			// AttackTarget is called every frame.
			return Time.deltaTime;
		} else {
			return attackSpeed;
		}
    }
}
