/*
 * Parses each value's ToString() as a float for the Slider; for example, int 3 gives 3f.
 */
using UnityEngine.UI;

public class SliderBinder : IBinder
{
	private Slider _Slider;

	public SliderBinder(Slider slider)
	{
		_Slider = slider;
	}

	public void OnValueChange<T>(T newValue)
	{
		// We don't need animation
		_Slider.value = float.Parse(newValue.ToString());
	}
}
