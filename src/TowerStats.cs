/*
 * Tracks a tower's health, scaling incoming damage by armor, capping healing at the maximum and
 * broadcasting TransitionTo with Dying once health reaches zero.
 */
using UnityEngine;

public class TowerStats : MonoBehaviour {
	
	public bool isStructure = false;
    public Health maxHealth = Health.Medium;
    public enum Health
    {
		Low = 100,
		Medium = 250,
		High = 500,
		VeryHigh = 1000
    };
	
	public Armor armor = Armor.Low;
	public enum Armor
	{
		Low = 1,
		Medium = 2,
		High = 3,
		VeryHigh = 4
	};
	
	private float _currentHealth = 100f;

    private float _damageResistance = 1.0f;

    public void Awake() {
        _currentHealth = (int)maxHealth;
        // Armor divides damage: armor High (3) gives resistance 1/3, so a 30-point hit removes 10
        // health.
        _damageResistance = 1.0f / (int)armor;
    }
	
	public void TakeDamage(float dmg) {
		_currentHealth -= (dmg * _damageResistance);
		UpdateHealthBar();
		// Fires on every hit taken at or below zero, not only the first.
		if(_currentHealth <= 0) {
			BroadcastMessage("TransitionTo", TowerBehavior.State.Dying);
		}
	}
	
	public void Heal(float health) {
		_currentHealth += health;
        _currentHealth = Mathf.Min(_currentHealth, (int)maxHealth);
		UpdateHealthBar();
	}
	
	private void UpdateHealthBar() {
	}
}
