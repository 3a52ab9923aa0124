/*
 * Encrypts strings with RijndaelManaged in ECB mode with PKCS7 padding and returns Base64 text;
 * Decrypt reverses this when given the same key.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class StringCrypt
{
	private RijndaelManaged _rijndaelManaged;
		
	public StringCrypt( string key)
	{
		// The key is the UTF-8 bytes of the string, so it must come to 16, 24 or 32 bytes or the
		// Key setter throws.
		byte [] keyByteArray = Encoding.UTF8.GetBytes( key );
		_rijndaelManaged = new RijndaelManaged();
		_rijndaelManaged.Key = keyByteArray;
		_rijndaelManaged.Mode = CipherMode.ECB;
		_rijndaelManaged.Padding = PaddingMode.PKCS7;
	}
	
	public string Encrypt (string input )
	{
		byte [] inputBytes = Encoding.UTF8.GetBytes( input );
		
		ICryptoTransform encryptor = _rijndaelManaged.CreateEncryptor();
		byte [] stringByteArray = encryptor.TransformFinalBlock (inputBytes, 0, inputBytes.Length);
		return System.Convert.ToBase64String (stringByteArray, 0, stringByteArray.Length);
	}
	
	public string Decrypt (string input)
	{
		// Input must be Base64 produced by Encrypt with the same key; otherwise decoding or
		// padding removal throws.
		byte [] decodedByteArray= System.Convert.FromBase64String( input );
		
		ICryptoTransform decryptor = _rijndaelManaged.CreateDecryptor();
		byte [] stringByteArray = decryptor.TransformFinalBlock (decodedByteArray, 0, decodedByteArray.Length);
		return Encoding.UTF8.GetString( stringByteArray );
	}
}
