using UnityEngine;

public class MyWayPoint : MonoBehaviour
{
    public Transform[] waypoints;
    public float speed = 2f;

    public bool go;
    public bool reverse;

    int current;

    /// <summary>
    /// While go is set, walks toward the next waypoint, taking them last to first when reverse is
    /// set, and stops at the last one.
    /// </summary>
    void Update()
    {
        if (!go || current >= waypoints.Length)
        {
            return;
        }
        Transform target = reverse ? waypoints[waypoints.Length - 1 - current] : waypoints[current];
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target.position) < 0.01f)
        {
            current++;
        }
    }
}
