/*
 * Plays whole levels through the Play and Host drivers and checks wave spawning, creep movement
 * and combat, level completion and tower placement against the path graph. Field builds each scene
 * the same way: one goal, one spawn point and a City holding a single level. Creeps rescans the
 * live objects on every call, so its counts reflect only the moment of the call. Each test
 * advances time in fixed frames and asserts on states, positions, label text and captured log
 * lines.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;

public class LevelTests {
	// The example's battlefield with a City of one level of these waves, all from one spawn point.
	static Level Field(Vector3 spawnAt, System.Func<Transform, Wave[]> waves, float goalHealth = 1000) {
		Level level = new Level("Test level");
		Play.Load(() => {
			level.goal = Example.Battlefield();
			level.goal._maxHealth = goalHealth;
			level.waves = new List<Wave>(waves(Example.Child(null, "Spawn", spawnAt).transform));
			new GameObject("City").AddComponent<City>().levels = new List<Level> { level };
			Example.CommandGui();
		});
		return level;
	}

	static List<CreepBehavior> Creeps() {
		// Where(c => c) uses the engine's object-to-bool conversion to drop objects that have no
		// CreepBehavior.
		return Host.Objects().Select(go => go.GetComponent<CreepBehavior>()).Where(c => c).ToList();
	}

	[Fact]
	public void CreepsWalkToTheGoalAndStopWhenItFalls() {
		System.IO.StringWriter log = Play.Log();
		Field(Vector3.zero, spawn => new[] {
			Example.NewWave(Example.Creep("Creep"), spawn, Wave.Pattern.Single, Wave.Trigger.WithPrevious, 0, 2),
		}, 60);
		// After 4.5 s both creeps of the two-creep wave must have reached the 60-point goal and be
		// hitting it, and its label must show the remaining share.
		Play.Run(4.5f);
		Assert.Equal(2, Creeps().Count);
		Assert.All(Creeps(), c => Assert.Equal(CreepBehavior.State.Attacking, c.state));
		Assert.Equal("HP: %33", Play.Find("Goal HP(Clone)").GetComponent<TextMesh>().text);

		Play.Run(1.2f);
		// Another 1.2 s brings the goal down, and both the goal and its HP label must be gone.
		Assert.Empty(Play.All("Goal"));
		Assert.Empty(Play.All("Goal HP(Clone)"));
		Assert.Contains("The goal has fallen", log.ToString());
		// Creeps switch to Idle once the goal falls, and the position taken here must not change
		// over the next second.
		Vector3 stopped = Creeps()[0].transform.position;
		Play.Run(1);
		Assert.All(Creeps(), c => Assert.Equal(CreepBehavior.State.Idle, c.state));
		Assert.Equal(stopped, Creeps()[0].transform.position);
	}

	[Fact]
	public void AKilledCreepEndsItsWaveAndTheLevel() {
		System.IO.StringWriter log = Play.Log();
		Level level = Field(new Vector3(0, 0, -40), spawn => new[] {
			Example.NewWave(Example.Creep("Runner"), spawn, Wave.Pattern.Line, Wave.Trigger.WithPrevious, 0, 1),
		});
		// The goal keeps its default health, so only the creep's death can end the level.
		Play.Run(0.2f);
		CreepBehavior creep = Creeps()[0];
		Assert.Equal(CreepBehavior.State.Moving, creep.state);
		Assert.False(level.isComplete);

		// The message sets Dying at once, but the object is removed on a later frame, and
		// defeating the only creep of the only wave completes the level.
		creep.gameObject.BroadcastMessage("TakeDamage", 100f);
		Assert.Equal(CreepBehavior.State.Dying, creep.state);
		Play.Run(0.1f);
		Assert.False(creep);
		Assert.True(level.isComplete);
		Assert.Contains("Wave of Runner defeated", log.ToString());
		Assert.Contains("Level Test level complete", log.ToString());
	}

	[Fact]
	public void WavesStartInOrderByTriggerAndSpawnTheirPattern() {
		Dictionary<string, List<float>> spawned = new Dictionary<string, List<float>> {
			{ "Line(Clone)", new List<float>() }, { "Cluster(Clone)", new List<float>() }, { "Single(Clone)", new List<float>() },
		};
		Wave[] waves = null;
		// Line starts 1 s in and spaces its three creeps about a second apart. Cluster starts 0.5
		// s after Line finishes spawning and drops all three at once. Single waits until every
		// earlier creep is defeated, then 0.5 s more.
		Field(new Vector3(0, 0, -40), spawn => waves = new[] {
			Example.NewWave(Example.Creep("Line"), spawn, Wave.Pattern.Line, Wave.Trigger.WithPrevious, 1, 3),
			Example.NewWave(Example.Creep("Cluster"), spawn, Wave.Pattern.Cluster, Wave.Trigger.AfterPrevious, 0.5f, 3),
			Example.NewWave(Example.Creep("Single"), spawn, Wave.Pattern.Single, Wave.Trigger.AfterPreviousDefeated, 0.5f, 2),
		});
		float start = Time.time;
		// Runs frames for the given seconds and records the elapsed time once for each new clone
		// of each kind, so index n of a list holds the time its nth creep came out.
		System.Action<float> watch = seconds => {
			for (float t = 0; t < seconds; t += Play.FrameTime) {
				Host.Frame(Play.FrameTime);
				foreach (KeyValuePair<string, List<float>> kind in spawned) {
					for (int n = Play.All(kind.Key).Count; kind.Value.Count < n; ) kind.Value.Add(Time.time - start);
				}
			}
		};
		watch(5);
		List<float> line = spawned["Line(Clone)"], cluster = spawned["Cluster(Clone)"];
		Assert.Equal(3, line.Count);
		Assert.InRange(line[0], 1, 1.1f);
		Assert.InRange(line[1] - line[0], 0.75f, 1.25f);
		Assert.InRange(line[2] - line[1], 0.75f, 1.25f);
		Assert.Equal(3, cluster.Count);
		// Equal first and last times mean the whole cluster spawned in the same frame.
		Assert.Equal(cluster[0], cluster[2]);
		Assert.InRange(cluster[0] - line[2], 0.5f, 0.6f);
		foreach (GameObject c in Play.All("Cluster(Clone)")) {
			Assert.Equal(0.5f, c.transform.position.y);
		}
		Assert.Empty(spawned["Single(Clone)"]);

		// Killing every creep starts Single's countdown, and defeated marks that moment.
		foreach (CreepBehavior c in Creeps()) c.gameObject.BroadcastMessage("TakeDamage", 1000f);
		float defeated = Time.time - start;
		// Steps one frame at a time until the first Single creep appears or a second passes; at
		// that point the second creep must still be pending, one frame behind.
		for (float t = 0; spawned["Single(Clone)"].Count == 0 && t < 1; t += Play.FrameTime) watch(Play.FrameTime);
		Assert.False(waves[2].isFinishedSpawning);
		watch(1);
		List<float> single = spawned["Single(Clone)"];
		Assert.Equal(2, single.Count);
		Assert.InRange(single[0] - defeated, 0.5f, 0.6f);
		Assert.Equal(Play.FrameTime, single[1] - single[0], 3);
	}

	[Fact]
	public void ACityWithAnInvalidLevelIndexIsDisabled() {
		System.IO.StringWriter log = Play.Log();
		City city = null;
		Play.Load(() => {
			// Index 1 is out of range for a one-element list, so the city must disable itself
			// within its first frames and log the bad index.
			city = new GameObject("City").AddComponent<City>();
			city.levels = new List<Level> { new Level("Only") };
			city.currentLevelIndex = 1;
		});
		Play.Run(0.05f);
		Assert.False(city.enabled);
		Assert.Contains("Invalid level index: 1", log.ToString());
	}

	[Fact]
	public void APlacedTowerBlocksTheGraphAndCreepsWalkAroundIt() {
		Field(new Vector3(0, 0, -40), spawn => {
			CreepBehavior tough = Example.Creep("Creep");
			tough.initialHitPoints = HealthAndStatus.Health.VeryHigh;
			return new[] { Example.NewWave(tough, spawn, Wave.Pattern.Single, Wave.Trigger.WithPrevious, 0, 1) };
		});
		Play.Run(0.3f);
		// The button creates a placeable copy whose combat behaviour stays off until it is placed.
		Play.Click("Archer");
		GameObject tower = Play.Find("Archer(Clone)");
		Assert.True(tower.GetComponent<PlaceableTower>());
		Assert.False(tower.GetComponent<TowerBehavior>().enabled);
		// Reads the red and green marker children: red alone means placement is refused at this
		// spot, green alone that it is allowed.
		System.Func<(bool, bool)> boxes = () => (tower.transform.FindChild("RedBox").active, tower.transform.FindChild("GreenBox").active);

		// Over the rock at (20, 0): red, and Cam1 does nothing.
		Host.MoveMouse(796, 360);
		Play.Run(0.2f);
		Assert.Equal((true, false), boxes());
		Host.Press("Cam1");
		Play.Run(0.1f);
		Assert.True(tower.GetComponent<PlaceableTower>());

		// Across the creep's route at (0, 0).
		Host.MoveMouse(640, 360);
		Play.Run(0.2f);
		Assert.Equal((false, true), boxes());
		Host.Press("Cam1");
		Play.Run(0.1f);
		Assert.False(tower.GetComponent<PlaceableTower>());
		Assert.True(tower.GetComponent<TowerBehavior>().enabled);
		Assert.Equal((false, false), boxes());
		// Placement must mark every graph node inside the collider's x-z footprint unwalkable;
		// height is ignored because the nodes lie on the ground.
		Bounds b = tower.transform.FindChild("Collider").GetComponent<BoxCollider>().bounds;
		System.Func<Vector3, bool> inside = p => Mathf.Abs(p.x - b.center.x) <= b.extents.x && Mathf.Abs(p.z - b.center.z) <= b.extents.z;
		Node[] blocked = AstarPath.active.graphs[0].nodes.Where(n => inside(n.position)).ToArray();
		Assert.Equal(16, blocked.Length);
		Assert.All(blocked, n => Assert.False(n.walkable));

		CreepBehavior creep = Creeps()[0];
		// Frames run until the creep passes z = 8 or 30 s elapse, and no frame may find it inside
		// the footprint.
		for (float t = 0; creep.transform.position.z < 8 && t < 30; t += Play.FrameTime) {
			Host.Frame(Play.FrameTime);
			Assert.False(inside(creep.transform.position));
		}
		Assert.True(creep.transform.position.z >= 8);

		// A wall across the whole grid: the new path fails and the creep keeps its old one.
		AstarPath.active.UpdateGraphs(new Bounds(new Vector3(0, 0, 10.5f), new Vector3(200, 1, 1)));
		CreepBehavior.GenerateNewPaths();
		Play.Run(3);
		Assert.Equal(CreepBehavior.State.Attacking, creep.state);
		Assert.NotEqual("HP: %100", Play.Find("Goal HP(Clone)").GetComponent<TextMesh>().text);
	}
}
