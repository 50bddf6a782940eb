using UnityEngine;
using Xunit;

public class TowerTests {
	// A target on the Creeps layer.
	static HealthAndStatus Target(string name, Vector3 at) {
		GameObject go = Example.Child(null, name, at);
		go.layer = (int)Utils.UserLayers.Creeps;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 2, 1);
		box.center = new Vector3(0, 1, 0);
		HealthAndStatus health = go.AddComponent<HealthAndStatus>();
		health.initialHitPoints = HealthAndStatus.Health.VeryHigh;
		return health;
	}

	[Fact]
	public void TowerFightsTheClosestCreepInRange() {
		TowerBehavior tower = null;
		HealthAndStatus near = null, far = null;
		Play.Load(() => {
			Example.Camera(new Vector3(0, 20, -20), Quaternion.identity);
			tower = (TowerBehavior)Object.Instantiate(Example.Tower("Archer", Example.Arrow()));
			near = Target("Near", new Vector3(40, 0, 0));
			far = Target("Far", new Vector3(40, 0, 5));
		});
		Play.Run(0.1f);
		Assert.Equal(TowerBehavior.State.Searching, tower.state);

		// Both targets move into range; near, at 10 units, is closer than far at 12, so near must
		// become the target.
		near.transform.position = new Vector3(10, 0, 0);
		far.transform.position = new Vector3(0, 0, 12);
		Play.Run(0.1f);
		Assert.Equal(TowerBehavior.State.Combat, tower.state);
		Assert.Same(near.gameObject, tower.currentTarget);
		TowerUnit[] units = tower.GetComponentsInChildren<TowerUnit>();
		Assert.All(units, u => Assert.Equal("Attack", u.animation.clip.name));

		// Two units split the tower's 160 a second: 80 a hit, each every 2 seconds.
		GameObject arrow = null;
		float arrowStart = 0;
		bool flew = false;
		// 600 frames make 10 s, so two units each firing every 2 s land about ten hits; the first
		// arrow is tracked to show it closes more than 1 unit on the target.
		for (int i = 0; i < 600; i++) {
			Host.Frame(Play.FrameTime);
			if (arrow) {
				flew |= (arrow.transform.position - near.transform.position).magnitude < arrowStart - 1;
			} else if (Play.All("Arrow(Clone)").Count > 0) {
				arrow = Play.Find("Arrow(Clone)");
				arrowStart = (arrow.transform.position - near.transform.position).magnitude;
			}
		}
		float dealt = 1000 - near.hitPoints;
		// A zero remainder shows that damage arrives only in whole 80-point hits.
		Assert.Equal(0, dealt % 80);
		Assert.InRange(dealt / 80, 9, 11);
		Assert.Equal(1000, far.hitPoints);
		Assert.True(flew);

		// A destroyed creep sends no exit; a departed one does.
		Object.Destroy(near.gameObject);
		far.transform.position = new Vector3(60, 0, 0);
		Play.Run(0.1f);
		Assert.Equal(TowerBehavior.State.Searching, tower.state);
		Assert.Null(tower.currentTarget);
		Assert.All(units, u => Assert.Equal("IdleCombat", u.animation.clip.name));
	}

	[Fact]
	public void TowerStatsResistHealAndDie() {
		TowerBehavior tower = null;
		TowerStats stats = null;
		Play.Load(() => {
			Example.Camera(new Vector3(0, 20, -20), Quaternion.identity);
			tower = (TowerBehavior)Object.Instantiate(Example.Tower("Archer", null));
			stats = tower.gameObject.AddComponent<TowerStats>();
			stats.maxHealth = TowerStats.Health.Low;
			stats.armor = TowerStats.Armor.Medium;
		});
		Play.Run(0.05f);
		stats.TakeDamage(150);
		Assert.Equal(TowerBehavior.State.Searching, tower.state);
		// The 1000-point heal must stop at the maximum, since afterwards 199 more damage leaves
		// the tower alive and 1 more kills it.
		stats.Heal(1000);
		stats.TakeDamage(199);
		Assert.Equal(TowerBehavior.State.Searching, tower.state);
		stats.TakeDamage(1);
		Assert.Equal(TowerBehavior.State.Dying, tower.state);
	}
}
