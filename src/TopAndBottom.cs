/*
 * Moves the object along its local Z between BottomZ and TopZ at MoveCoefficient units per second
 * and turns at each limit. Awake sets the starting local Z.
 */
using UnityEngine;

public class TopAndBottom : MonoBehaviour
{
    public enum TypeInst
    {
        TopToBottom,
        BottomToTop
    }

    public float TopZ;
    public float BottomZ;
    public float MoveCoefficient = 1f;
    public float StartZ = -1000f;

    public TypeInst Type;
    private void Awake()
    {
        // Exactly -1000 marks an unset start, which is then drawn at random between TopZ and
        // BottomZ.
        if(StartZ == -1000f)
        {
            StartZ = Random.Range(TopZ, BottomZ);
        }

        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, StartZ);
    }

    private void FixedUpdate()
    {
        if (Type == TypeInst.TopToBottom)
        {
            // Heading toward BottomZ lowers Z. With TopZ 5 and BottomZ 0, Z falls to 0 or one step
            // past it, then rises back to about 5.
            if (this.transform.localPosition.z > BottomZ)
            {
                this.transform.localPosition += Vector3.back * Time.deltaTime * MoveCoefficient;
            }
            else
            {
                Type = TypeInst.BottomToTop;
            }
        }
        else
        {
            if (this.transform.localPosition.z < TopZ)
            {
                this.transform.localPosition += Vector3.forward * Time.deltaTime * MoveCoefficient;
            }
            else
            {
                Type = TypeInst.TopToBottom;
            }
        }
    }
}
