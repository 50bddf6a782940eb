using Pathfinding;
using UnityEngine;

#region Enum Declarations
/** Sets how paths are handled by A*.
 * \see #pathLog
 * \see #AstarPath.pathLog
 */
public enum PathLog {
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
}
#endregion

namespace Pathfinding {
	
	/** Collider type for \link Pathfinding.NRaycastModifier NRaycastModifier \endlink.
	 * \astarpro */
	public enum ColliderType {
		/** Sphere Collider */
		Sphere,
		/** Capsule Collider */
		Capsule,
		/** Ray Collider */
		Ray
	}

	/** Ray casting direction mode for \link Pathfinding.NRaycastModifier NRaycastModifier \endlink.
	 *	\astarpro */
	public enum RayDirection {
		/// <summary>
		/// Both casts in both directions.
		/// </summary>
		Up, Down, Both
	}

	/** Which kinds of path data a modifier takes or produces */
	[System.Flags]
	public enum ModifierData {
		/// <summary>
		/// All is -1, so every bit is set and it overlaps any combination. None is 0 and overlaps
		/// nothing.
		/// </summary>
		All = -1,
		StrictNodePath = 1,
		NodePath = 2,
		StrictVectorPath = 4,
		VectorPath = 8,
		Original = 16,
		None = 0,
		/// <summary>
		/// Nodes is 1 | 2 = 3 and Vector is 4 | 8 = 12. Test them with bitwise AND rather than
		/// equality.
		/// </summary>
		Nodes = StrictNodePath | NodePath,
		Vector = StrictVectorPath | VectorPath
	}

	/** Priority levels for nearest node queries */
	public enum NearestNodePriority {
		/// <summary>
		/// A lower value means a higher priority: ReallyHigh is 0 and ReallyLow is 20. The steps
		/// are uneven, so compare values rather than counting levels.
		/// </summary>
		ReallyLow = 20,
		Low = 8,
		Normal = 5,
		High = 1,
		ReallyHigh = 0
	}

	/** Number of neighbours a node connects to */
	public enum NumNeighbours {
		/// <summary>
		/// Four links only straight neighbours; Eight adds the diagonals.
		/// </summary>
		Four,
		Eight
	}
	
	/** Navmesh interface.
	 * \astarpro */
	public interface INavmesh {
		/// <summary>
		/// Vertices are stored as Int3 integer coordinates.
		/// </summary>
		Int3[] vertices {
			get;
			set;
		}
		/// <summary>
		/// The bounding box tree is used to look up nodes by position.
		/// </summary>
		BBTree bbTree {
			get;
			set;
			}
	}

	/** Interface for path modifiers */
	public interface IPathModifier {
	
		/** Lower priority modifiers are executed before higher priority ones (or at the same time but before). 
		 * Modifiers are executed in priority order */
		int Priority {
			get;
			set;
		}
		
		/// <summary>
		/// input is the path data the modifier reads and output what it writes, as ModifierData
		/// flags.
		/// </summary>
		ModifierData input { get; }
		ModifierData output { get; }
	
		/** Called on an original path before any modifiers are applied.
		 * Verify compatibility with the original path here.
		 * \astarpro */
		void ApplyOriginal (Path p);
	
		/** Called when a path is searched. Usually the final path from the target node to the seed node is returned.
		 * A modify function can change the path, usually it sets p.path (generic path, a list of nodes) or p.vectorPath (a list of Int3, also generic).
		 * \astarpro \note The Apply function for the PathModifier will be called on all path modifiers after the path has been calculated */
		void Apply ( Path p, ModifierData source );
	
		void PreProcess (Path p);
	}

	/** Interface for graphs which consist of nodes and connections */
	public interface ISerializableGraph : ISerializableObject {
		void SerializeNodes(Node[] nodes, AstarSerializer serializer);
		void DeSerializeNodes(Node[] nodes, AstarSerializer serializer);
		Node[] CreateNodes(int num);
	}
	
	public interface ISerializableGraphEditor {
		void SerializeSettings (NavGraph target, AstarSerializer serializer);
		void DeSerializeSettings ( NavGraph target, AstarSerializer serializer);
	}
	public interface ISerializableObject {
		void SerializeSettings(AstarSerializer serializer);
		void DeSerializeSettings(AstarSerializer serializer);
	}

	/** Interface for graphs which supports linecasts.
	 * Mostly recast and navmesh graphs should implement this.
	 * Not graphs such as grid graphs (but not exclusively).
	 * \astarpro
	 */
	public interface IRaycastableGraph {
		/** Linecast between two points.
		 * \returns If anything was hit. False if nothing was hit */
		bool Linecast (Vector3 start, Vector3 end);


		/** Linecast between points with previous hint information; if applicable.
		 * \see Linecast
		 * \param hint Used to optimize consecutive checks. May be null.
		 * \returns If anything was hit. False if nothing was hit
		 */
		bool Linecast (Vector3 start, Vector3 end, Node hint);

		/** Linecast between points.
		 * \param hint Used to optimize consecutive checks. May be null.
		 * \param hit Contains info on what was hit, see GraphHitInfo
		 */
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}
}
