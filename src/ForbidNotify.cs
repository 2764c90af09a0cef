/*
 * Holds a forbidObject transform, falling back on Awake to the child named "Plane_01" when
 * unassigned.
 */
using UnityEngine;

public class ForbidNotify : MonoBehaviour {
    public Transform forbidObject;
    void Awake()
    {
        if (forbidObject == null) {
            forbidObject = transform.FindChild("Plane_01");
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
