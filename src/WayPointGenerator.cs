/*
 * Stores an ordered list of waypoint transforms and draws them in the scene view as translucent
 * spheres joined by green lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPointGenerator : MonoBehaviour
{
    public enum Type
    {
        FollowWaypoints,
        ChaseThisObject
    }
    public Type type;

    public Transform target;
    public List<Transform> waypoints = new List<Transform>();

    private void OnDrawGizmos()
    {
        for (int i = 0; i < waypoints.Count; i++)
        {
            // Draw waypoints as sphere with size of 2 .
            Gizmos.color = new Color(0, 1, 1, .3f);
            // Null slots in the list are skipped rather than drawn.
            if (waypoints[i])
            {
                Gizmos.DrawSphere(waypoints[i].transform.position, 2f);
            }

            // Draw a line from one object to the next using the next index .
            if (i < waypoints.Count - 1 && waypoints[i] && waypoints[i + 1])
            {
                if (waypoints.Count > 0)
                {
                    Gizmos.color = Color.green;
                    if (i < waypoints.Count - 1)
                    {
                        Gizmos.DrawLine(waypoints[i].position, waypoints[i + 1].position);
                    }
                    // The segment from the last waypoint back to the first needs at least three
                    // entries; with four, it is drawn again on both i = 0 and i = 1.
                    if (i < waypoints.Count - 2 && waypoints[0] && waypoints[waypoints.Count - 1])
                    {
                        Gizmos.DrawLine(waypoints[waypoints.Count - 1].position, waypoints[0].position);
                    }
                }
            }
        }
    }
}
