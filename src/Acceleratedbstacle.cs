/*
 * Holds an AddSpeed value on whatever object carries this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Acceleratedbstacle : MonoBehaviour
{
    public float AddSpeed;
}
