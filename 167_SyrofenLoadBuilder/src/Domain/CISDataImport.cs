/*
 * Describes a load build method that takes customer flows from a CIS data file. It reads and
 * writes its file reference and flow unit in a CISDataImportModel table row keyed by LoadID, and
 * hands them to a CISDataImportEngine bound to the customer element type. Initialize loads that
 * row and rebuilds a file proxy from the stored string. Save appends a new row, and
 * NewInitializedLoadBuildEngine builds the engine from the current values.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Domain
{
	public class CISDataImport : LoadBuildMethodBase
	{
		public CISDataImport(int id, Syrofen.Framework.Manager.IElementListManager manager) : base (id, manager) {}
		/// <summary>
		/// Rebuilds a file proxy from the serialized string kept in the model row; both flags are
		/// passed as fixed false values.
		/// </summary>
		private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
		{
			IFileProxy proxy = FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
			return proxy;
		}

		#region Properties

		public string CISDataFileName
		{
			get { return cisDataFileName; }
			set { cisDataFileName = value; }
		}
		public UnitConversionManager.UnitIndex CISDataFlowUnit
		{
			get { return flowUnit; }
			set { flowUnit = value; }
		}

		public override LoadBuilderMethods LoadBuilderMethod { get { return LoadBuilderMethods.CISDataImport; } }
		/// <summary>
		/// Results are reported in the unit stored for the CIS data, so changing CISDataFlowUnit
		/// changes this as well.
		/// </summary>
		public override UnitConversionManager.UnitIndex FlowResultUnit { get { return CISDataFlowUnit;} }

		#endregion
		#region Implementation of LoadBuildMethodBase
		public override void Initialize(DataSet ds, DataRow dr)
		{
			base.Initialize(ds, dr);
			DataTable dtCISDataImport = ds.Tables[TableNames.CISDataImportModel.ToString()];
			// Rows.Find searches by the table's primary key, so the table needs one on LoadID; the
			// same LoadID links this row to the base method's row.
			DataRow drCISDataImport = dtCISDataImport.Rows.Find(dr["LoadID"]);
			this.CisDataFileNamePersistenceString = drCISDataImport["CISDataFileName"] as string;
			this.CISDataFlowUnit = (UnitConversionManager.UnitIndex)(drCISDataImport["CISDataFlowUnit"]);
			// The plain file name is cleared here. Only the persistence string and the proxy built
			// from it survive loading, so CISDataFileName must be set again before an engine is
			// made.
			this.CISDataFileName = String.Empty;

			this.CisDataFileNamePWProxy = GetProjectWiseProxy(this.CisDataFileNamePersistenceString);
		}

		public override void Save(DataSet ds)
		{
			base.Save(ds);
			DataTable dtCISDataImport = ds.Tables[TableNames.CISDataImportModel.ToString()];
			DataRow drCISDataImport = dtCISDataImport.NewRow();
			drCISDataImport["LoadID"] = this.ID;
			drCISDataImport["CISDataFileName"] = this.CisDataFileNamePersistenceString;
			// The unit is stored as its integer value in text, e.g. index 3 becomes "3", and
			// Initialize casts it back.
			drCISDataImport["CISDataFlowUnit"] = ((int)CISDataFlowUnit).ToString();
			// Each call adds a new row rather than updating one, so the table is expected not to
			// hold this LoadID yet.
			dtCISDataImport.Rows.Add(drCISDataImport);
		}

		public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
		{
			CISDataImportEngine cisDataImporter = new CISDataImportEngine();
			// The engine receives the file name and unit as they stand at this moment.
			cisDataImporter.InitializeMethod(CISDataFileName, this.CISDataFlowUnit);
			IField customerNodeIDField;
			// Support element types and domain element types have separate managers. For domain
			// elements, the field lookup also needs the alternative type name of the associated ID
			// field.
			if (context.CustomerType is ISupportElementType)
				customerNodeIDField = context.ActiveDomainDataSet.SupportElementManager(context.CustomerType.Name).SupportElementField(context.CustomerAssociatedNodeIDFieldType.Name);
			else
			{
				IDomainElementField associatedIDField = (IDomainElementField)context.CustomerAssociatedNodeIDFieldType;
				customerNodeIDField = context.ActiveDomainDataSet.DomainElementManager(context.CustomerType.Name).DomainElementField(context.CustomerAssociatedNodeIDFieldType.Name, associatedIDField.AlternativeType.Name);
			}
			// The engine is bound to the active data set, customer type and node ID field only
			// after its method settings are in place.
			cisDataImporter.InitializeProject(context.ActiveDomainDataSet, context.CustomerType, customerNodeIDField);
			return cisDataImporter;
		}
		#endregion
		public string CisDataFileNamePersistenceString
		{
			get { return cisDataFileNamePersistenceString; }
			set { cisDataFileNamePersistenceString = value; }
		}

		public Syrofen.ProjectWiseFacade.IFileProxy CisDataFileNamePWProxy
		{
			get { return m_cisDataFileNamePWProxy; }
			set { m_cisDataFileNamePWProxy = value; }
		}
		private UnitConversionManager.UnitIndex flowUnit;
		private string cisDataFileName;
		private string cisDataFileNamePersistenceString;
		private Syrofen.ProjectWiseFacade.IFileProxy m_cisDataFileNamePWProxy;
	}
}
