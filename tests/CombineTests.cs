/*
 * Builds small scenes of cubes under a parent that has CombineChildren, runs them for a moment and
 * checks the merged result. When the cubes use different materials, there is one new "Combined
 * mesh" object per material. When they share one material, the mesh goes onto the parent itself.
 * In both cases every source renderer ends up disabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombineTests {
	[Fact]
	public void ChildrenMergeIntoOneMeshPerMaterial() {
		GameObject parent = null;
		Material wood = new Material(), stone = new Material();
		Play.Load(() => {
			parent = Example.Child(null, "Scenery", new Vector3(10, 0, 0));
			Example.Cube(parent, "A", new Vector3(1, 0, 0), wood);
			Example.Cube(parent, "B", new Vector3(0, 0, 2), wood);
			Example.Cube(parent, "C", new Vector3(0, 1, 0), stone);
			Example.Cube(parent, "Hidden", new Vector3(0, 9, 0), wood);
			Play.Find("Hidden").renderer.enabled = false;
			parent.AddComponent<CombineChildren>();
		});
		Play.Run(0.05f);
		MeshFilter[] combined = Play.All("Combined mesh").Select(go => go.GetComponent<MeshFilter>()).ToArray();
		Assert.Equal(2, combined.Length);
		Mesh woods = combined.Single(f => f.renderer.material == wood).mesh;
		Mesh stones = combined.Single(f => f.renderer.material == stone).mesh;
		// Each cube adds 8 vertices and 36 triangle indices, so the two visible wood cubes give 16
		// and 72. The disabled Hidden cube adds nothing.
		Assert.Equal((16, 72, 8, 36), (woods.vertices.Length, woods.GetTriangles(0).Length, stones.vertices.Length, stones.GetTriangles(0).Length));
		// In the parent's space: A spans x 0.5..1.5, B z 1.5..2.5.
		Assert.Equal(0.5f, woods.vertices.Take(8).Min(v => v.x), 4);
		Assert.Equal(2.5f, woods.vertices.Skip(8).Max(v => v.z), 4);
		// The highest index is 15, the last of the 16 vertices, so B's indices were shifted past
		// A's 8 vertices.
		Assert.Equal(15, woods.GetTriangles(0).Max());
		Assert.All(new[] { "A", "B", "C", "Hidden" }, n => Assert.False(Play.Find(n).renderer.enabled));
	}

	[Fact]
	public void OneMaterialGoesOntoTheParentItself() {
		GameObject parent = null;
		Material wood = new Material();
		Play.Load(() => {
			parent = Example.Child(null, "Scenery", Vector3.zero);
			Example.Cube(parent, "A", new Vector3(1, 0, 0), wood);
			Example.Cube(parent, "B", Vector3.zero, wood);
			parent.AddComponent<CombineChildren>();
		});
		Play.Run(0.05f);
		Assert.Empty(Play.All("Combined mesh"));
		Assert.Equal(16, parent.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.True(parent.renderer.enabled);
		Assert.Same(wood, parent.renderer.material);
	}
}
