using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace Syrofen.Support.Library
{
	#region HmCryptographyLibrary Class

	/// <summary>
	/// Summary description for CryptographyLibrary.
	/// </summary>
	public sealed class CryptographyLibrary
	{
		#region Constructors
		private CryptographyLibrary()
		{}
		#endregion
	
		#region Public Methods

		/// <summary>
		/// Converts passed in byte array into a hexadeciaml string.
		/// </summary>
		/// <param name="bytes">The array of bytes to convert.</param>
		/// <returns>A hexadecimal string for the passed in byte array.</returns>
		public static string ConvertToHexadecimalString(byte[] bytes)
		{
			string retval = System.BitConverter.ToString( bytes );
			retval = retval.Replace("-", String.Empty);
			return retval;
		}

		/// <summary>
		/// Converts a string of hexidecimal pairs to its ascii character byte equivalent.
		/// </summary>
		/// <remarks>
		/// The byte[] return value will be one (1) byte for each pair of hexidecimal characters
		/// in the passed in hex string.</p>
		/// 
		/// <p>Example:
		/// <pre>
		/// string hex = "48656C6C6F20576F726C6421"; // "Hello World!"
		/// byte[] retVal = Hmip.CryptographyLibrary.ConvertToBytes(hex);
		/// // retVal == new byte[]{72, 101, 108, 108, 111, 32, 87, 111, 114, 108, 100, 33}
		/// </pre>
		/// </p>
		/// </remarks>
		/// <param name="hexString">A string of hexadecimal pairs.</param>
		/// <returns>A byte[] holding one byte representation of the bytes encoded in the hex string.</returns>
		/// <exception cref="System.Argument">Thrown if hexString is not an even number of hexadecimal pairs.</exception>
		public static byte[] ConvertToBytes(string hexString)
		{
			if ( StringLibrary.IsBlank(hexString) )
				return null;

			if ( MathLibrary.IsOdd( hexString.Length ) )
				throw new System.ArgumentException("ConvertToBytes: hexString must be an even number of characters.");

			int numBytes = (hexString.Length + 1)/2;
			byte[] retVal = new byte[numBytes];

			for( int i=0; i < numBytes; i++)
				retVal[i] = System.Convert.ToByte( hexString.Substring( 2 * i, 2), 16 );

			return retVal;
		}

		/// <summary>
		/// Encrypts the passed in string into a byte array.
		/// </summary>
		/// <param name="stringToEncrypt">The string to encrypt.</param>
		/// <param name="password">The password to be used as the encryption key.</param>
		/// <returns>The encrypted string as a byte[] array.</returns>
		public static byte[] EncryptToBytes(string stringToEncrypt, string password)
		{
			byte[] bytesToEncrypt = System.Text.Encoding.UTF7.GetBytes( stringToEncrypt );
			return Encrypt(bytesToEncrypt, password, EncryptionAlgorithm.TripleDES );
		}

		/// <summary>
		/// Encrypts the passed in string and returns the encrypted value as a string of hexadecimal word pairs.
		/// </summary>
		/// <param name="stringToEncrypt">The string to encrypt.</param>
		/// <param name="password">The password to be used as the encryption key.</param>
		/// <returns>The encrypted string as a string of hex word pairs.</returns>
		public static string EncryptToHexString(string stringToEncrypt, string password)
		{
			byte[] encodedBytes = EncryptToBytes(stringToEncrypt, password);
			return (ConvertToHexadecimalString( encodedBytes) );
		}

		/// <summary>
		/// Decrypts the passed in byte[] to a string.
		/// </summary>
		/// <param name="bytesToDecrypt">The values of the bytes to decrypt.</param>
		/// <param name="password">The password to be used as the encryption key.</param>
		/// <returns>The decrypted string.</returns>
		public static string DecryptFromBytes(byte[] bytesToDecrypt, string password)
		{
			if( ArrayLibrary.IsNullOrEmpty(bytesToDecrypt) )
				return string.Empty;

			byte[] decryptedBytes = Decrypt(bytesToDecrypt, password, EncryptionAlgorithm.TripleDES );
			return (System.Text.Encoding.UTF7.GetString( decryptedBytes ));
		}

		/// <summary>
		/// Decrypts the passed in string into a string.
		/// </summary>
		/// <param name="hexStringToDecrypt">The string holding the hexadecimal values of the bytes to decrypt.</param>
		/// <param name="password">The password to be used as the encryption key.</param>
		/// <returns>The decrypted string.</returns>
		public static string DecryptFromHexString(string hexStringToDecrypt, string password)
		{
			return DecryptFromBytes( ConvertToBytes(hexStringToDecrypt), password);
		}

		/// <summary>
		/// Verifies that the passed in licenseKey is authentic by using the algorithims we 
		/// use to write it to the encrypted string.
		/// </summary>
		/// <param name="hexLicenseKey">The unencrypted string to be verified as authentic.</param>
		/// <param name="hexSignature">The digital signature verifying that the passed in license key is authentic.</param>
		/// <param name="hexPrivatePublicKey">Key used to sign the passed in license key which is used to authenticate it.</param>
		/// <returns>True if the license key is authentic or false if otherwise..</returns>
		public static bool VerifyLicenseKey(string hexLicenseKey, string hexSignature, string hexPrivatePublicKey)
		{
			bool retVal = false;

			using( System.Security.Cryptography.RSACryptoServiceProvider rsa = 
					   new System.Security.Cryptography.RSACryptoServiceProvider() )
			{
				byte[] bPrivatePublicKey = ConvertToBytes( hexPrivatePublicKey);

				rsa.ImportCspBlob( bPrivatePublicKey );
				byte[] licenseKey = ConvertToBytes(hexLicenseKey);
				byte[] signature = ConvertToBytes(hexSignature);

				retVal = rsa.VerifyData( licenseKey, new SHA1CryptoServiceProvider(), signature);
			}

			return retVal;
		}

		/// <summary>
		/// Signs the hexLicenseKey and returns the digital signature as a hex string.
		/// </summary>
		/// <param name="hexLicenseKey">The key to sign.</param>
		/// <param name="privateKey">Key used to sign the the passed in license key.</param>
		/// <param name="publicKey">The public key set to sign this license key.</param>
		/// <returns>The digital signature that holds the signature from the passed in key.</returns>
		public static string SignLicenseKey(string hexLicenseKey, string privateKey, out string publicKey)
		{
			publicKey = string.Empty;
			byte[] licenseKey = ConvertToBytes(hexLicenseKey);
			using( System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider() )
			{
				rsa.ImportCspBlob(ConvertToBytes(privateKey));
				byte[] pubKey = rsa.ExportCspBlob(false);
				publicKey = ConvertToHexadecimalString(pubKey);

				byte[] sig = rsa.SignData(licenseKey, new SHA1CryptoServiceProvider());
				return ConvertToHexadecimalString(sig);
			}		
		}

		/// <summary>
		/// Generates an RSA key that has an RSA public and private key.
		/// </summary>
		/// <returns>An RSA key with a public and private key.</returns>
		public static string GenerateRSAKey()
		{
			using(System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider() )
			{
				byte[] cspBlob = rsa.ExportCspBlob(true);
				return ConvertToHexadecimalString(cspBlob);
			}
		}

		/// <summary>
		/// Generates a license key from the passed parameters.
		/// </summary>
		/// <remarks>
		/// This license key is unencrypted.
		/// </remarks>
		/// <param name="expiryDateTime">The date when this license key would be expired.</param>
		/// <param name="productID">The product ID that this license key enables.</param>
		/// <param name="machineName">The machine name that this license key works with.</param>
		public static string GenerateLicenseKey(DateTime expiryDateTime, int productID, string machineName, string password)
		{
			return EncryptToHexString(GetLicenseKey(expiryDateTime, productID, machineName), password );
		}

		/// <summary>
		/// Determines if the encrypted license key is valid.
		/// </summary>
		/// <param name="encryptedLicenseKey">A license key to validate.</param>
		/// <param name="password">The password used to decrypt the license key.</param>
		/// <param name="expiryDate">The expiry date for this license key.</param>
		/// <param name="productID">The product ID that this license key enables.</param>
		/// <param name="machineName">The machine name that this license key will work on.</param>
		/// <returns>True if the license key is valid.</returns>
		public static bool GetIsValidLicenseKey(string encryptedLicenseKey, string password, out DateTime expiryDate, out int productID, out string machineName)
		{
			expiryDate = DateTime.MinValue;
			productID = -1;
			machineName = string.Empty;
			string licenseKeyText = string.Empty;
			try
			{
				licenseKeyText = DecryptFromHexString(encryptedLicenseKey, password);
			}
			catch
			{
				return false;
			}

			return ValidateLicenseKey(licenseKeyText, out expiryDate, out productID, out machineName);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Encrypts an array of bytes using the specified encryption algorithm and password.
		/// </summary>
		/// <param name="data">The bytes to encrypt.</param>
		/// <param name="password">A passphrase used as the "key" when performing the encryption.</param>
		/// <param name="encryptionAlgorithm">The enumerated value that specifies what alogrithm to use when performing the encryption.</param>
		/// <returns>The encrypted bytes.</returns>
		private static byte[] Encrypt(byte[] data, string password, EncryptionAlgorithm encryptionAlgorithm)
		{
			switch( encryptionAlgorithm )
			{
				case EncryptionAlgorithm.TripleDES: 
					return Encrypt3DES( data, password );
				case EncryptionAlgorithm.RC2:
					return EncryptRC2( data, password);
				default:
					return( data );
			}            
		}

		/// <summary>
		/// Decrypts an array of bytes using a specified encryption algorithm and password.
		/// </summary>
		/// <param name="data">The encrypted bytes.</param>
		/// <param name="password">A passphrase used as part of the "key" for performing the encryption.</param>
		/// <param name="encryptionAlgorithm">The enumerated value that specifies what algorithm to use when performing the encryption.</param>
		/// <returns>The decrypted bytes.</returns>
		private static byte[] Decrypt(byte[] data, string password, EncryptionAlgorithm encryptionAlgorithm)
		{
			switch(encryptionAlgorithm)
			{
				case EncryptionAlgorithm.TripleDES: 
					return Decrypt3DES( data, password );
				case EncryptionAlgorithm.RC2:
					return DecryptRC2( data, password);
				default:
					return( data );
			}            
		}

		/// <summary>
		/// The 3DES key of PasswordDeriveBytes.CryptDeriveKey with SHA-1: the password's hash,
		/// extended as the Windows CryptoAPI extends a hash to a 3DES key; like it, the IV comes back
		/// as zeros. Mono has no CryptoAPI (CryptDeriveKey throws there), so there the key is
		/// derived here.
		/// </summary>
		private static byte[] CryptDeriveTripleDESKey(PasswordDeriveBytes derivedPKCS, string password, byte[] iv)
		{
			try
			{
				return derivedPKCS.CryptDeriveKey("TripleDES", "SHA1", 192, iv);
			}
			catch (NotSupportedException)
			{
				using (SHA1 sha1 = SHA1.Create())
				{
					byte[] hash = sha1.ComputeHash(new UTF8Encoding(false).GetBytes(password));
					byte[] inner = new byte[64];
					byte[] outer = new byte[64];
					for (int i = 0; i < 64; i++)
					{
						inner[i] = (byte)(0x36 ^ (i < hash.Length ? hash[i] : 0));
						outer[i] = (byte)(0x5C ^ (i < hash.Length ? hash[i] : 0));
					}
					byte[] key = new byte[24];
					Array.Copy(sha1.ComputeHash(inner), key, 20);
					Array.Copy(sha1.ComputeHash(outer), 0, key, 20, 4);
					Array.Clear(iv, 0, iv.Length);
					return key;
				}
			}
		}

		/// <summary>
		/// Encrypts the passed in byte[] data with a password and our salt atorum.
		/// </summary>
		/// <param name="data">The data to be encrypted.</param>
		/// <param name="password">The password to be used as part of the key.</param>
		/// <returns>The encrypted data bytes.</returns>
		private static byte[] Encrypt3DES( byte[] data, string password)
		{
			PasswordDeriveBytes derivedPKCS = new PasswordDeriveBytes(password, new byte[1]);
			byte[] ivPKCS = new byte[]{0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x01, 0x00};
			byte[] keyPKCS = CryptDeriveTripleDESKey(derivedPKCS, password, ivPKCS);
			TripleDESCryptoServiceProvider crypt = new TripleDESCryptoServiceProvider();
			crypt.Key = keyPKCS;
			crypt.IV = ivPKCS;

			return crypt.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}

		/// <summary>
		/// Decrypts the passed in byte[] data with a password and our salt atorum.
		/// </summary>
		/// <param name="data">The data to be decrypted.</param>
		/// <param name="password">The password to be used as part of the key.</param>
		/// <returns>The decrypted data bytes.</returns>
		private static byte[] Decrypt3DES(byte[] data, string password)
		{
			PasswordDeriveBytes derivedPKCS = new PasswordDeriveBytes(password, new byte[1]);
			byte[] ivPKCS = new byte[]{0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x01, 0x01};
			byte[] keyPKCS = CryptDeriveTripleDESKey(derivedPKCS, password, ivPKCS);
			TripleDESCryptoServiceProvider crypt = new TripleDESCryptoServiceProvider();
			crypt.Key = keyPKCS;
			crypt.IV = ivPKCS;

			return crypt.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
		}

		/// <summary>
		/// Encrypts the passed in byte[] data with a password and our salt atorum.
		/// </summary>
		/// <param name="data">The data to be encrypted.</param>
		/// <param name="password">The password to be used as part of the key.</param>
		/// <returns>The encrypted data bytes.</returns>
		private static byte[] EncryptRC2(byte[] data, string password)
		{
			PasswordDeriveBytes derivedPKCS = new PasswordDeriveBytes(password, new byte[1]);
			byte[] ivPKCS = new byte[]{0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x01, 0x00};
			byte[] keyPKCS = derivedPKCS.CryptDeriveKey("RC2", "SHA1", 128, ivPKCS);
			RC2CryptoServiceProvider crypt = new RC2CryptoServiceProvider();
			crypt.Key = keyPKCS;
			crypt.IV = ivPKCS;
			
			return crypt.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}
		
		/// <summary>
		/// Decrypts the passed in byte[] data with a password and our salt atorum.
		/// </summary>
		/// <param name="data">The data to be decrypted.</param>
		/// <param name="password">The password to be used as part of the key.</param>
		/// <returns>The decrypted data bytes.</returns>
		private static byte[] DecryptRC2(byte[] data, string password)
		{
			PasswordDeriveBytes derivedPKCS = new PasswordDeriveBytes(password, new byte[1]);
			byte[] ivPKCS = new byte[]{0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x01, 0x00};
			byte[] keyPKCS = derivedPKCS.CryptDeriveKey("RC2", "SHA1", 128, ivPKCS);
			RC2CryptoServiceProvider crypt = new RC2CryptoServiceProvider();
			crypt.Key = keyPKCS;
			crypt.IV = ivPKCS;

			return crypt.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
		}


		/// <summary>
		/// MAGIC_TEXT is string that we throw in the in the beginning and end of the license key.
		/// This makes the license key significantly larger but it is very quick to test.  
		/// Make sure changing it doesn't break anything!
		/// </summary>
		private const string MAGIC_TEXT = "@!x";
		

		/// <summary>
		/// Returns an unencrypted license key based on the passed in parameters.
		/// </summary>
		/// <param name="expiryDateTime">The date when this license key would be expired.</param>
		/// <param name="productID">The product ID that this license key enables.</param>
		/// <param name="machineName">The machine name that this license key works with.</param>
		private static string GetLicenseKey(DateTime expiryDateTime, int productID, string machineName)
		{
			string yearMonthDay = expiryDateTime.Year.ToString("0000") + expiryDateTime.Month.ToString("00") + expiryDateTime.Day.ToString("00");
			string licenseKey = productID.ToString(CultureInfo.InvariantCulture);

			return (MAGIC_TEXT + yearMonthDay + licenseKey + machineName + MAGIC_TEXT);
		}


		/// <summary>
		/// Validates the lience key.  If valid returns exiry and product ID.
		/// </summary>
		/// <param name="licenseKey">The license key to validate.</param>
		/// <param name="expiryDate">Out param that holds expiry date.</param>
		/// <param name="productID">Out param that holds product ID.</param>
		/// <param name="machineName">Out param that holds the machine name this license key is valid for.</param>
		/// <returns>True if valid, false if not.</returns>
		private static bool ValidateLicenseKey(string licenseKey, out DateTime expiryDate, out int productID, out string machineName)
		{
			expiryDate = DateTime.MinValue;
			productID = -1;
			machineName = string.Empty;

			try
			{
				string magicText = licenseKey.Substring(0, MAGIC_TEXT.Length);
				if(magicText != MAGIC_TEXT)
				{
					return false;
				}
				

				string magicText2 = licenseKey.Substring(licenseKey.Length - MAGIC_TEXT.Length, MAGIC_TEXT.Length);
				if(magicText2 != MAGIC_TEXT)
				{
					return false;
				}
				


				int year = Convert.ToInt32(licenseKey.Substring(MAGIC_TEXT.Length, 4)); 
				if(year < DateTime.Now.Year)
				{
					return false;
				}

				int month = Convert.ToInt32(licenseKey.Substring(MAGIC_TEXT.Length + 4, 2));
				if(month < 0 || month > 12)
				{
					return false;
				}

				int day = Convert.ToInt32(licenseKey.Substring(MAGIC_TEXT.Length + 6, 2));
				if(day < 0 || day > 31)
				{
					return false;
				}

				expiryDate = new DateTime(year, month, day);

				productID = Convert.ToInt32(licenseKey.Substring(MAGIC_TEXT.Length + 8, 4));
				if(productID < 0)
				{
					return false;
				}

				machineName = licenseKey.Substring(MAGIC_TEXT.Length + 12, licenseKey.Length - 12 - 2 * MAGIC_TEXT.Length);
				if(StringLibrary.IsBlank(machineName))
				{
					return false;
				}
				
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region Nested Types

		public enum EncryptionAlgorithm {TripleDES, RC2};

		#endregion
	}

	#endregion
}
