using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	/// <summary>
	/// Static helper holder; the private constructor keeps it from being instantiated.
	/// </summary>
	public class AdoXLibrary
	{
		private AdoXLibrary()
		{
		}

		/// <summary>
		/// Opens an ADO connection to the Access file for the catalog; IntPtr.Zero when it can't be opened.
		/// </summary>
		public static IntPtr OpenAdoConnection(string fileName, string dbPassword, string userName, string password)
		{
			string connection = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";User ID=" + userName
				+ ";Password=" + password + ";Jet OLEDB:Database Password=" + dbPassword + ";";
			unsafe
			{
				try
				{
					return (IntPtr)Module1.OpenAdoConnection(connection);
				}
				catch (COMException)
				{
					return IntPtr.Zero;
				}
			}
		}

		public static void CloseAdoConnection(IntPtr connection)
		{
			unsafe
			{
				Module1.CloseAdoConnection((ax*)connection);
			}
		}

		/// <summary>
		/// The next number that the auto-numbered field will take.
		/// </summary>
		public static int GetAutoNumberFieldSeed(IntPtr connection, string tableName, string fieldName)
		{
			unsafe
			{
				return Convert.ToInt32(Module1.OnAdoSeed((ax*)connection, tableName, fieldName, p => ((ADOX.ADOXProperty*)p)->Value));
			}
		}

		public static void SetAutoNumberFieldSeed(IntPtr connection, string tableName, string fieldName, int seed)
		{
			unsafe
			{
				Module1.OnAdoSeed((ax*)connection, tableName, fieldName, p => { ((ADOX.ADOXProperty*)p)->SetValue(seed); return null; });
			}
		}
	}

}
