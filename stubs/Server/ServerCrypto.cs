// Stand-in for the game's HTTP server: its side of the client's crypto (DES as Draretec.TYEncrypt.Encode,
// AES and the SHA-1 signature as BackgroundFunction), and the blank PNG it serves for images.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

static class ServerCrypto
{
	static readonly byte[] desKey = Encoding.ASCII.GetBytes("KEY_8CHR");
	static readonly byte[] desIV = Encoding.ASCII.GetBytes("IV_8CHRS");
	static readonly byte[] aesKey = Encoding.ASCII.GetBytes("AES_KEY_16_CHARS");
	static readonly byte[] aesIV = Encoding.ASCII.GetBytes("AES_IV_16_CHARS_");

	/// <summary>DES-CBC of the text written through a StreamWriter (UTF8), as Base64: what TYEncrypt.Decode reads.</summary>
	public static string DesEncode(string data)
	{
		using (DES des = DES.Create())
		using (MemoryStream ms = new MemoryStream())
		{
			using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write))
			using (StreamWriter sw = new StreamWriter(cs))
			{
				sw.Write(data);
			}
			return Convert.ToBase64String(ms.ToArray());
		}
	}

	/// <summary>The client sends Encode twice: DesEncode(DesEncode(x)).</summary>
	public static string DesEncode2(string data)
	{
		return DesEncode(DesEncode(data));
	}

	/// <summary>Undoes BackgroundFunction.EncryptAES; null when the text is not such a value.</summary>
	public static string AesDecrypt(string b64)
	{
		if (b64 == null) return null;
		try
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = aesKey;
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(b64), aesIV, PaddingMode.PKCS7));
			}
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>Credentials arrive as EncryptAES(EncryptAES(x)).</summary>
	public static string AesDecrypt2(string b64)
	{
		return AesDecrypt(AesDecrypt(b64));
	}

	/// <summary>Lowercase hex SHA-1 of token, nonce and timestamp sorted ordinally and joined.</summary>
	public static string Signature(string token, string nonce, string timestamp)
	{
		string[] parts = { token ?? "", nonce ?? "", timestamp ?? "" };
		Array.Sort(parts, string.CompareOrdinal);
		return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts))));
	}

	static byte[] blankPng;

	/// <summary>A 64x64 fully transparent PNG.</summary>
	public static byte[] BlankPng()
	{
		if (blankPng != null) return blankPng;
		const int size = 64;
		byte[] raw = new byte[size * (1 + size * 4)];
		MemoryStream z = new MemoryStream();
		using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		byte[] ihdr = new byte[13];
		WriteInt(ihdr, 0, size);
		WriteInt(ihdr, 4, size);
		ihdr[8] = 8;
		ihdr[9] = 6;
		Chunk(png, "IHDR", ihdr);
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		blankPng = png.ToArray();
		return blankPng;
	}

	static void Chunk(MemoryStream s, string type, byte[] data)
	{
		byte[] b = new byte[12 + data.Length];
		WriteInt(b, 0, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
		Array.Copy(data, 0, b, 8, data.Length);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++)
		{
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		WriteInt(b, 8 + data.Length, (int)~crc);
		s.Write(b);
	}

	static void WriteInt(byte[] b, int at, int v)
	{
		b[at] = (byte)(v >> 24);
		b[at + 1] = (byte)(v >> 16);
		b[at + 2] = (byte)(v >> 8);
		b[at + 3] = (byte)v;
	}
}
