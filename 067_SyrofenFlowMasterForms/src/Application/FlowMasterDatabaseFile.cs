using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// The store of a project: one SQLite file (.fm8) holding the project's data set of
	/// worksheets and folders. A new project is a copy of the prototype store, which is made
	/// beside the program on first use.
	/// </summary>
	public class FlowMasterDatabaseFile : DomainDatabaseFile
	{
		/// <summary>
		/// The name of the data set (and of its type) that a project store holds.
		/// </summary>
		public const string DataSetName = "VegasDataSet";

		/// <summary>
		/// The fields of the data set that keep the project's properties (FlowMasterProjectOptions).
		/// </summary>
		public static readonly string[] ProjectPropertyFields = { "ProjectTitle", "ProjectEngineer", "ProjectCompany", "ProjectNotes", "ProjectDate", "ProjectCompanyLogo" };

		private readonly FlowMasterDataSource m_dataSource = new FlowMasterDataSource();

		public FlowMasterDatabaseFile(ProjectFileProperties apfp, string astringDirectoryAppFiles)
			: base(apfp, EnsurePrototype(astringDirectoryAppFiles))
		{
		}

		public static string FlowMasterPrototypeDatabaseFilename
		{
			get { return "FlowMasterPrototype.fm8"; }
		}

		public override IDomainDataSet DomainDataSet
		{
			get { return IsOpen ? m_dataSource.FlowMasterDomainDataSet : null; }
		}

		protected override DataSourceBase DataSource
		{
			get { return m_dataSource; }
		}

		protected override string PrototypeDatabaseFileName
		{
			get { return FlowMasterPrototypeDatabaseFilename; }
		}

		protected override void AboutToOpenDataSource()
		{
		}

		protected override void ClosedDataSource()
		{
		}

		/// <summary>
		/// Makes the prototype store in the given folder when it is not there yet: an empty data
		/// set with the folder and worksheet types, and the fields of the project's properties.
		/// </summary>
		public static string EnsurePrototype(string directory)
		{
			string fileName = Path.Combine(directory, FlowMasterPrototypeDatabaseFilename);
			if (!File.Exists(fileName))
			{
				FlowMasterDataSource source = new FlowMasterDataSource();
				source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
				source.Create();
				source.Open();
				try
				{
					source.BeginSchemaEdit();
					// The data set type's own fields (ID, Label, GIS-IDs) and the worksheet types are
					// standard types, whose labels and categories are string keys: they are added
					// under the permission that marks them so.
					IDomainDataSetType dataSetType;
					StandardElementTypePermission.Assert();
					try
					{
						dataSetType = source.AddDomainDataSetType(DataSetName);
					}
					finally
					{
						StandardElementTypePermission.RevertAssert();
					}
					foreach (string field in ProjectPropertyFields)
					{
						dataSetType.AddFieldType(field, FieldDataType.Text);
					}
					dataSetType.AddFieldType("HmiHasCONNECTProject", FieldDataType.Boolean);
					dataSetType.AddFieldType("HmiCONNECTProjectGUID", FieldDataType.Text);
					dataSetType.AddFieldType("HmiCONNECTProjectName", FieldDataType.Text);
					source.EndSchemaEdit();
				}
				finally
				{
					source.Close();
				}
			}
			return directory;
		}
	}
}
