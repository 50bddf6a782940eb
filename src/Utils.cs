/*
 * Holds layer masks for raycasts and matching layer indices for GameObject.layer checks, plus
 * helpers that classify objects and find ground height.
 */
using UnityEngine;

public class Utils {
	public enum LayerBits
	{
		Obstacles = 1 << 8,
		Ground = 1 << 9,
		Towers = 1 << 10,
		Creeps = 1 << 11,
		Goals = 1 << 12,
	}
	
	/// <summary>
	/// Must stay in step with LayerBits: layer 8 here matches mask 1 &lt;&lt; 8.
	/// </summary>
	public enum UserLayers
	{
		Obstacles = 8,
		Ground,
		Towers,
		Creeps,
		Goals,
	}

	public class AnimationParams {
		public string name;
		public float speed = 1.0f;

		public AnimationParams(string name, float speed) {
			this.name = name;
			this.speed = speed;
		}
	}

	static public bool isCreep(GameObject thing) {
		return (thing.layer == (int)Utils.UserLayers.Creeps);
	}

	static public bool isGoal(GameObject thing) {
		return (thing.layer == (int)Utils.UserLayers.Goals);
	}

	static public bool isObstacle(GameObject thing) {
		return (thing.layer == (int)Utils.UserLayers.Obstacles);
	}

	static public float terrainHeight(float x, float z) {
		RaycastHit hit = new RaycastHit();
		// Casts down from y = 1000 for 2000 units, so it finds ground between 1000 and -1000; a
		// miss returns 0.
		if(Physics.Raycast(new Ray(new Vector3(x, 1000, z), -Vector3.up), out hit, 2000, (int)(LayerBits.Ground))) {
			return hit.point.y;
		}
		return 0.0f;
	}
}
