/*
 * Each frame, this object turns to face the first object tagged Spot, keeping its last target when
 * none is found.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {

    public Transform ToLookAt;
    void Start()
    {
        ToLookAt = GameObject.FindWithTag("Spot").transform;
    }

    void Update()
    {
        if (GameObject.FindWithTag("Spot") != null)
            ToLookAt = GameObject.FindWithTag("Spot").transform;
        transform.LookAt(ToLookAt);
    }
}
