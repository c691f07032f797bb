// The game's own request helpers: nonce, timestamp, request signature and credential crypto
// (the server stand-in's ServerCrypto uses the same rules and keys).
using System;
using System.Security.Cryptography;
using System.Text;

public static class BackgroundFunction
{
	const string randomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	static readonly byte[] aesKey = Encoding.ASCII.GetBytes("AES_KEY_16_CHARS");
	static readonly byte[] aesIV = Encoding.ASCII.GetBytes("AES_IV_16_CHARS_");

	/// <summary>16 random letters and digits, the request nonce.</summary>
	public static string CreateRandomString()
	{
		char[] c = new char[16];
		for (int i = 0; i < c.Length; i++)
		{
			c[i] = randomChars[RandomNumberGenerator.GetInt32(randomChars.Length)];
		}
		return new string(c);
	}

	/// <summary>Unix time in seconds (UTC).</summary>
	public static long CreateTimestamp()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>Lowercase hex SHA-1 of the three strings sorted ordinally and joined.</summary>
	public static string Sha1(string token, string nonce, string timestamp)
	{
		string[] parts = { token ?? string.Empty, nonce ?? string.Empty, timestamp ?? string.Empty };
		Array.Sort(parts, string.CompareOrdinal);
		byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts)));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	public static string CreateSignature(string token, string nonce, string timestamp)
	{
		return Sha1(token, nonce, timestamp);
	}

	/// <summary>AES-128-CBC with PKCS7 padding over the UTF8 text, as Base64.</summary>
	public static string EncryptAES(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = aesKey;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text ?? string.Empty), aesIV, PaddingMode.PKCS7));
		}
	}

	public static string DecryptDES(string text)
	{
		return Draretec.TYEncrypt.Decode(text);
	}
}
