// Stand-in for the mesh-combining helper of the engine's standard assets: merges mesh parts into
// one mesh. No triangle strips are made; the flag only changes how the same triangles are stored.
using UnityEngine;

public class MeshCombineUtility {
	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// One new mesh: every instance's vertices moved by its matrix, and the triangles of its
	// submesh re-indexed to them.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		int vertexCount = 0, indexCount = 0;
		foreach (MeshInstance c in combines) {
			vertexCount += c.mesh.vertices.Length;
			indexCount += c.mesh.GetTriangles(c.subMeshIndex).Length;
		}
		Vector3[] vertices = new Vector3[vertexCount];
		int[] triangles = new int[indexCount];
		int v = 0, t = 0;
		foreach (MeshInstance c in combines) {
			foreach (int index in c.mesh.GetTriangles(c.subMeshIndex)) {
				triangles[t++] = index + v;
			}
			foreach (Vector3 p in c.mesh.vertices) {
				vertices[v++] = c.transform.MultiplyPoint(p);
			}
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices;
		mesh.SetTriangles(triangles, 0);
		return mesh;
	}
}
