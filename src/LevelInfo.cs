/*
 * Per-level data: two pass-score values and MaxStep, which defaults to 3.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public int FirstPassScore ;
    public int NormalPassScore ;
    public int MaxStep = 3;
}
