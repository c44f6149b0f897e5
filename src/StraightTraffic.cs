using UnityEngine;

public class StraightTraffic : MonoBehaviour
{
    public float speed = 10f;

    /// <summary>
    /// Drives the car straight ahead while enabled; entering the car disables it.
    /// </summary>
    void Update()
    {
        transform.position = transform.position + transform.forward * speed * Time.deltaTime;
    }
}
