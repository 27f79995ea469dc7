/*
 * Reversible byte scrambling with two keys. Encrypting XORs each byte with the UTF-8 bytes of
 * key1, repeated as needed. It then rotates each byte left by the octal digits of key2, also
 * repeated. Decrypting rotates right first and then XORs, undoing the steps in reverse order. A
 * null key1 skips the XOR step and a key2 of zero skips the rotation. Instance methods call the
 * static ones with the stored keys, and the file helpers read or write whole files around them.
 */
using System.IO;
using System.Text;

public class Crypt
{
	public string Key1 { get; protected set; }
	public uint Key2 { get; protected set; }

	public Crypt(string key1, uint key2)
	{
		Key1 = key1;
		Key2 = key2;
	}

	public byte[] DecryptBuffer(byte[] bytes)
	{
		return DecryptBuffer(bytes, Key1, Key2);
	}

	public string DecryptText(byte[] bytes)
	{
		return DecryptText(bytes, Key1, Key2);
	}

	public byte[] EncryptBuffer(byte[] src)
	{
		return EncryptBuffer(src, Key1, Key2);
	}

	public byte[] EncryptText(string text)
	{
		return EncryptText(text, Key1, Key2);
	}

	public void EncryptTextToFile(string path, string text)
	{
		File.WriteAllBytes(path, EncryptText(text));
	}

	public string DecryptTextFromFile(string path)
	{
		return DecryptText(File.ReadAllBytes(path));
	}

	public void EncryptBufferToFile(string path, byte[] bytes)
	{
		File.WriteAllBytes(path, EncryptBuffer(bytes));
	}

	public byte[] DecryptBufferFromFile(string path)
	{
		return DecryptBuffer(File.ReadAllBytes(path));
	}

	public void EncryptFile(string from, string to)
	{
		EncryptBufferToFile(to, File.ReadAllBytes(from));
	}

	public void DecryptFile(string from, string to)
	{
		File.WriteAllBytes(to, DecryptBufferFromFile(from));
	}

	/// <summary>
	/// Works in place; byte i uses key byte i mod key length. Applying XOR twice gives back the
	/// input, so encryption and decryption share this step.
	/// </summary>
	private static void flipBuffer(byte[] bytes, byte[] keyBuff)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			byte flip = getByte(keyBuff, i);
			bytes[i] = (byte)(bytes[i] ^ flip);
		}
	}

	/// <summary>
	/// Works in place with the same repeating key; the direction chosen is the only difference
	/// between the two uses.
	/// </summary>
	private static void rotateBuffer(byte[] bytes, byte[] keyBuff, bool toLeft)
	{
		System.Func<byte, byte, byte> rotate;
		if (toLeft)
		{
			rotate = rotateLeft;
		}
		else
		{
			rotate = rotateRight;
		}
		for (int i = 0; i < bytes.Length; i++)
		{
			byte flip = getByte(keyBuff, i);
			bytes[i] = rotate(bytes[i], flip);
		}
	}

	/// <summary>
	/// Shift amounts are octal digits, so they lie between 0 and 7, and 0 leaves a byte unchanged.
	/// Example: rotateLeft(0x81, 1) gives 0x03, and rotateRight(0x03, 1) gives 0x81 again.
	/// </summary>
	private static byte rotateLeft(byte t, byte n) { return (byte)((t << n) | (t >> (8 - n))); }
	private static byte rotateRight(byte t, byte n) { return (byte)((t >> n) | (t << (8 - n))); }

	private static byte getByte(byte[] buff, int index)
	{
		int idx = index % buff.Length;
		return buff[idx];
	}

	private static byte[] createKeyBuffer(string key)
	{
		return Encoding.UTF8.GetBytes(key);
	}

	private static byte[] createOctetKeyBuffer(uint key)
	{
		// Digits of key2 in base 8, e.g. 83 gives "123", which becomes the shift amounts {1, 2,
		// 3}.
		string octets = System.Convert.ToString(key, 8);
		byte[] buff = new byte[octets.Length];
		for (int i = 0; i < octets.Length; i++)
		{
			buff[i] = (byte)(octets[i] - '0');
		}
		return buff;
	}

	public static byte[] DecryptBuffer(byte[] src, string key1, uint key2)
	{
		// The input is copied, so the caller's array is left unchanged.
		byte[] dst = new byte[src.Length];
		src.CopyTo(dst, 0);
		// Rotating right comes before the XOR, the reverse of the order EncryptBuffer uses;
		// swapping these steps would not give back the plaintext.
		if (key2 != 0)
		{
			byte[] keyBuff = createOctetKeyBuffer(key2);
			rotateBuffer(dst, keyBuff, false);
		}
		if (key1 != null)
		{
			byte[] keyBuff = createKeyBuffer(key1);
			flipBuffer(dst, keyBuff);
		}
		return dst;
	}

	public static string DecryptText(byte[] src, string key1, uint key2)
	{
		byte[] bytes = DecryptBuffer(src, key1, key2);
		return Encoding.UTF8.GetString(bytes);
	}

	public static byte[] EncryptBuffer(byte[] src, string key1, uint key2)
	{
		byte[] dst = new byte[src.Length];
		// Encryption copies the input in the same way and then applies XOR followed by a left
		// rotation.
		src.CopyTo(dst, 0);
		if (key1 != null)
		{
			byte[] keyBuff = createKeyBuffer(key1);
			flipBuffer(dst, keyBuff);
		}
		if (key2 != 0)
		{
			byte[] keyBuff = createOctetKeyBuffer(key2);
			rotateBuffer(dst, keyBuff, true);
		}
		return dst;
	}

	public static byte[] EncryptText(string text, string key1, uint key2)
	{
		byte[] textBuffer = Encoding.UTF8.GetBytes(text);
		return EncryptBuffer(textBuffer, key1, key2);
	}

	public static void EncryptTextToFile(string path, string text, string key1, uint key2)
	{
		File.WriteAllBytes(path, EncryptText(text, key1, key2));
	}

	public static string DecryptTextFromFile(string path, string key1, uint key2)
	{
		return DecryptText(File.ReadAllBytes(path), key1, key2);
	}

	public static void EncryptBufferToFile(string path, byte[] bytes, string key1, uint key2)
	{
		File.WriteAllBytes(path, EncryptBuffer(bytes, key1, key2));
	}

	public static byte[] DecryptBufferFromFile(string path, string key1, uint key2)
	{
		return DecryptBuffer(File.ReadAllBytes(path), key1, key2);
	}

	public static void EncryptFile(string from, string to, string key1, uint key2)
	{
		EncryptBufferToFile(to, File.ReadAllBytes(from), key1, key2);
	}

	public static void DecryptFile(string from, string to, string key1, uint key2)
	{
		File.WriteAllBytes(to, DecryptBufferFromFile(from, key1, key2));
	}
}
