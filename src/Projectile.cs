/*
 * Moves toward a point one unit above its target at speed units per second when straightPath is
 * set, and on touching the target broadcasts TakeDamage with its damage and destroys itself.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	public GameObject target;
	public bool straightPath = true;
	public float speed = 50.0f;
	public float damage;
	
	private Vector3 lastKnownPosition;
	
	void Start() {
		if(!target) {
			Debug.LogError("Projectile: No target defined.  Destroying object.");
			Destroy(gameObject);
		}
	}
	
	void Update() {
		// Also covers a target destroyed while the projectile is in flight.
		if(!target) {
			Destroy(gameObject);
			return;
		}
		lastKnownPosition = target.transform.position + new Vector3(0,1,0);
		if(straightPath) {
			Vector3 dir = (lastKnownPosition - transform.position).normalized;
			transform.position += dir * Time.deltaTime * speed;
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject == target) {
			target.BroadcastMessage("TakeDamage", damage);
			Destroy(gameObject);
		}
	}
	
}
