/*
 * Each frame, moves this object onto the main hoodle and yaws it along the hoodle's velocity.
 */
using UnityEngine;

public class KeepSpeedAndDirection : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        Vector3 crossProduct = Vector3.Cross(Vector3.forward, EndLessGame.Instance._MainHoodle._Rigidbody.velocity);
        float degree = Vector3.Angle(Vector3.forward, EndLessGame.Instance._MainHoodle._Rigidbody.velocity);

        // Angle is unsigned, so the sign comes from the cross product: velocity along +X gives y>0
        // and +90°.
        transform.localRotation =  Quaternion.Euler(0f, crossProduct.y > 0 ? degree : -degree, 0f);
     
        transform.position =  EndLessGame.Instance._MainHoodle.GameObject.transform.position;
    }
}
