/*
 * Marks the player's goal area. Awake moves it to the Goals layer, spawns a health text from
 * _hpPrefab and adds a trigger sphere of _radius. TakeDamage, which attackers reach by message,
 * counts health down until the goal is destroyed and the win is signalled.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	public float _maxHealth = 1000;
	public float _radius = 20;
	
	public GameObject _hpPrefab = null;
	
	private TextMesh _textMesh = null;
	private float _health;

	private SphereCollider _sphere;

	void Awake() { 
		gameObject.layer = (int)Utils.UserLayers.Goals;

		GameObject hpText = (GameObject)Instantiate(_hpPrefab, transform.position, transform.rotation);

		_textMesh = hpText.GetComponentInChildren<TextMesh>();

		// create an invisible trigger-collider to indicate goal area
		_sphere = this.gameObject.AddComponent<SphereCollider>();
		_sphere.isTrigger = true;
		_sphere.radius = _radius;
		_sphere.transform.position = transform.position;
		_sphere.center = Vector3.zero;
		
		_health = _maxHealth;
	}

	public void TakeDamage(float dmg) {
		_health -= dmg;

		if (_textMesh) {
			// Health is shown as a whole percent of the maximum; e.g. 250 damage against 1000
			// gives 75.
			int hpPct  = (int)(_health / _maxHealth * 100);
			_textMesh.text = "HP: %" + hpPct;
		}
		
		if(_health <= 0)
        {
			Destroy(_textMesh.gameObject);
			Destroy(this.gameObject);
			CreepBehavior.YouWin();
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, _radius);
	}
}
