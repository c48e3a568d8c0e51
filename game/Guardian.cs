using System;
using System.Text;

/// <summary>
/// The licence-key check. A key is 24 hex digits (either case), typed in groups of Spacing
/// digits joined by "-". The first 12 digits are the body (6 bytes); the last 12 are the check
/// part: Fnv1A of the body bytes followed by the base key's 4 bytes (low byte first), as 8 hex
/// digits, then Adler of the same bytes, as 4 hex digits.
/// </summary>
public static class Guardian
{
	// Length of the groups a typed key is split into by "-".
	public static int Spacing = 6;

	private const int BODY_DIGITS = 12;
	private const int CHECK_DIGITS = 12;

	private static uint[] m_BaseKeys = new uint[0];
	private static IHash m_Hash = new Fnv1A();
	private static IChecksum16 m_Checksum = new Adler();

	public static void Init(uint[] keys)
	{
		m_BaseKeys = (uint[])keys.Clone();
	}

	public static bool ValidateKey(string key, int index, uint baseKey)
	{
		// index must name one of the base keys Init kept.
		if (key == null || index < 0 || index >= m_BaseKeys.Length)
		{
			return false;
		}

		// Take the separators out; every group must be Spacing digits long.
		StringBuilder digits = new StringBuilder();
		foreach (string group in key.Split('-'))
		{
			if (group.Length != Spacing)
			{
				return false;
			}
			digits.Append(group);
		}
		string text = digits.ToString().ToUpperInvariant();
		if (text.Length != BODY_DIGITS + CHECK_DIGITS)
		{
			return false;
		}

		// Body bytes, then the base key.
		byte[] data = new byte[BODY_DIGITS / 2 + 4];
		for (int i = 0; i < BODY_DIGITS / 2; i++)
		{
			int high = HexValue(text[i * 2]);
			int low = HexValue(text[i * 2 + 1]);
			if (high < 0 || low < 0)
			{
				return false;
			}
			data[i] = (byte)((high << 4) | low);
		}
		data[BODY_DIGITS / 2] = (byte)baseKey;
		data[BODY_DIGITS / 2 + 1] = (byte)(baseKey >> 8);
		data[BODY_DIGITS / 2 + 2] = (byte)(baseKey >> 16);
		data[BODY_DIGITS / 2 + 3] = (byte)(baseKey >> 24);

		string check = m_Hash.Compute(data).ToString("X8") + m_Checksum.Compute(data).ToString("X4");
		return text.Substring(BODY_DIGITS) == check;
	}

	// Value of an upper-case hex digit, or -1.
	private static int HexValue(char c)
	{
		if (c >= '0' && c <= '9')
		{
			return c - '0';
		}
		if (c >= 'A' && c <= 'F')
		{
			return c - 'A' + 10;
		}
		return -1;
	}
}
