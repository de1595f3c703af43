/*
 * Component that holds one Tweens value, and its script also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UITween : MonoBehaviour
{
	public Tweens TweenData;
}
