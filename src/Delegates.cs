using Pathfinding;
using UnityEngine;

/** Delegate signature for graph updates. */
public delegate void OnGraphDelegate (NavGraph graph);

/** Returns the next points to move towards along a path */
public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);

// Route calculated notification
public delegate void OnPathDelegate ( Path p );
/** Pathfinding Notification event. Will be called after a scan has been completed */
public delegate void OnScanDelegate (AstarPath script);
/// <summary>
/// A callback with no arguments, for plain notifications.
/// </summary>
public delegate void OnVoidDelegate ();
