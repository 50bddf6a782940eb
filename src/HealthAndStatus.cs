using UnityEngine;

/// <summary>
/// Base class for units that receive TakeDamage messages and show their health in a child TextMesh.
/// </summary>
public class HealthAndStatus : MonoBehaviour {
    public enum Health
	{
		Low = 100,
		Medium = 250,
		High = 500,
		VeryHigh = 1000
	}

	public enum Armor
	{
		None = 1,
		Low = 2,
		Medium = 3,
		High = 4,
		VeryHigh = 5
	}

    public Health initialHitPoints = Health.Low;
	public Armor  armor = Armor.None;

    /// <summary>
    /// Holds 100 until Start replaces it with initialHitPoints.
    /// </summary>
    private float _currentHP = 100.0f;

	public float hitPoints { 
		get { return _currentHP; } 
		set { _currentHP = value; } 
	}

    public void Start()
    {
        _currentHP = (int)initialHitPoints;
    }
    
    /// <summary>
    /// Order matters: resistance is applied, then the label is updated, then the unit is killed at
    /// zero or below.
    /// </summary>
    public virtual void TakeDamage(float damage)
    {
		float finalDamage = CalculateDamageTaken(damage);

		hitPoints -= finalDamage;

		UpdateHealthBar();
		
        if(hitPoints <= 0)
        {
            Kill();	
        }
    }

    public virtual void Kill()
    {
        GameObject.Destroy(gameObject);
    }
    
    /// <summary>
    /// Calculates the damage taken by this _unit given the passed illwill (damage).
    /// </summary>
    /// <returns>Damage taken.</returns>
    /// <param name="damage">Damage done by another _unit</param>
    protected virtual float CalculateDamageTaken(float damage)
    {
        float damageResistance = GetDamageResistance();
        // Resistance is a multiplier: 1 is full damage and 0.5 halves it. The clamp stops a
        // negative value from healing.
        return Mathf.Max(damage * damageResistance, 0);
    }
    
    /// <summary>
    /// Override this method to specify how this _unit varies its damage resistance depending on
    /// what level it is in (e.g. Gnomes may be more resistant in the frozen tundras).
    /// 
    /// This multiplier should not alter the damage resistance depending on the creature
    /// making the attack.
    /// </summary>
    /// <returns>Damage resistance modifier.</returns>
    protected virtual float GetDamageResistance()
    {
        return 1.0F;
    }
	
	protected virtual void UpdateHealthBar()
	{
		TextMesh mesh = this.GetComponentInChildren<TextMesh>();
		if (mesh) {
			// Shows the percentage of initial HP, truncated, from the first TextMesh in the
			// children. 37.9 of 100 shows 37%.
			int perc = (int)(hitPoints / (int)initialHitPoints * 100);
			mesh.text = perc + "%";
		}
	}
}
