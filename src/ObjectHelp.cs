/*
 * Builds a slash path by walking up parents: C under B under A gives "/A/B/C", or "B/C" relative
 * to A.
 */
using UnityEngine;

/* 对象帮助辅助类 */
public class ObjectHelp
{
    public static string GetGameObjectPath(GameObject obj, GameObject relativeTo = null)  
    {
        string path = obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            if (obj == relativeTo)
                break;
            path = obj.name + "/" + path;
        }
        if (relativeTo == null)
            path = "/" + path;
        return path;
    }

}
