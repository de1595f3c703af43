/*
 * Holds a Force and Torque vector pair set on the object.
 */
using UnityEngine;

public class ConstantForceInfo : MonoBehaviour
{
    public Vector3 Force;
    public Vector3 Torque;
}
