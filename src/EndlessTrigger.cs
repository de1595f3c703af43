/*
 * Holds an endless-trigger definition together with its trigger, root object and index.
 */
using UnityEngine;


public class EndlessTrigger : MonoBehaviour
{
    public GameDef.EndLessTriggerDefine Define;
    public Trigger TriggerInst;
    public GameObject Root;
    public int Index = 0;
}
