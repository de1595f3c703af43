/*
 * Keeps an Image and meets the IBinder contract for it.
 */
using UnityEngine.UI;

public class BorderBinder : IBinder
{
	private Image _Image;

	public BorderBinder(Image image)
	{
		_Image = image;
	}

	public void OnValueChange<T>(T value)
	{
	}
}
