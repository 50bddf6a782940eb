/*
 * Checks rule components in isolation: HealthAndStatus damage with resistance, its percent label
 * and death; the trigger colliders and per-hit damage that AggressiveCreature derives from its
 * range and speed settings; and how labels and tooltips are placed on screen. Small subclasses
 * override or expose protected members so each rule can be driven directly.
 */
using UnityEngine;
using Xunit;

public class RuleTests {
	class Armored : HealthAndStatus {
		protected override float GetDamageResistance() { return 0.5f; }
	}

	class Attacker : AggressiveCreature {
		/// <summary>
		/// Exposes the protected damage calculation so its result can be checked against the
		/// settings.
		/// </summary>
		public float Hit() { return CalculateAttackDamage(); }
	}

	[Fact]
	public void HealthTakesResistedDamageShowsItsPercentAndDies() {
		Armored unit = null;
		Play.Load(() => {
			Example.Camera(Vector3.zero, Quaternion.identity);
			unit = Example.Child(null, "Unit", Vector3.zero).AddComponent<Armored>();
			Example.Label(unit.gameObject, "Health", Vector3.up, "");
		});
		Play.Run(0.05f);
		unit.TakeDamage(41);
		unit.TakeDamage(-50);
		// With half resistance the 41-point hit removes 20.5, and the expected 79.5 shows that the
		// negative hit changed nothing; the label drops the fraction.
		Assert.Equal(79.5f, unit.hitPoints);
		Assert.Equal("79%", unit.GetComponentInChildren<TextMesh>().text);
		unit.TakeDamage(200);
		Play.Run(0.05f);
		// Death shows only after frames run: the object is gone once the next 0.05 s has played.
		Assert.False(unit);
	}

	[Fact]
	public void AttackTriggerAndDamageFollowTheSettings() {
		Attacker far = null, near = null;
		Play.Load(() => {
			far = Example.Child(null, "Far", Vector3.zero).AddComponent<Attacker>();
			far._attackRange = AggressiveCreature.AttackRange.Long;
			far._attackRate = AggressiveCreature.AttackSpeed.Fast;
			GameObject go = Example.Child(null, "Near", new Vector3(50, 0, 0));
			BoxCollider box = Example.Child(go, "Collider", Vector3.zero).AddComponent<BoxCollider>();
			box.size = new Vector3(1, 2, 1);
			box.center = new Vector3(0, 1, 0);
			near = go.AddComponent<Attacker>();
			near._attackRange = AggressiveCreature.AttackRange.VeryShort;
			near._attackRate = AggressiveCreature.AttackSpeed.Continuous;
		});
		Host.Frame(0.1f);
		SphereCollider sphere = far.GetComponent<SphereCollider>();
		Assert.True(sphere.isTrigger);
		Assert.Equal(30, sphere.radius);
		BoxCollider trigger = near.GetComponent<BoxCollider>();
		Assert.True(trigger.isTrigger);
		// Near already has a 1x2x1 child collider, and the trigger it gains must be 3 wide and 3
		// deep while keeping the child's height and centre.
		Assert.Equal((3f, 2f, 3f, 1f), (trigger.size.x, trigger.size.y, trigger.size.z, trigger.center.y));
		// Low is 20 a second: Fast hits every 0.25 s, Continuous by frame time.
		Assert.Equal(5, far.Hit());
		// The last frame lasted 0.1 s, so the continuous attack deals 20 × 0.1 = 2.
		Assert.Equal(2, near.Hit(), 3);
	}

	[Fact]
	public void LabelsFaceTheCameraAndTooltipsStayOnScreen() {
		GameObject label = null;
		Play.Load(() => {
			Example.Camera(new Vector3(10, 5, 0), Quaternion.identity);
			label = Example.Label(null, "Label", Vector3.zero, "Hi");
			label.transform.rotation = Quaternion.Euler(30, 0, 40);
			Example.CommandGui().guiSkin = null;
		});
		Host.MoveMouse(1279, 2);
		GuiUtils.ShowTooltip("A long tooltip", new GUIStyle());
		Host.MoveMouse(2, 718);
		GuiUtils.ShowTooltip("Top left", new GUIStyle());
		Host.Frame(Play.FrameTime);

		// The label must turn to face the camera, overriding the rotation it was given at load.
		Vector3 e = label.transform.eulerAngles;
		Assert.Equal(0, e.x, 2);
		Assert.Equal(270, e.y, 2);
		Assert.Equal(0, e.z, 2);
		Rect corner = Host.controls.Find(c => c.text == "A long tooltip").rect;
		// Tooltips stay at least 5 pixels inside the screen edges: the one shown at the far right
		// and bottom edge is pulled in, and the top-left one lands at (5, 5).
		Assert.True(corner.x + corner.width <= 1275 && corner.y + corner.height <= 715);
		Rect topLeft = Host.controls.Find(c => c.text == "Top left").rect;
		Assert.Equal((5f, 5f), (topLeft.x, topLeft.y));

		// The tower bar without a skin falls back to the default one for its tooltip.
		Rect archer = Host.controls.Find(c => c.tooltip == "Archer").rect;
		// Mouse y counts from the bottom of the screen and control rects count from the top, so
		// 720 minus the rect's y converts between them; the 5-pixel offsets put the mouse inside
		// the button.
		Host.MoveMouse(archer.x + 5, 720 - archer.y - 5);
		Host.Frame(Play.FrameTime);
		Assert.Contains(Host.controls, c => c.kind == "Label" && c.text == "Archer");
	}
}
