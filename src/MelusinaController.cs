/*
 * While isDiving, the object sinks straight down at diveSpeed units per second, scaled by frame
 * time.
 */
using UnityEngine;

public class MelusinaController : MonoBehaviour
{
    public bool isDiving;
    public float diveSpeed;

    void Update()
    {
        if (isDiving)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - diveSpeed * Time.deltaTime, transform.position.z);
        }
    }
}
