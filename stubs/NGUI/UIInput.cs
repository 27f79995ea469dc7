// Stand-in for NGUI's UIInput: keeps the text, length limit, keyboard type and validator set on an input field; shows no keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public delegate char OnValidate(string text, int charIndex, char addedChar);

	// The input field being typed in, as a host that selects one sets it.
	public static UIInput selection;

	[SerializeField]
	string mValue = "";

	public int characterLimit = 0;
	public KeyboardType keyboardType = KeyboardType.Default;
	public OnValidate onValidate;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
