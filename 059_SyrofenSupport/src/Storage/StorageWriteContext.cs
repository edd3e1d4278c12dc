using System.Diagnostics;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;

namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Product, version and registration number written into saved files for audit.
	/// </summary>
	public class StorageWriteContext : IStorageWriteContext
	{
		// ///////////
		// CONSTANTS
		// ///////////

		/// <summary>
		/// Returns a read-only StorageWriteContext.
		/// This StorageWriteContext contains no information and should only be used for testing and debugging.
		/// </summary>
		public static StorageWriteContext Empty
		{
			get
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, typeof(StorageWriteContext), "Empty", "WARNING: empty write context used - correct before release to ensure files contain audit info");
				// A new instance on every call, with product 0 and version 0.0.0.0.
				return new StorageWriteContext(0, new System.Version(0,0,0,0), string.Empty);
			}
		}

		// ////////////
		// CONSTRUCTOR
		// ////////////

		/// <summary>
		/// Initializes a new instance of the StorageWriteContext class.
		/// </summary>
		/// <param name="aiProduct">The enum integer value of the ProgramId.</param>
		/// <param name="aversion">Product version.</param>
		/// <param name="asRegistrationNumber">Registration number.</param>
		public StorageWriteContext(int aiProduct, System.Version aversion, string asRegistrationNumber)
		{
			m_intProduct = aiProduct;
			m_version = aversion;
			m_stringRegistrationNumber = asRegistrationNumber;
		}

		#region PUBLIC PROPERTIES
		public int Product
		{
			get{ return m_intProduct; }
		}

		public string RegistrationNumber
		{
			get{ return m_stringRegistrationNumber; }
		}

		public System.Version Version
		{
			get{ return m_version; }
		}
		#endregion

		#region FIELD MEMBERS

		private int m_intProduct;
		private string m_stringRegistrationNumber;
		private System.Version m_version;
		#endregion
	}
}
