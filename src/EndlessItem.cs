/*
 * Holds an item's definition, its root object and an index for one scene object.
 */
using UnityEngine;

public class EndlessItem : MonoBehaviour
{
    public GameDef.EndLessItemDefine Define;
    public GameObject Root;
    public int Index;
}
