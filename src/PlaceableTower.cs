using UnityEngine;

/// <summary>
/// Sits on a tower while the player positions it. The tower follows the mouse over the ground and
/// shows a red or green box. On Cam1 with no overlapping obstacle, it places the tower and removes
/// this component.
/// </summary>
public class PlaceableTower : MonoBehaviour {
	private Transform redBox;
	private Transform greenBox;
	private int obstacleCount;
	// Use this for initialization
	void Start () {
        // This doesn't always work fine, some tower prefabs should get a non-trigger box around them.
        Transform c = transform.FindChild("Collider");
        if(c) {
            // The notifier turns this collider into a trigger and reports obstacle overlaps back
            // here by message.
            c.gameObject.AddComponent<TowerColliderNotifier>();
			redBox = transform.FindChild("RedBox");
			greenBox = transform.FindChild("GreenBox");
			greenBox.active = true;
        }
		// This static flag makes every TowerBehavior show its red box while a tower is being
		// placed.
		TowerBehavior.s_showRedBox = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Make it rotate towards the camera all the time, since different camera angles will give unique looks
        transform.rotation = Quaternion.Euler( 0, Camera.main.transform.rotation.eulerAngles.y, 0 );
        // Move the tower to where the mouse are positioned, snapping to terrain height.
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast(ray, out hit, Mathf.Infinity, (int)Utils.LayerBits.Ground)) {
            transform.position = hit.point;
        }
        if(obstacleCount == 0 && Input.GetButtonDown("Cam1")) {
            Finish();
        }
	}
	
	public void OnObstacleTriggerEnter () {
		//We have an obstacle inside of us - you can't place a tower here
		obstacleCount++;
		ShowPlaceable(false);
	}
	
	public void OnObstacleTriggerExit () {
		obstacleCount--;
		//If we don't have any obstacles inside of us - we have exited the last one
		//So we can now once again be placed 
		if (obstacleCount <= 0) {
			// Clamps at zero so an unmatched exit cannot push the count negative.
			obstacleCount = 0;
			ShowPlaceable(true);
		}
	}
	
	private void ShowPlaceable(bool placeable) {
        //Change the state if the tower you are currently trying to place can be placed. 
        if (placeable) {
            redBox.active = false;
            greenBox.active = true;
        }
        else {
            redBox.active = true;
            greenBox.active = false;
        }
    }

    private void Finish() {
        gameObject.GetComponent<TowerBehavior>().enabled = true;
        // Enable this bounds as navigation obstacle
        Transform c = transform.FindChild("Collider");
        if(c) {
            // The graph must be updated before GenerateNewPaths, so new creep paths already avoid
            // the tower's bounds.
            AstarPath.active.UpdateGraphs(c.GetComponent<BoxCollider>().bounds);
        }
        // The new tower changes navigation paths, so regenerate paths for active creeps
        CreepBehavior.GenerateNewPaths();

        if(redBox) redBox.active = false;
        if(greenBox) greenBox.active = false;
        // Remove the collider we added
        Transform c2 = transform.FindChild("Collider");
        if(c2) {
            TowerColliderNotifier tcn = c2.gameObject.GetComponent<TowerColliderNotifier>();
            if(tcn) {
                // Destroying the notifier restores the collider's trigger flag and removes any
                // rigidbody it added.
                Destroy(tcn);
            }
        }
        TowerBehavior.s_showRedBox = false;
        // Removes only this component; the placed tower stays.
        Destroy(this);
    }
}
