/*
 * Small helpers the panels share: parenting and clearing children, the unlocked-skin bit mask, a
 * pointer-over-UI check, a weighted draw and a rolling number label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Utility
{
    /// <summary>
    /// Puts child under parent, keeping its world position unless worldPositionStays is false.
    /// </summary>
    public static GameObject AddChild(Transform parent, GameObject child, bool worldPositionStays = true)
    {
        child.transform.SetParent(parent, worldPositionStays);
        return child;
    }

    public static void ClearChild(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sets bit id of the mask; ids stay below 32.
    /// </summary>
    public static int AddBinary(int mask, int id)
    {
        return mask | (1 << id);
    }

    public static bool CompareBinary(int mask, int id)
    {
        return (mask & (1 << id)) != 0;
    }

    public static bool IsPointerOverUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Draws an index with chances in proportion to the weights.
    /// </summary>
    public static int RandomByProbability(List<float> probabilities)
    {
        float sum = 0f;
        for (int i = 0; i < probabilities.Count; i++)
        {
            sum += probabilities[i];
        }
        float draw = Random.value * sum;
        for (int i = 0; i < probabilities.Count; i++)
        {
            if (draw < probabilities[i])
            {
                return i;
            }
            draw -= probabilities[i];
        }
        return probabilities.Count - 1;
    }

    /// <summary>
    /// Counts the label from one number to the other over the given seconds.
    /// </summary>
    public static IEnumerator RollingIntLabel(Text label, int from, int to, float seconds)
    {
        float start = Time.time;
        label.text = from.ToString();
        while (Time.time - start < seconds)
        {
            label.text = ((int)Mathf.Lerp(from, to, (Time.time - start) / seconds)).ToString();
            yield return null;
        }
        label.text = to.ToString();
    }
}
