// Stand-in for PublicKeyConvert: loads an RSA public key (base64 or PEM SubjectPublicKeyInfo) with .NET's RSA.
using System;
using System.Security.Cryptography;

namespace PublicKeyConvert
{
	public static class PEMKeyLoader
	{
		// Returns null when the text is not a valid RSA public key.
		public static RSACryptoServiceProvider CryptoServiceProviderFromPublicKeyInfo(string publicKey)
		{
			if (string.IsNullOrEmpty(publicKey))
			{
				return null;
			}
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			try
			{
				if (publicKey.Contains("-----BEGIN"))
				{
					rsa.ImportFromPem(publicKey);
				}
				else
				{
					rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey.Trim()), out _);
				}
				return rsa;
			}
			catch (Exception)
			{
				rsa.Dispose();
				return null;
			}
		}
	}
}
