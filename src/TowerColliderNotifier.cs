/*
 * Turns a tower's collider into a kinematic trigger while the tower is being placed, and forwards
 * obstacle overlaps to the parent as OnObstacleTriggerEnter and OnObstacleTriggerExit messages.
 */
using UnityEngine;

public class TowerColliderNotifier : MonoBehaviour {
    bool addedRigidBody = false;
    bool wasTrigger = false;

    private void Awake() {
        // Unity raises trigger events only when a rigidbody is involved, so one is added if
        // missing, kinematic and gravity-free so it stays put; the two flags let OnDestroy undo
        // exactly what was changed.
        wasTrigger = collider.isTrigger;
        collider.isTrigger = true;
        if(!rigidbody) {
            gameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
            addedRigidBody = true;
        }
    }

    private void OnDestroy() {
        collider.isTrigger = wasTrigger;
        if(rigidbody && addedRigidBody) {
            Destroy(rigidbody);
        }
    }

    private void OnTriggerEnter(Collider other) {
        // Make sure the tower isn't colliding with the terrain
        if(other.gameObject.layer == (int)Utils.UserLayers.Ground) {
            return;
        }
        if(Utils.isObstacle(other.gameObject)) {
            transform.parent.BroadcastMessage("OnObstacleTriggerEnter", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerExit(Collider other) {
        if(Utils.isObstacle(other.gameObject)) {
            transform.parent.BroadcastMessage("OnObstacleTriggerExit", SendMessageOptions.DontRequireReceiver);
        }
    }
}
