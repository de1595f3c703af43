/*
 * Holds an obstacle's definition, root object, index and an integer BrokenTimes counter.
 */
using UnityEngine;

public class EndlessObstacle : MonoBehaviour
{
    public GameDef.EndLessObstacleDefine Define;
    public GameObject Root;
    public int BrokenTimes;
    public int Index;
}
