/*
 * Sets the Image's sprite to whatever SpriteManager.Instance.GetSprite returns for the value's
 * ToString().
 */
using UnityEngine.UI;

public class SpriteBinder : IBinder
{
	private Image _Image;

	public SpriteBinder(Image image)
	{
		_Image = image;
	}

	public void OnValueChange<T>(T value)
	{
		_Image.sprite = SpriteManager.Instance.GetSprite(value.ToString());
	}
}
