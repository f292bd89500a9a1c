/*
 * Each frame, copies the tracked object's x onto this object, keeping its own y and z.
 */
using UnityEngine;

public class TrackMove : MonoBehaviour
{
    public GameObject TrackObject;

    void Update()
    {
        if (TrackObject != null)
        {
            gameObject.transform.position = new Vector3(TrackObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        }
    }
}
