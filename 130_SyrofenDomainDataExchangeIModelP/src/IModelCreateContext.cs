/*
 * Holds, unchanged, the settings for creating iModel instances: the target file path, schema path
 * and version numbers, product name and version, and extended data. ExporterDataTarget reads the
 * file, schema and extended-data values and passes them to each IModelDgnServices.CreateInstance
 * call.
 */
#region Namespaces

using System;
using Bentley.IModelToolkit.Api;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	/// <summary>
	/// Every value is set in the constructor and exposed through a read-only property, and nulls
	/// are stored as given.
	/// </summary>
	public class IModelCreateContext {
		#region Class Data

		private String m_fileNamePath;
		private String m_schemaFullPath;
		private Int32 m_schemaMajorVersion;
		private Int32 m_schemaMinorVersion;
		private String m_productName;
		private String m_productVersion;
		private IExtendedData m_extendedData;

		#endregion

		#region Constructors

		public IModelCreateContext( String fileNamePath, 
			String schemaFullPath, Int32 schemaMajorVersion, 
			Int32 schemaMinorVersion, String productName, 
			String productVersion, IExtendedData extendedData)
		{
			m_fileNamePath = fileNamePath;
			m_schemaFullPath = schemaFullPath;
			m_schemaMajorVersion = schemaMajorVersion;
			m_schemaMinorVersion = schemaMinorVersion;
			m_productName = productName;
			m_productVersion = productVersion;
			m_extendedData = extendedData;

		}

		#endregion

		#region Properties

		/// <summary>
		/// Path of the file that CreateInstance writes into.
		/// </summary>
		public String FileNamePath
		{
			get { return m_fileNamePath; }
		}

		public String SchemaFullPath
		{
			get { return m_schemaFullPath; }
		}

		public Int32 SchemaMajorVersion
		{
			get { return m_schemaMajorVersion; }
		}

		public Int32 SchemaMinorVersion
		{
			get { return m_schemaMinorVersion; }
		}

		public String ProductName
		{
			get { return m_productName; }
		}

		public String ProductVersion
		{
			get { return m_productVersion; }
		}

		public IExtendedData ExtendedData
		{
			get { return m_extendedData; }
		}

		#endregion
	}

}
