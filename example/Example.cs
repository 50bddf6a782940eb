// The start: does what the engine's scene loader and player do. Builds the game's two scenes in
// code, as their scene files would hold them (blank placeholder art), loads one, then reads input
// commands from standard input and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Example {
	/// <summary>
	/// Each click, type or press runs one frame of this length afterwards, which is 1/60 s or about
	/// 0.0167 s.
	/// </summary>
	const float FrameTime = 1 / 60f;

	public static void Main(string[] args) {
		Host.SetScreen(1280, 720);
		Host.AddScene("Menu", BuildMenu);
		Host.AddScene("Sandbox", BuildSandbox);
		// The first argument names the scene to load, and "Menu" is used when there is none.
		Host.LoadScene(args.Length > 0 ? args[0] : "Menu");
		string line;
		// Stops at the end of standard input, or as soon as Host.quit is set. Blank lines are
		// skipped.
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) Command(line.Trim());
		}
	}

	// wait S, move X Y, click X Y, click TEXT, type TEXT, press NAME, show.
	static void Command(string line) {
		Console.WriteLine("> " + line);
		// Splitting at the first space only keeps the rest whole, so "click Start Game" and "type
		// two words" keep their spaces.
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] xy = rest.Split(' ');
		float x = 0, y = 0;
		// Exactly two numbers make a point. Invariant culture makes "0.5" parse in every locale.
		// Any other text goes to the text-matching click.
		bool point = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		switch (words[0]) {
			case "wait":
				// A missing or non-numeric duration makes float.Parse throw, which ends the
				// program.
				Host.Run(float.Parse(rest, CultureInfo.InvariantCulture), FrameTime);
				break;
			case "move":
				Host.MoveMouse(x, y);
				break;
			case "click":
				if (point) {
					Host.Click(x, y);
				} else if (!Host.Click(rest)) {
					Console.WriteLine("No control drawn with text " + rest);
					break;
				}
				Host.Frame(FrameTime);
				break;
			case "type":
				// The two characters \b on the command line become a backspace character, so a
				// command line can delete text.
				Host.Type(rest.Replace("\\b", "\b"));
				Host.Frame(FrameTime);
				break;
			case "press":
				Host.Press(rest);
				Host.Frame(FrameTime);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// Lists the recorded controls first, then every object. A missing or destroyed TextMesh or
	/// Animation tests false and prints nothing.
	/// </summary>
	static void Show() {
		foreach (Host.Control c in Host.controls) {
			string tip = string.IsNullOrEmpty(c.tooltip) ? "" : " tooltip \"" + c.tooltip + "\"";
			Console.WriteLine("  " + c.kind + " \"" + c.text + "\"" + tip + " " + c.rect + (c.enabled ? "" : " disabled"));
		}
		foreach (GameObject go in Host.Objects()) {
			TextMesh text = go.GetComponent<TextMesh>();
			Animation animation = go.GetComponent<Animation>();
			Console.WriteLine("  " + go.name + " " + go.transform.position + (go.active ? "" : " inactive") + (text ? " \"" + text.text + "\"" : "")
				+ (animation && animation.clip ? " playing " + animation.clip.name : ""));
		}
	}

	public static void BuildMenu() {
		Camera(new Vector3(0, 1, -10), Quaternion.identity);
		MainMenu menu = new GameObject("Main Menu").AddComponent<MainMenu>();
		menu._guiSkin = Skin("SmallButton");
		menu._backdrop = new Texture2D(1280, 720);
	}

	public static void BuildSandbox() {
		Goal goal = Battlefield();
		// The spawn is at z = -40 and the goal at z = 35, so creeps start 75 units from it.
		Transform spawn = Child(null, "Spawn", new Vector3(0, 0, -40)).transform;
		CreepBehavior creep = Creep("Creep");

		Level level = new Level("Sandbox");
		level.goal = goal;
		// NewWave takes the offset before the count. These three waves give 3, 3 and 2 creeps.
		level.waves = new List<Wave> {
			NewWave(creep, spawn, Wave.Pattern.Line, Wave.Trigger.WithPrevious, 2, 3),
			NewWave(creep, spawn, Wave.Pattern.Cluster, Wave.Trigger.AfterPrevious, 4, 3),
			NewWave(creep, spawn, Wave.Pattern.Single, Wave.Trigger.AfterPreviousDefeated, 2, 2),
		};
		new GameObject("City").AddComponent<City>().levels = new List<Level> { level };

		CommandGui();

		GameObject scenery = Child(null, "Scenery", new Vector3(-30, 0, 20));
		// Both trees share one bark material.
		Material bark = new Material(), stone = new Material();
		Cube(scenery, "Tree", new Vector3(0, 1, 0), bark);
		Cube(scenery, "Tree", new Vector3(3, 1, 2), bark);
		Cube(scenery, "Boulder", new Vector3(-3, 0.5f, 1), stone);
		scenery.AddComponent<CombineChildren>();
	}

	// The camera looks straight down from 80 units: 7.8 pixels a unit, x right and z up on screen.
	// A ground of 100 x 100 units with its A* grid, a rock at (20, 0) and the goal at (0, 35).
	public static Goal Battlefield() {
		Camera(new Vector3(0, 80, 0), Quaternion.Euler(90, 0, 0));
		// A 1-unit-high ground centred at y = -0.5 has its top at y = 0.
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), Utils.UserLayers.Ground);
		// The rock spans x 17..23, y 0..2 and z -3..3.
		Box("Rock", new Vector3(20, 1, 0), new Vector3(6, 2, 6), Utils.UserLayers.Obstacles);
		new GameObject("A*").AddComponent<AstarPath>();
		Goal goal = Child(null, "Goal", new Vector3(0, 0, 35)).AddComponent<Goal>();
		// Objects made inside Host.Prefab are flagged as prefabs, because GameObject reads
		// Host._buildingPrefab.
		goal._hpPrefab = Host.Prefab(() => Label(null, "Goal HP", Vector3.zero, "HP: %100"));
		return goal;
	}

	// A creep prefab with a box collider and a health label.
	public static CreepBehavior Creep(string name) {
		return Host.Prefab(() => {
			GameObject c = new GameObject(name);
			BoxCollider box = c.AddComponent<BoxCollider>();
			box.size = new Vector3(1, 2, 1);
			// With size 2 and centre at y = 1, the box spans y 0..2. The health label at 2.5 sits
			// above it.
			box.center = new Vector3(0, 1, 0);
			Label(c, "Health", new Vector3(0, 2.5f, 0), "100%");
			CreepBehavior behavior = c.AddComponent<CreepBehavior>();
			behavior._attackRange = AggressiveCreature.AttackRange.VeryShort;
			return behavior;
		});
	}

	// The tower toolbar with its three towers.
	public static GameCommandGui CommandGui() {
		GameCommandGui gui = new GameObject("Command GUI").AddComponent<GameCommandGui>();
		gui.guiSkin = Skin("ThumbnailButton", "LightBox", "Tooltip");
		gui.archerTexture = new Texture2D(64, 64);
		gui.axTexture = new Texture2D(64, 64);
		gui.javelinTexture = new Texture2D(64, 64);
		Projectile arrow = Arrow();
		gui.archerTower = Tower("Archer", arrow);
		// The Ax Thrower gets no projectile, and the Archer and Javelin towers share one arrow
		// prefab.
		gui.axTower = Tower("Ax Thrower", null);
		gui.javelinTower = Tower("Javelin Thrower", arrow);
		return gui;
	}

	public static Projectile Arrow() {
		return Host.Prefab(() => {
			SphereCollider ball = new GameObject("Arrow").AddComponent<SphereCollider>();
			// Physics.Step skips pairs where neither collider is a trigger. The creep's box is not
			// a trigger, so the arrow must be one.
			ball.isTrigger = true;
			ball.radius = 0.3f;
			return ball.gameObject.AddComponent<Projectile>();
		});
	}

	// A tower: RedBox, GreenBox, a Collider box, a state label and two units.
	public static TowerBehavior Tower(string name, Projectile projectile) {
		return Host.Prefab(() => {
			GameObject t = new GameObject(name);
			t.layer = (int)Utils.UserLayers.Towers;
			Child(t, "RedBox", Vector3.zero);
			Child(t, "GreenBox", Vector3.zero);
			BoxCollider box = Child(t, "Collider", Vector3.zero).AddComponent<BoxCollider>();
			box.size = new Vector3(3, 3, 3);
			// The 3-unit box spans y 0..3, the units stand at y = 3, and the label sits at 4.5.
			box.center = new Vector3(0, 1.5f, 0);
			Label(t, "State", new Vector3(0, 4.5f, 0), "");
			for (int i = 0; i < 2; i++) {
				// Unit x positions are -0.5 and 0.5. Only the first unit gets the projectile.
				GameObject u = Child(t, "Unit", new Vector3(i - 0.5f, 3, 0));
				TowerUnit unit = u.AddComponent<TowerUnit>();
				unit.projectile = i == 0 ? projectile : null;
				Animation animation = u.AddComponent<Animation>();
				unit.idleCombatAnimation = Clip(animation, "IdleCombat");
				unit.attackAnimation = Clip(animation, "Attack");
			}
			TowerBehavior tower = t.AddComponent<TowerBehavior>();
			tower._DPS = AggressiveCreature.Damage.VeryHigh;
			tower._attackRange = AggressiveCreature.AttackRange.Medium;
			return tower;
		});
	}

	public static Wave NewWave(CreepBehavior creep, Transform spawn, Wave.Pattern pattern, Wave.Trigger trigger, float offset, int count) {
		Wave wave = new Wave();
		wave.creepType = creep;
		wave.spawnPoint = spawn;
		wave.pattern = pattern;
		wave.trigger = trigger;
		wave.tiggerTimeOffset = offset;
		wave.numCreeps = count;
		return wave;
	}

	public static void Camera(Vector3 position, Quaternion rotation) {
		GameObject cam = Child(null, "Main Camera", position);
		cam.transform.rotation = rotation;
		cam.AddComponent<Camera>();
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		// Set after parenting, because the parent setter keeps the world position. The local
		// position then counts from the parent.
		go.transform.localPosition = localPosition;
		return go;
	}

	public static void Box(string name, Vector3 position, Vector3 size, Utils.UserLayers layer) {
		GameObject go = Child(null, name, position);
		go.layer = (int)layer;
		go.AddComponent<BoxCollider>().size = size;
	}

	public static GameObject Label(GameObject parent, string name, Vector3 localPosition, string text) {
		GameObject go = Child(parent, name, localPosition);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<TextBillboard>();
		return go;
	}

	static AnimationClip Clip(Animation animation, string name) {
		AnimationClip clip = new AnimationClip();
		animation.AddClip(clip, name);
		return clip;
	}

	public static GUISkin Skin(params string[] styles) {
		GUISkin skin = new GUISkin();
		skin.customStyles = Array.ConvertAll(styles, s => new GUIStyle { name = s });
		return skin;
	}

	// A unit cube, its material the placeholder art.
	public static void Cube(GameObject parent, string name, Vector3 localPosition, Material material) {
		GameObject go = Child(parent, name, localPosition);
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[8];
		// Bits 0, 1 and 2 of i give x, y and z. For example, vertex 5 is (0.5, -0.5, 0.5).
		for (int i = 0; i < 8; i++) mesh.vertices[i] = new Vector3(i % 2 - 0.5f, i / 2 % 2 - 0.5f, i / 4 - 0.5f);
		// Twelve triangles, two for each face of the cube.
		mesh.SetTriangles(new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 }, 0);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().material = material;
	}
}
