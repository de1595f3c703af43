/*
 * Writes each bound value's ToString() into the InputField's text; for example, 7 shows as "7".
 */
using UnityEngine.UI;

public class InputFieldBinder : IBinder
{
	private InputField _InputField;

	public InputFieldBinder(InputField inputField)
	{
		_InputField = inputField;
	}

	public void OnValueChange<T>(T value)
	{
		_InputField.text = value.ToString();
	}
}
