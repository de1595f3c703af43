/*
 * Holds a public, serialized list of level game objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class InspectorList : MonoBehaviour
{
    public List<GameObject> LevelList = new List<GameObject>();
}
