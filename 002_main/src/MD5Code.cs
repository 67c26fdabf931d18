using System;
using System.Text;

/// <summary>
/// The encoding of saved keys and values: Decode gives back what Encode was given, and leaves
/// text that is no encoding (a plain default such as "-1") as it is.
/// </summary>
public static class MD5Code
{
	const string Mark = "#";
	static readonly byte[] Key = Encoding.UTF8.GetBytes("runner");

	static byte[] Mix(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
			data[i] ^= Key[i % Key.Length];
		return data;
	}

	public static string Encode(string text)
	{
		return Mark + Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(text ?? "")));
	}

	public static string Decode(string text)
	{
		if (text == null || !text.StartsWith(Mark))
			return text;
		try
		{
			return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(text.Substring(Mark.Length))));
		}
		catch (FormatException)
		{
			return text;
		}
	}
}
