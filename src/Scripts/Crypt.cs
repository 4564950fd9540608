/*
 * Hashes text to lowercase hex MD5, and encrypts and decrypts strings with AES under one fixed
 * key. Each cipher text is the Base64 of a fresh random IV followed by the cipher bytes, and
 * Decrypt splits that same layout apart. Only the instance methods use the key, and the static
 * hash needs no instance.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class Crypt
{
	/// <summary>
	/// Aes accepts 16-, 24- or 32-byte keys; these UTF-8 bytes count 32, which selects AES-256.
	/// </summary>
	private static readonly byte[] key = Encoding.UTF8.GetBytes("WorldOfPirateShips-PlayerPrefs-1");

	public static string GenerateMD5(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}

	public string Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text);
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				// With the default CBC mode and PKCS7 padding, the cipher is whole 16-byte blocks:
				// 5 plain bytes become 16 cipher bytes, which with the IV make 32 bytes and 44
				// Base64 characters.
				byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
				byte[] result = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(result);
			}
		}
	}

	public string Decrypt(string text)
	{
		try
		{
			byte[] data = Convert.FromBase64String(text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				// BlockSize is 128 bits, so the IV is the first 16 bytes, the same length Encrypt
				// writes in front.
				byte[] iv = new byte[aes.BlockSize / 8];
				Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
		catch (Exception)
		{
			// Any failure, such as bad Base64, input shorter than the IV or a wrong key or
			// padding, returns string.Empty instead of throwing.
			return string.Empty;
		}
	}
}
