/*
 * A path drawn in the editor as an ordered list of waypoint transforms (read by CreatePath).
 */
using UnityEngine;

public class PathManager : MonoBehaviour
{
    public Transform[] waypoints;
}
