/*
 * Moves the object along world X between LeftX and RightX at MoveCoefficient units per second and
 * reverses at each limit. Awake sets the starting X.
 */
using UnityEngine;

public class LeftAndRight : MonoBehaviour
{
    public enum TypeInst
    {
        LeftToRight,
        RightToLeft
    }

    public float LeftX;
    public float RightX;
    public float MoveCoefficient = 1f;
    public float StartX = -1000f;

    public TypeInst Type;
    private void Awake()
    {
        // A StartX near -1000 means no start was set, so one is picked at random between the
        // limits; with LeftX 2 and RightX 6, the start falls between 2 and 6.
        if(StartX > -1001f && StartX < -999f)
        {
            StartX = Random.Range(LeftX, RightX);
        }

        this.transform.position = new Vector3(StartX, this.transform.position.y, this.transform.position.z);
    }

    private void FixedUpdate()
    {
        if(Type == TypeInst.LeftToRight)
        {
            if(this.transform.position.x < RightX)
            {
                // In FixedUpdate, Time.deltaTime is the fixed step. The object can pass RightX by
                // up to one step before it turns.
                this.transform.position += Vector3.right * Time.deltaTime * MoveCoefficient;
            }
            else
            {
                Type = TypeInst.RightToLeft;
            }
        }
        else
        {
            if(this.transform.position.x > LeftX)
            {
                this.transform.position += Vector3.left * Time.deltaTime * MoveCoefficient;
            }
            else
            {
                Type = TypeInst.LeftToRight;
            }
        }
    }
}
