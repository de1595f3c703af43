/*
 * Spins the object about the Y axis on each physics step at MoveCoefficient degrees per second,
 * one way for CLW and the opposite way for CCW.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public enum TypeInst
    {
        CLW,
        CCW
    }

    public float MoveCoefficient = 1f;
    public TypeInst Type;

    private void FixedUpdate()
    {
        if(Type == TypeInst.CLW)
        {
            this.transform.Rotate(Vector3.up * Time.deltaTime * MoveCoefficient);
        }
        else
        {
            this.transform.Rotate(Vector3.down * Time.deltaTime * MoveCoefficient);
        }
    }
}
