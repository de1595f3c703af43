/*
 * Writes each value's ToString() into the Text; for example, 42 shows as "42".
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBinder : IBinder
{
	private Text _Text;

	public TextBinder(Text text)
	{
		_Text = text;
	}

	public void OnValueChange<T>(T value)
	{
		_Text.text = value.ToString();
	}
}
