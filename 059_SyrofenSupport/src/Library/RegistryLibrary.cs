using Microsoft.Win32;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static registry library.
	/// </summary>
	public sealed class RegistryLibrary
	{
		/// <summary>
		/// Gets a registry subkey value.
		/// </summary>
		/// <param name="aregistryKey"></param>
		/// <param name="asubKeyPath"></param>
		/// <param name="avalueKey"></param>
		/// <returns></returns>
		public static object GetValue( RegistryKey aregistryKey, string asubKeyPath, string avalueKey )
		{
			object ovalue = null;

			try
			{
				RegistryKey registryKeyCur = aregistryKey;
				// A missing subkey gives null here, and the exception that follows is caught, so
				// the method returns null.
				registryKeyCur = registryKeyCur.OpenSubKey( asubKeyPath );
				ovalue = registryKeyCur.GetValue( avalueKey );
				registryKeyCur.Close();
				return ovalue;
			}
			catch
			{
				return null;
			}
		}


		/// <summary>
		/// Sets a registry subkey value.
		/// </summary>
		/// <param name="aregistryKey"></param>
		/// <param name="asubKeyPath">The subkey path.</param>
		/// <param name="avalueKey">The value key.</param>
		/// <param name="avalue">The registry value.</param>
		/// <returns></returns>
		/// <remarks>The key will be created if it does not exist.</remarks>
		public static bool SetValue( RegistryKey aregistryKey, string asubKeyPath, string avalueKey, object avalue )
		{
			try
			{
				RegistryKey registryKeyCur = aregistryKey;
				// The key is opened writable; if it does not exist it is created, and creation is
				// writable too.
				RegistryKey registryKeyNew = registryKeyCur.OpenSubKey( asubKeyPath, true );
				if( registryKeyNew == null )
				{
					registryKeyNew = registryKeyCur.CreateSubKey( asubKeyPath );
				}
				registryKeyNew.SetValue( avalueKey, avalue );
				registryKeyNew.Close();
			}
			catch
			{
				// Any failure, such as lack of access, comes back as false rather than an
				// exception.
				return false;
			}

			return true;
		}



		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		private RegistryLibrary()
		{
		}
	}
}
