/*
 * Each frame, tilts the object toward angles from the horizontal and vertical input axes, up to
 * tiltAngle degrees, easing there by Slerp scaled by smooth.
 */
using UnityEngine;

public class RoateTest : MonoBehaviour {
    public float smooth = 2.0f;
    public float tiltAngle = 60.0f;

    // Update is called once per frame
    void Update()
    {
        // 使用四元数 
        float tiltAroundZ = Input.GetAxis("Horizontal") * tiltAngle;
        float tiltAroundX = Input.GetAxis("Vertical") * tiltAngle;

        Quaternion target = Quaternion.Euler(tiltAroundX, 0, tiltAroundZ);

        // 逐渐旋转过去 
       this.transform.rotation = Quaternion.Slerp(this.transform.rotation, target, Time.deltaTime * smooth);
    }
   
}
