// Stand-in for the DPAPI wrapper around the Win32 CryptProtectData/CryptUnprotectData calls:
// encrypts and decrypts text with System.Security.Cryptography.ProtectedData, as base64 text.
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts and decrypts text with the user's or the machine's data protection key.
/// </summary>
public class DPAPI
{
	/// <summary>
	/// The key that protects the data.
	/// </summary>
	public enum KeyType
	{
		/// <summary>
		/// Only the current user can decrypt.
		/// </summary>
		UserKey = 1,
		/// <summary>
		/// Every user of this machine can decrypt.
		/// </summary>
		MachineKey = 2
	}

	/// <summary>
	/// Encrypts the text and returns it as base64. ProtectedData keeps no description, so
	/// description is not stored.
	/// </summary>
	public static string Encrypt(KeyType keyType, string plainText, string entropy, string description)
	{
		byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), EntropyBytes(entropy), Scope(keyType));

		// The key type goes in front of the protected data, since Decrypt has to pass the same
		// scope again.
		byte[] result = new byte[data.Length + 1];
		result[0] = (byte)keyType;
		Array.Copy(data, 0, result, 1, data.Length);
		return Convert.ToBase64String(result);
	}

	/// <summary>
	/// Decrypts base64 text made by <see cref="Encrypt"/> with the same entropy.
	/// </summary>
	public static string Decrypt(string cipherText, string entropy)
	{
		byte[] blob = Convert.FromBase64String(cipherText);
		byte[] data = new byte[blob.Length - 1];
		Array.Copy(blob, 1, data, 0, data.Length);
		return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, EntropyBytes(entropy), Scope((KeyType)blob[0])));
	}

	private static DataProtectionScope Scope(KeyType keyType)
	{
		if (keyType == KeyType.MachineKey)
			return DataProtectionScope.LocalMachine;
		return DataProtectionScope.CurrentUser;
	}

	private static byte[] EntropyBytes(string entropy)
	{
		if (entropy == null)
			return null;
		return Encoding.UTF8.GetBytes(entropy);
	}
}
