using System;
using System.Globalization;
using System.Collections;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public partial class DaoDomainDataSetDataBroker : DaoDataBrokerBase, IDomainDataSetDataBroker
	{
		readonly string DomainElementIDsForLabelWildcardsQueryText = "PARAMETERS [@Label] Text, [@DomainDataSetID] Long; SELECT ElementID FROM HMIModelingElement " +
			"WHERE IsDeleted = False AND Label LIKE [@Label] AND DomainDataSetID = [@DomainDataSetID] AND ElementType = " + ((int)ModelingElementType.DomainElement).ToString(CultureInfo.InvariantCulture);

		readonly string DomainElementIDsForLabelQueryText = "PARAMETERS [@Label] Text, [@DomainDataSetID] Long; SELECT ElementID FROM HMIModelingElement " +
			"WHERE IsDeleted = False AND Label = [@Label] AND DomainDataSetID = [@DomainDataSetID] AND ElementType = " + ((int)ModelingElementType.DomainElement).ToString(CultureInfo.InvariantCulture);
		readonly string DomainElementTypeIDsQueryText = "PARAMETERS [@DomainDataSetID] Long; " +
			"SELECT DomainElementID AS ElementID, DomainElementTypeID FROM HMIDomainElement WHERE DomainDataSetID = [@DomainDataSetID] AND IsDeleted = False AND IsPrototype = False;";
		readonly string ElementIDsForGISIDQueryText = "PARAMETERS [@GISID] Text; SELECT ElementID FROM HMIModelingElementGISIDs WHERE GISID=[@GISID];";
		readonly string GISIDsForElementIDQueryText =
			"PARAMETERS [@ElementID] Long; SELECT GISID FROM HMIModelingElementGISIDs WHERE ElementID=[@ElementID];";
		readonly string DeleteAllGISIDsQueryText =
			"PARAMETERS [@ElementID] Long; DELETE * FROM HMIModelingElementGISIDs WHERE ElementID = [@ElementID]";

		readonly string ElementIDForExternalIDQueryText =
			"PARAMETERS [@ExternalID] Text; SELECT ElementID FROM HMIModelingElementExternalIDs WHERE ExternalIDType = [@ExternalIDType] AND ExternalID=[@ExternalID];";
		readonly string ExternalIDsForElementIDQueryText =
		    "PARAMETERS [@ElementID] Long; SELECT ExternalID FROM HMIModelingElementExternalIDs WHERE ElementID=[@ElementID] AND ExternalIDType = [@ExternalIDType];";

		private DaoRecordset calculationOptionsTable;
		private DaoRecordset modelingElementTable;
		private DaoRecordset domainDataSetTable = null;
		private DaoRecordset domainElementTable;
		private DaoRecordset supportElementTable;
		private DaoRecordset alternativeTable;
		private DaoRecordset modelingElementGISIDs;
		private DaoRecordset modelingElementExternalIDs;
		private DaoQueryDef selectDomainDataSetIDsQuery;
		private DaoQueryDef domainElementIDsForLabelQuery;
		private DaoQueryDef domainElementIDsForLabelWildcardsQuery;
		private DaoQueryDef domainElementTypeIDsQuery;
		private DaoQueryDef elementIDsForGISIDQuery;
		private DaoQueryDef gISIDsForElementIDQuery;
		private DaoQueryDef deleteAllGISIDsQuery;

		private DaoQueryDef elementIDForExternalIDQuery;
		private DaoQueryDef externalIDsForElementIDQuery;

		private IDictionary getOutcomingLinkIDsFromNodeQueries;
		private IDictionary getIncomingLinkIDsFromNodeQueries;
		private IDictionary specificDomainDataSetTableDic;

		const string SelectDomainDataSetIDsQueryText =
			"PARAMETERS [@DomainDataSetTypeID] Long; SELECT DomainDataSetID FROM HMIDomainDataSet WHERE DomainDataSetTypeID = [@DomainDataSetTypeID];";

		BulkOperationType currentBulkOperation;
		string[][] cachedRelations = null;

		public DaoDomainDataSetDataBroker(IDaoDataConnection dataConnection)
			:base(dataConnection)
		{
		}


		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			// The base dispose runs first. The recordsets and query defs held here are closed
			// afterwards, and each field is cleared so a second Dispose does nothing.
			base.Dispose (disposing);

			if (domainDataSetTable != null)
			{
				domainDataSetTable.Close();
				domainDataSetTable = null;
			}
			if (selectDomainDataSetIDsQuery != null)
			{
				selectDomainDataSetIDsQuery.Close();
				selectDomainDataSetIDsQuery = null;
			}
			if (modelingElementTable != null)
			{
				modelingElementTable.Close();
				modelingElementTable = null;
			}
			if (calculationOptionsTable != null)
			{
				calculationOptionsTable.Close();
				calculationOptionsTable = null;
			}

			if (domainElementTable != null)
			{
				domainElementTable.Close();
				domainElementTable = null;
			}

			if (supportElementTable != null)
			{
				supportElementTable.Close();
				supportElementTable = null;
			}
		
			if (alternativeTable != null)
			{
				alternativeTable.Close();
				alternativeTable = null;
			}

			if (deleteAllGISIDsQuery != null)
			{
				deleteAllGISIDsQuery.Close();
				deleteAllGISIDsQuery = null;
			}

			if (modelingElementGISIDs != null)
			{
				modelingElementGISIDs.Close();
				modelingElementGISIDs = null;
			}

			if (gISIDsForElementIDQuery != null)
			{
				gISIDsForElementIDQuery.Close();
				gISIDsForElementIDQuery = null;
			}

			if (elementIDsForGISIDQuery != null)
			{
				elementIDsForGISIDQuery.Close();
				elementIDsForGISIDQuery = null;
			}

			if (domainElementIDsForLabelQuery != null)
			{
				domainElementIDsForLabelQuery.Close();
				domainElementIDsForLabelQuery = null;
			}

			if (domainElementIDsForLabelWildcardsQuery != null)
			{
				domainElementIDsForLabelWildcardsQuery.Close();
				domainElementIDsForLabelWildcardsQuery = null;
			}

			// These dictionaries are not set back to null, so link queries used after Dispose
			// would come from the disposed cache.
			if (getOutcomingLinkIDsFromNodeQueries != null)
			{
				DisposeDictionary(GetOutcomingLinkIDsFromNodeQueries);
			}

			if (getIncomingLinkIDsFromNodeQueries != null)
			{
				DisposeDictionary(GetIncomingLinkIDsFromNodeQueries);
			}

			if (domainElementTypeIDsQuery != null)
			{
				domainElementTypeIDsQuery.Close();
				domainElementTypeIDsQuery = null;
			}

			if (specificDomainDataSetTableDic != null)
			{
				DisposeDictionary(specificDomainDataSetTableDic);
				specificDomainDataSetTableDic = null;
			}

			if (elementIDForExternalIDQuery != null)
			{
				elementIDForExternalIDQuery.Close();
				elementIDForExternalIDQuery = null;
			}

			if (externalIDsForElementIDQuery != null)
			{
				externalIDsForElementIDQuery.Close();
				externalIDsForElementIDQuery = null;
			}

			if (modelingElementExternalIDs != null)
			{
				modelingElementExternalIDs.Close();
				modelingElementExternalIDs = null;
			}
		}

		#endregion

		#region Properties..
		protected DaoRecordset DomainDataSetTable
		{
			get
			{ 
				if(domainDataSetTable == null)
				{ 
					domainDataSetTable = OpenTable("HMIDomainDataSet"); 
				} 
				return domainDataSetTable; 
			}
		}
		protected DaoRecordset SpecificDomainDataSetTable(int domainDataSetTypeID)
		{
			// Type-specific tables are opened on first use and kept open per type ID until
			// Dispose.
			if(specificDomainDataSetTableDic == null)	specificDomainDataSetTableDic = new Hashtable();
			
			DaoRecordset result = (DaoRecordset)specificDomainDataSetTableDic[domainDataSetTypeID];
			if (result == null)
			{
        string tableName = DataConnection.DomainDataSetTypeDataBroker.GetName(domainDataSetTypeID);
        specificDomainDataSetTableDic[domainDataSetTypeID] = result = OpenTable(tableName);
			}
			return result;
		}

		protected DaoRecordset DomainElementTable
		{
			get
			{ 
				if(domainElementTable == null)
				{ 
					domainElementTable = OpenTable("HMIDomainElement"); 
				} 
				return domainElementTable;
			}
		}
		protected DaoRecordset CalculationOptionsTable
		{
			get
			{ 
				if(calculationOptionsTable == null)
				{ 
					calculationOptionsTable = OpenTable("HMICalculationOptions"); 
				} 
				return calculationOptionsTable;
			}
		}
		protected DaoRecordset ModelingElementTable
		{
			get
			{ 
				if(modelingElementTable == null)
				{ 
					modelingElementTable = OpenTable("HMIModelingElement"); 
				} 
				return modelingElementTable;
			}
		}
		protected DaoRecordset ModelingElementGISIDsTable
		{
			get
			{ 
				if(modelingElementGISIDs == null)
				{ 
					modelingElementGISIDs = OpenTable("HMIModelingElementGISIDs"); 
				} 
				return modelingElementGISIDs;
			}
		}
		protected DaoRecordset ModelingElementExternalIDsTable
		{
			get
			{ 
				if(modelingElementExternalIDs == null)
				{ 
          modelingElementExternalIDs = OpenTable("HMIModelingElementExternalIDs"); 
				} 
				return modelingElementExternalIDs;
			}
		}		
		protected DaoRecordset SupportElementTable
		{
			get
			{ 
				if(supportElementTable == null)
				{ 
					supportElementTable = OpenTable("HMISupportElement"); 
				} 
				return supportElementTable;
			}
		}
		protected DaoRecordset AlternativeTable
		{
			get
			{ 
				if(alternativeTable == null)
				{ 
					alternativeTable = OpenTable("HMIAlternative"); 
				} 
				return alternativeTable;
			}
		}
		protected DaoQueryDef SelectDomainDataSetIDsQuery
		{
			get 
			{
				if (selectDomainDataSetIDsQuery == null)
				{
					selectDomainDataSetIDsQuery = NewQuery(SelectDomainDataSetIDsQueryText);
				}
				return selectDomainDataSetIDsQuery;
			}
		}

		protected DaoQueryDef DeleteAllGISIDsQuery
		{
			get
			{ 
				if(deleteAllGISIDsQuery == null)
				{ 
					deleteAllGISIDsQuery = NewQuery(DeleteAllGISIDsQueryText); 
				} 
				return deleteAllGISIDsQuery;
			}
		}

		protected DaoQueryDef GISIDsForElementIDQuery
		{
			get
			{ 
				if(gISIDsForElementIDQuery == null)
				{ 
					gISIDsForElementIDQuery = NewQuery(GISIDsForElementIDQueryText); 
				} 
				return gISIDsForElementIDQuery;
			}
		}

		protected DaoQueryDef ElementIDsForGISIDQuery
		{
			get
			{ 
				if(elementIDsForGISIDQuery == null)
				{ 
					elementIDsForGISIDQuery = NewQuery(ElementIDsForGISIDQueryText); 
				} 
				return elementIDsForGISIDQuery;
			}
		}

		protected DaoQueryDef ElementIDForExternalIDQuery
		{
			get
			{ 
				if(elementIDForExternalIDQuery == null)
				{ 
					elementIDForExternalIDQuery = NewQuery(ElementIDForExternalIDQueryText); 
				} 
				return elementIDForExternalIDQuery;
			}
		}

		protected DaoQueryDef ExternalIDsForElementIDQuery
		{
			get
			{ 
				if(externalIDsForElementIDQuery == null)
				{ 
					externalIDsForElementIDQuery = NewQuery(ExternalIDsForElementIDQueryText); 
				} 
				return externalIDsForElementIDQuery;
			}
		}

		protected DaoQueryDef DomainElementIDsForLabelWildcardsQuery
		{
			get
			{ 
        if(domainElementIDsForLabelWildcardsQuery == null)
				{ 
          domainElementIDsForLabelWildcardsQuery = NewQuery(DomainElementIDsForLabelWildcardsQueryText); 
				} 
        return domainElementIDsForLabelWildcardsQuery;
			}
		}
    
		protected DaoQueryDef DomainElementIDsForLabelQuery
		{
			get
			{ 
				if(domainElementIDsForLabelQuery == null)
				{ 
          domainElementIDsForLabelQuery = NewQuery(DomainElementIDsForLabelQueryText); 
				} 
				return domainElementIDsForLabelQuery;
			}
		}		

		/// <summary>
		/// One compiled query is cached per element type ID. Two subtypes that share a root still
		/// get separate cached query objects.
		/// </summary>
		protected DaoQueryDef GetIncomingLinkIDsToNodeQuery(int domainElementTypeID)
		{			
			if (GetIncomingLinkIDsFromNodeQueries[domainElementTypeID] == null)
			{
				GetIncomingLinkIDsFromNodeQueries[domainElementTypeID] =

          NewQuery(GetIncomingLinkIDsToNodeQueryText(GetBaseDomainElementTypeName(domainElementTypeID)));
			}

			return (DaoQueryDef)GetIncomingLinkIDsFromNodeQueries[domainElementTypeID];
		}

		protected DaoQueryDef GetOutcomingLinkIDsFromNodeQuery(int domainElementTypeID)
		{			
			if (GetOutcomingLinkIDsFromNodeQueries[domainElementTypeID] == null)
			{
				GetOutcomingLinkIDsFromNodeQueries[domainElementTypeID] =
          NewQuery(GetOutcomingLinkIDsFromNodeQueryText(GetBaseDomainElementTypeName(domainElementTypeID)));
			}

			return (DaoQueryDef)GetOutcomingLinkIDsFromNodeQueries[domainElementTypeID];
		}

		protected DaoQueryDef DomainElementTypeIDsQuery
		{
			get
			{ 
				if(domainElementTypeIDsQuery == null)
				{ 
					domainElementTypeIDsQuery = NewQuery(DomainElementTypeIDsQueryText); 
				} 
				return domainElementTypeIDsQuery;
			}
		}

		#endregion Properties

		#region Private method

		/// <summary>
		/// The type hierarchy is climbed until GetParentID returns 0, and the name of the topmost
		/// type is returned. Link queries are keyed on that root table name. For example, child 12
		/// with parent 5 whose parent is 0 yields the name of type 5.
		/// </summary>
		string GetBaseDomainElementTypeName(int domainElementTypeID)
		{
			// Get the base domain element type ID
			int parentID = domainElementTypeID;
			do
			{
				domainElementTypeID = parentID;
				parentID = DataConnection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);

			}while (parentID != 0);

			return DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);

		}


		/// <summary>
		/// Defines a 'basic' FROM/WHERE SQL statement that can be used to as a base for queries that check
		/// for duplicate label assignments.  Please note that this method will need to be reviewed if the 
		/// 'Model Element' concept is ever to be extended (at time of writing, the only requirements are that
		/// a modeling element has an entry in the HMIModelingElement table and is associated to a subclass of
		/// HMIModelingElement through one of the FieldType/ElementType pairings: (Alternative,Alternative), 
		/// (Domain,DomainElement), (Calculation,NumericalEngine), (Support,SupportElement), (Scenario,Scenario)
		/// </summary>
		/// <param name="sb"></param>
		/// <param name="modelingElementType"></param>
		/// <param name="elementTypeIDs"></param>
		/// <param name="domainDataSetID"></param>
		void AddDuplicateLabelFromWhereStatementBasic(StringBuilder sb, ModelingElementType modelingElementType,
			int[] elementTypeIDs, int domainDataSetID)
		{
			sb.Append("FROM HMIModelingElement ");

			switch (modelingElementType)
			{
				case ModelingElementType.DomainElement:
					sb.Append("INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = " +
						"HMIDomainElement.DomainElementID ");

					sb.Append("WHERE HMIDomainElement.IsPrototype = False AND ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMIDomainElement.DomainElementTypeID IN (");

						// Each requested domain element type also brings in all of its child
						// types, so asking for a base type covers its subtypes. The same ID can be
						// listed twice if one requested type is a child of another. IN accepts
						// that.
						foreach (int type in elementTypeIDs)
						{
							HmIDCollection subTypes = DataConnection.DomainElementTypeDataBroker.ChildIDs(type, true);
							subTypes.Add(type);
							foreach (int id in subTypes)
							{
								sb.Append(id);
								sb.Append(",");
							}
						}

						// This removes the trailing comma left by the loop. The list is never
						// empty here because of the Length > 0 check.
						sb.Remove(sb.Length - 1, 1);
						sb.Append(") AND ");
					}
					break;
				
				case ModelingElementType.SupportElement:
					sb.Append("INNER JOIN HMISupportElement ON HMIModelingElement.ElementID = " +
						"HMISupportElement.SupportElementID ");

					sb.Append("WHERE HMISupportElement.IsPrototype = False AND ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMISupportElement.SupportElementTypeID IN (");
						foreach (int type in elementTypeIDs)
						{
							sb.Append(type);
							sb.Append(",");
						}
						sb.Remove(sb.Length - 1, 1);
						sb.Append(") AND ");
					}
					break;
				
				case ModelingElementType.Alternative:
					sb.Append("INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = " +
						"HMIAlternative.AlternativeID WHERE ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMIAlternative.AlternativeTypeID IN (");
						foreach (int type in elementTypeIDs)
						{
							sb.Append(type);
							sb.Append(",");
						}
						sb.Remove(sb.Length - 1, 1);
						sb.Append(") AND ");
					}
					break;
					
				case ModelingElementType.CalculationOptions:
					sb.Append("INNER JOIN HMICalculationOptions ON HMIModelingElement.ElementID = " +
						"HMICalculationOptions.CalculationOptionsID WHERE ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMICalculationOptions.NumericalEngineTypeID IN (");
						foreach (int type in elementTypeIDs)
						{
							sb.Append(type);
							sb.Append(",");
						}
						sb.Remove(sb.Length - 1, 1);
						sb.Append(") AND ");
					}
					break;
				
				// Other types get no join and no type filter, only the data set and deleted
				// filters below.
				default:
					sb.Append("WHERE ");
					break;
			}

			sb.Append("HMIModelingElement.DomainDataSetID = ");
			sb.Append(domainDataSetID);
			sb.Append(" AND HMIModelingElement.IsDeleted = False ");

			// For Undefined, elements of every kind are compared.
			if (modelingElementType != ModelingElementType.All)
			{
				sb.Append(" AND HMIModelingElement.ElementType = ");
				sb.Append((int)modelingElementType);
			}
		}

		static string GetIncomingLinkIDsToNodeQueryText(string domainElementTypeName)
		{
			return GetLinkIDsToNodeQueryText(domainElementTypeName, "HMITopologyStopNodeID");
		}

		static string GetOutcomingLinkIDsFromNodeQueryText(string domainElementTypeName)
		{
			return GetLinkIDsToNodeQueryText(domainElementTypeName, "HMITopologyStartNodeID");
		}

		/// <summary>
		/// The query joins the alternative-record table of the root type with its alternative-data
		/// table on RecordID. It returns link elements whose start or stop node field equals the
		/// node in the given alternative, leaving out deleted rows and prototypes.
		/// </summary>
		static string GetLinkIDsToNodeQueryText(string domainElementTypeName, string fieldName)
		{
			return string.Format(CultureInfo.InvariantCulture, 
				"PARAMETERS [@NodeElementID] Long, [@AlternativeID] Long; SELECT HMIDomainElement.DomainElementID AS ElementID " +
				"FROM HMIDomainElement INNER JOIN ({0} INNER JOIN {1} ON [{0}].RecordID = [{1}].RecordID) " +
				"ON HMIDomainElement.DomainElementID = [{0}].DomainElementID " +
				"WHERE IsDeleted = False AND IsPrototype = False AND "+
				"{2} = [@NodeElementID] AND AlternativeID = [@AlternativeID];",
				DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeName, "HMIDataSetTopology"),
				DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, "HMIDataSetTopology"),
				fieldName);
		}

		IDictionary GetOutcomingLinkIDsFromNodeQueries
		{
			get	
			{ 
				if(getOutcomingLinkIDsFromNodeQueries == null)
				{ 
					getOutcomingLinkIDsFromNodeQueries = new Hashtable(); 
				} 
				return getOutcomingLinkIDsFromNodeQueries;
			}
		}

		IDictionary GetIncomingLinkIDsFromNodeQueries
		{
			get
			{ 
				if(getIncomingLinkIDsFromNodeQueries == null)
				{ 
					getIncomingLinkIDsFromNodeQueries = new Hashtable(); 
				} 
				return getIncomingLinkIDsFromNodeQueries;
			}
		}
		#endregion

		#region IDomainDataSetDataBroker Members

		/// <summary>
		/// Adds the specified name.
		/// </summary>
		/// <param name="domainDataSetTypeID">The domain data set type ID.</param>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public int Add(int domainDataSetTypeID, string name)
		{
			// The AutoNumber ID is read after AddNew but before Update. Jet assigns it on AddNew,
			// so it can be used for the row in the type-specific table.
			DomainDataSetTable.AddNew();
			DomainDataSetTable.SetFieldValue("DomainDataSetTypeID", domainDataSetTypeID);
			DomainDataSetTable.SetFieldValue("Name", name);
			DomainDataSetTable.SetFieldValue("Guid", DaoLibrary.GetPersistableGuid(Guid.NewGuid()));
			int newId = (int)DomainDataSetTable.GetFieldValue("DomainDataSetID");
			DomainDataSetTable.Update();

			string tableName = DataConnection.DomainDataSetTypeDataBroker.GetName(domainDataSetTypeID);
			// Not every data set type has a table of its own. A row is added there only when a
			// table named after the type exists, keyed by the same ID.
			if (TableExists(Database, tableName))
			{
				DaoRecordset recordset = SpecificDomainDataSetTable(domainDataSetTypeID);
				recordset.AddNew();
				recordset.SetFieldValue("DomainDataSetID", newId);
				recordset.Update();
			}
			return newId;
		}

		public int GetDomainDataSetTypeID(int id)
		{
			DomainDataSetTable.Seek(id);
			return (int)DomainDataSetTable.GetFieldValue("DomainDataSetTypeID");
		}

		public IHmIDToObjectDictionary GetDomainElementTypeIDs(int domainDataSetID)
		{
			IHmIDToObjectDictionary result = null;

			DomainElementTypeIDsQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			using (DaoRecordset recordSet = DomainElementTypeIDsQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				// NOTE: The following line seems goofy, but it is required. It appears the Jet drivers
				// do not recognize the query as "returning rows" unless you invoke "MoveLast"
				if (!recordSet.EOF)
				{
					recordSet.MoveLast();
				}
				int count = recordSet.RecordCount;
				if (!recordSet.BOF)
				{
					recordSet.MoveFirst();
				}
				
				// The dictionary is sized from the count. BulkLoadData then fills it with
				// ElementID keys and DomainElementTypeID values.
				result = (IHmIDToObjectDictionary)Syrofen.Support.Library.TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, count);
				
				recordSet.BulkLoadData(new IDictionary[] { result });
			}

			return result;
		}



		public void SetDomainDataSetTypeID(int id, int domainDataSetTypeID)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Edit();
			DomainDataSetTable.SetFieldValue("DomainDataSetTypeID", domainDataSetTypeID);
			DomainDataSetTable.Update();
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public string GetName(int id)
		{
			DomainDataSetTable.Seek(id);
			return (string)DomainDataSetTable.GetFieldValue("Name");
		}

		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		public void SetName(int id, string name)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Edit();
			DomainDataSetTable.SetFieldValue("Name",name);
			DomainDataSetTable.Update();
		}


		/// <summary>
		/// Returns the notes corresponding to the specified ID.
		/// </summary>
		/// <param name="id">ID of notes.</param>
		/// <returns>Notes.</returns>
		public string GetNotes(int id)
		{
			DomainDataSetTable.Seek(id);
			return (string)DomainDataSetTable.GetFieldValue("Notes");
		}


		/// <summary>
		/// Sets the notes corresponding to the specified ID.
		/// </summary>
		/// <param name="id">ID of notes.</param>
		/// <param name="notes">Notes.</param>
		public void SetNotes(int id, string notes)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Edit();
			DomainDataSetTable.SetFieldValue("Notes", notes);
			DomainDataSetTable.Update();
		}


		/// <summary>
		/// Gets the GUID corresponding to the specified ID.
		/// </summary>
		/// <param name="id">ID of GUID.</param>
		/// <returns>GUID.</returns>
		public Guid GetGuid(int id)
		{
			DomainDataSetTable.Seek(id);
			return DaoLibrary.GetGuid((string)DomainDataSetTable.GetFieldValue("Guid"));
		}


		/// <summary>
		/// Sets the GUID corresponding to the specified ID.
		/// </summary>
		/// <param name="id">ID of GUID.</param>
		/// <param name="guid">GUID.</param>
		public void SetGuid(int id, Guid guid)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Edit();
			DomainDataSetTable.SetFieldValue("Guid", DaoLibrary.GetPersistableGuid(guid));
			DomainDataSetTable.Update();
		}


		/// <summary>
		/// Deletes the specified ID.
		/// </summary>
		/// <param name="id">The id.</param>
		public void Delete(int id)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Delete();
		}

    /// <summary>
    /// Gets the sorted domain data set IDs by the given domain data set type ID
    /// </summary>
    /// <param name="domainDataSetTypeID">The domain data set type ID</param>
    /// <returns>Set of domain data set ids</returns>
		public HmIDCollection DomainDataSetIDs(int domainDataSetTypeID)
		{
			SelectDomainDataSetIDsQuery.SetParameterValue("[@DomainDataSetTypeID]", domainDataSetTypeID);
			HmIDCollection result;
			using (DaoRecordset recordset = SelectDomainDataSetIDsQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				result = new HmIDCollection();
				recordset.BulkLoadData(result);
			}
			return result;
		}

		public int GetDomainElementTypeID(int domainElementID)
		{
			DomainElementTable.Seek(domainElementID);
			return (int)DomainElementTable.GetFieldValue("DomainElementTypeID");
		}

		public int GetNumericalEngineTypeID(int calculationOptionsID)
		{
			CalculationOptionsTable.Seek(calculationOptionsID);
			return (int)CalculationOptionsTable.GetFieldValue("NumericalEngineTypeID");
		}

		public int GetSupportElementTypeID(int supportElementID)
		{
			SupportElementTable.Seek(supportElementID);
			return (int)SupportElementTable.GetFieldValue("SupportElementTypeID");
		}

		public int GetAlternativeTypeID(int alternativeID)
		{
			AlternativeTable.Seek(alternativeID);
			return (int)AlternativeTable.GetFieldValue("AlternativeTypeID");
		}

    /// <summary>
    /// Gets the indexed set of elements that match the targeted query parameters
    /// </summary>
    /// <param name="domainDataSetId">The ID of the domain dataset to target</param>
		/// <param name="label">The name, or pattern, being queried.  If <paramref name="useWildcards"/>
    /// is true, then this should be formatted in a format accepted by the DAO provider.</param>
		/// <param name="type">The modeling element type</param>
    /// <param name="elementTypeID">The explicit alternative, or element type to target.  For 
    /// instance, if we are seeking all 'Pond' elements, we would use <see cref="ModelingElementType.DomainElement"/>
    /// as for the <paramref name="type"/> field, and then supply the ID corresponding to the "Pond"
    /// element type in <paramref name="elementTypeID"/></param>
    /// <param name="useWildcards">If set to true, then the supplied <paramref name="label"/>
    /// is matched as a LIKE pattern.</param>
    /// <remarks>
    /// Sample usage:
    /// <code language="C#">
    ///     int domainDataSetId = GetCurrentDataSet().Id;
		///     int alternativeTypeId = GetCurrentAlternativeTypeId();
		///     int elementTypeId = GetCurrentElementTypeId();
    /// 
    ///     var ids = GetElementIDsForLabel(domainDataSetId, "", ModelingElementType.DomainElement, elementTypeId, false);
    /// </code>
    /// </remarks>
		public HmIDCollection GetElementIDsForLabel(int domainDataSetId, 
			string label, ModelingElementType type, int elementTypeID, bool useWildcards)
		{
			// An ad-hoc query is built on every call, because the join table and the type column
			// change with the element type. It is disposed in finally.
			HmIDCollection elementIDs = new HmIDCollection();
			DaoQueryDef queryDef = null;
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("PARAMETERS [@Label] Text, [@ModelingElementType] Long, [@ElementTypeID] Long, "+
					"[@DomainDataSetID] Long; ");

				string elementTableName = null;
				string elementIDField = null;
				string elementTypeIDField = null;

				// Types not listed here leave the table name null, and the SQL is then malformed.
				switch (type)
				{
					case ModelingElementType.Alternative:
						elementTableName = "HMIAlternative";
						elementIDField = "AlternativeID";
						elementTypeIDField = "AlternativeTypeID";
						break;

					case ModelingElementType.CalculationOptions:
						elementTableName = "HMICalculationOptions";
						elementIDField = "CalculationOptionsID";
						elementTypeIDField = "NumericalEngineTypeID";
						break;
					
					case ModelingElementType.DomainElement:
						elementTableName = "HMIDomainElement";
						elementIDField = "DomainElementID";
						elementTypeIDField = "DomainElementTypeID"; 
						break;
					
					case ModelingElementType.SupportElement:
						elementTableName = "HMISupportElement";
						elementIDField = "SupportElementID";
						elementTypeIDField = "SupportElementTypeID";
						break;
						
					case ModelingElementType.Scenario:
						elementTableName = "HMIScenario";
						elementIDField = "ScenarioID";
						elementTypeIDField = null;
						break;

					case ModelingElementType.SelectionSet:
						elementTableName = "HMISelectionSet";
						elementIDField = "SelectionSetID";
						elementTypeIDField = null;
						break;
				}

				sb.Append(string.Format(CultureInfo.InvariantCulture,
					"SELECT ElementID FROM HMIModelingElement INNER JOIN {0} ON HMIModelingElement.ElementID = {0}.{1} ",
					elementTableName, elementIDField));
				sb.Append(
					"WHERE HMIModelingElement.IsDeleted = False AND HMIModelingElement.ElementType = [@ModelingElementType] ");
				sb.Append("AND HMIModelingElement.DomainDataSetID = [@DomainDataSetID] ");
				
				// Scenarios and selection sets have no type column. The elementTypeID parameter is
				// still set but is not used in the query text.
				if (elementTypeIDField != null)
				{
					sb.Append(string.Format(CultureInfo.InvariantCulture,
						"AND {0}.{1} = [@ElementTypeID] ", elementTableName, elementTypeIDField));
				}

				// With wildcards the label is matched with LIKE using Jet pattern syntax, so a
				// literal pattern character in the label changes the meaning.
				sb.Append(string.Format(CultureInfo.InvariantCulture,
					"AND HMIModelingElement.Label {0} [@Label]", useWildcards ? "LIKE" : "="));

				queryDef = NewQuery(sb.ToString());
				queryDef.SetParameterValue("@Label", label);
				queryDef.SetParameterValue("@ModelingElementType", type);
				queryDef.SetParameterValue("@ElementTypeID", elementTypeID);
				queryDef.SetParameterValue("@DomainDataSetID", domainDataSetId);				

				using (DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					recordset.BulkLoadData(elementIDs);
				}
			}
			finally
			{
				if(queryDef != null)
					queryDef.Dispose();
			}

			return elementIDs;
		}

		public HmIDCollection GetDomainElementIDsForLabel(int domainDataSetId, string label, bool useWildcards)
		{
			HmIDCollection elementIDs = new HmIDCollection();
			DaoQueryDef queryDefinition;
			// The two cached queries differ only in = versus LIKE, and both are limited to domain
			// elements.
			if (useWildcards)
			{
				queryDefinition = DomainElementIDsForLabelWildcardsQuery;
			}
			else
			{
				queryDefinition = DomainElementIDsForLabelQuery;
			}

			queryDefinition.SetParameterValue("@Label", label);
			queryDefinition.SetParameterValue("@DomainDataSetID", domainDataSetId);

			using (DaoRecordset recordset = queryDefinition.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				recordset.BulkLoadData(elementIDs);
			}

			return elementIDs;
		}

    /// <summary>
    /// Gets the label for a targeted modeling element
    /// </summary>
    /// <param name="domainDataSetID">The domain dataset the 
    /// <paramref name="elementID"/> belongs to</param>
    /// <param name="elementID">The element ID to target - this is an unique identifier
    /// for all modeling elements</param>
    /// <returns>The label, or null if the element does not exist in the given
    /// <paramref name="domainDataSetID"/> or is deleted.</returns>
    /// <remarks>
    /// Sample usage:
    /// <code language="C#">
	  ///     private string GetDomainElementLabel(DomainElement element)
	  ///		{
	  /// 	   string result = null;
		///        if (element != null)
		///        {
		///            result = element.DomainDataSet.Modeler.AgentDataBroker.GetLabel(element.DomainDataSet.Id,element.Id);
		///        }
		///        return result;
		///    }
    /// </code>
    /// </remarks>
		public string GetLabel(int domainDataSetID, int elementID)
		{
			// A missing ID, another data set or a deleted row all give null.
			ModelingElementTable.Seek(elementID);

			if (!ModelingElementTable.NoMatch)
			{
				int elementDataSetID = (int)ModelingElementTable.GetFieldValue("DomainDataSetID");
				if (elementDataSetID == domainDataSetID)
				{
					bool isDeleted = (bool)ModelingElementTable.GetFieldValue("IsDeleted");
					if (!isDeleted)
					{
						return (string) ModelingElementTable.GetFieldValue("Label");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns all ElementIDs with a null GISID.
		/// </summary>
		/// <param name="domainDataSetID">Domain Data Set ID.</param>
		/// <returns>ElementIDs.</returns>
		public IEnumerable< int > GetAllNullGISIDs(int domainDataSetID)
		{
			// DOESN'T SEEM TO USE DSDSID.
			yield return 0;
		}

		/// <summary>
		/// Returns all ElementIDs.
		/// </summary>
		/// <param name="domainDataSetID">Domain Data Set ID.</param>
		/// <returns>ElementIDs.</returns>
		public IEnumerable< GenericPair< int, string > > GetAllElementIdsWithGISIDs(int domainDataSetID)
		{
			// DOESN'T SEEM TO USE DSDSID.
			yield return new GenericPair< int, string >(-1, null);
		}

    /// <summary>
    /// Sets the GIS IDs for a targeted modeling element
    /// </summary>
    /// <param name="domainDataSetID">The domain dataset the <paramref name="elementID"/> belongs to.
    /// </param>
    /// <param name="elementID">The element ID to target - this is an unique identifier
    /// for all modeling elements</param>
		public void SetGISIDs(int domainDataSetID, int elementID, string value)
		{
		}

		public void AddGISIDToElementID(int elementID, string gisID)
		{
			ModelingElementGISIDsTable.AddNew();
			ModelingElementGISIDsTable.SetFieldValue("ElementID", elementID);
			ModelingElementGISIDsTable.SetFieldValue("GISID", gisID);
			ModelingElementGISIDsTable.Update();

			// Update the Modeling Element HMIModelingElementGISIDs counter
			ModelingElementTable.Seek(elementID);
			// The count field can be Null on older rows. In that case it starts from this addition
			// rather than adding to Null.
			object currentCount = ModelingElementTable.GetFieldValue("HMIModelingElementGISIDsCount");
			ModelingElementTable.Edit();
			if(currentCount is int)
			{
				int newCount = (int)currentCount + 1;
				ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount",newCount);
			}
			else
			{
				ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount",1);
			}
			ModelingElementTable.Update();
		}

		public void AddGISIDsToElementID(int elementID, StringCollection gisIDs)
		{
			foreach(string gisID in gisIDs)
			{
				ModelingElementGISIDsTable.AddNew();
				ModelingElementGISIDsTable.SetFieldValue("ElementID", elementID);
				ModelingElementGISIDsTable.SetFieldValue("GISID", gisID);
				ModelingElementGISIDsTable.Update();
			}

			// Update the Modeling Element HMIModelingElementGISIDs counter
			ModelingElementTable.Seek(elementID);
			// The counter is raised by the number of IDs supplied. An empty collection still
			// writes 0 into a Null counter.
			object currentCount = ModelingElementTable.GetFieldValue("HMIModelingElementGISIDsCount");
			ModelingElementTable.Edit();
			if(currentCount is int)
			{
				int newCount = (int)currentCount + gisIDs.Count;
				ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount",newCount);
			}
			else
			{
				ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount",gisIDs.Count);
			}
			ModelingElementTable.Update();
		}

    /// <summary>
    /// Unlike AddGISIDsToElementID, the count field is not changed here, so the caller must keep
    /// HMIModelingElementGISIDsCount in step.
    /// </summary>
    public void CopyGISIDsToElementID(int elementID, StringCollection gisIDs)
    {
      foreach (string gisID in gisIDs)
      {
        ModelingElementGISIDsTable.AddNew();
        ModelingElementGISIDsTable.SetFieldValue("ElementID", elementID);
        ModelingElementGISIDsTable.SetFieldValue("GISID", gisID);
        ModelingElementGISIDsTable.Update();
      }
    }


		public void DeleteAllGISIDs(int elementID)
		{
			// The element's count field decides whether to skip. A Null count still runs the
			// delete, so rows written without counting are removed too.
			ModelingElementTable.Seek(elementID);
			object currentCount = ModelingElementTable.GetFieldValue("HMIModelingElementGISIDsCount");
			
			// Don't delete if there are none
			if(currentCount is int && (int)currentCount == 0)
				return;

			DeleteAllGISIDsQuery.SetParameterValue("@ElementID", elementID);

			// The row delete and the counter reset run in one transaction, so the count never says
			// 0 while rows remain, or the reverse.
			Database.BeginTrans();
			try
			{
				DeleteAllGISIDsQuery.Execute();

				ModelingElementTable.Edit();
				ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount",0);
				ModelingElementTable.Update();
				Database.CommitTrans();
			}
			catch(Exception ex)
			{
				Database.RollbackTrans();
				// "throw ex" resets the stack trace to this method.
				throw ex;				
			}
		}

		public StringCollection GetGISIDsForElementID(int domainDataSetID, int elementID)
		{
			StringCollection result = new StringCollection();

			GISIDsForElementIDQuery.SetParameterValue("@ElementID", elementID);
			using(DaoRecordset recordset = GISIDsForElementIDQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				while(!recordset.EOF)
				{
					// A Null GISID is returned as an empty string, so callers never see null
					// entries.
					string gisId = recordset.GetFieldValue(0) as string;
					if (gisId == null)
					{
						gisId = string.Empty;
					}
					result.Add(gisId);
					recordset.MoveNext();
				}
			}
			return result;
		}

		public HmIDCollection GetDeletedElementIDsForGISID(int domainDataSetID, string gisID)
		{
			// The GISID table has no data set column. Matches are filtered per row by seeking the
			// element, and here only deleted elements of the data set are kept.
			HmIDCollection result = new HmIDCollection(1);
			ElementIDsForGISIDQuery.SetParameterValue("@GISID", gisID);
			using(DaoRecordset recordset = ElementIDsForGISIDQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				while(!recordset.EOF)
				{
					int id = recordset.GetInt32FieldValue(0);
					ModelingElementTable.Seek(id);
					if((bool)ModelingElementTable.GetFieldValue("IsDeleted") &&
						(int)ModelingElementTable.GetFieldValue("DomainDataSetID") == domainDataSetID)
						result.Add(id);
					recordset.MoveNext();
				}
			}
			return result;
		}

		public HmIDCollection GetElementIDsForGISID(int domainDataSetID, string gisID)
		{
			HmIDCollection result = new HmIDCollection(1);

			ElementIDsForGISIDQuery.SetParameterValue("@GISID", gisID);
			using(DaoRecordset recordset = ElementIDsForGISIDQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				while(!recordset.EOF)
				{
					int id = recordset.GetInt32FieldValue(0);
					ModelingElementTable.Seek(id);
					// This is the same lookup as above, but it keeps only elements of the data set
					// that are not deleted.
					if(!(bool)ModelingElementTable.GetFieldValue("IsDeleted") &&
						(int)ModelingElementTable.GetFieldValue("DomainDataSetID") == domainDataSetID)
						result.Add(id);
					recordset.MoveNext();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns element IDs that are flagged as isDeleted = true.
		/// </summary>
		/// <param name="domainDataSetID">The domain data set ID.</param>
		/// <returns>IDictionary of key=GISID, value=HmIDCollection</returns>
		public IDictionary GetDeletedGISIDToElementIDsMap(int domainDataSetID)
		{
			IDictionary result = new Hashtable();
			using(DaoQueryDef q = NewQuery("SELECT GISID, HMIModelingElementGISIDs.ElementID " +
				"FROM HMIModelingElement INNER JOIN HMIModelingElementGISIDs "+
				"ON HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID " +
				"WHERE IsDeleted = True AND DomainDataSetID = " + domainDataSetID.ToString()))
			{
				using(DaoRecordset recordset = q.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					while(!recordset.EOF)
					{
						object value = recordset.GetFieldValue("GISID");
						// Rows are grouped by GISID. One GISID can map to several deleted
						// elements, and a Null GISID is not a valid Hashtable key and throws.
						HmIDCollection ids = (HmIDCollection)result[value];
						if(ids == null)
						{
							ids = new HmIDCollection(1);
							result[value] = ids;
						}
						ids.Add((int)recordset.GetFieldValue("ElementID"));
						recordset.MoveNext();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns element IDs that are flagged as isDeleted = false.
		/// </summary>
		/// <param name="domainDataSetID">The domain data set ID.</param>
		/// <returns>IDictionary of keys=GISID.</returns>
		public IDictionary GetUniqueGISIDsSet(int domainDataSetID)
		{
			IDictionary result = new Hashtable();
			using(DaoQueryDef q = NewQuery("SELECT DISTINCT GISID FROM HMIModelingElement " +
				"INNER JOIN HMIModelingElementGISIDs ON HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID " +
				"WHERE IsDeleted = False AND DomainDataSetID = " + domainDataSetID.ToString()))
			{
				using(DaoRecordset recordset = q.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					while(!recordset.EOF)
					{
						object value = recordset.GetFieldValue("GISID");
						// Only the keys carry meaning. The value is a placeholder.
						result[value] = result;
						recordset.MoveNext();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns an external element ID given its ExternalIDType and ExternalID.  Requires database that supports ExternalIDs.
		/// </summary>
		/// <param name="domainDataSetID">The domain data set ID.</param>
		/// <param name="idType">The ExternalIDType.</param>
		/// <param name="externalID">The ExternalID.</param>
		/// <returns>The element's ID, or null if none were found.</returns>
		public int? GetElementIDForExternalID(int domainDataSetID, ExternalIDType idType, string externalID)
		{
			ElementIDForExternalIDQuery.SetParameterValue("@ExternalIDType", (int)idType);
			ElementIDForExternalIDQuery.SetParameterValue("@ExternalID", externalID);
			using(DaoRecordset recordset = ElementIDForExternalIDQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				// Only the first matching row is used. Another element with the same external ID
				// in a different data set is not looked at, and null is returned instead.
				if(recordset.EOF)
					return null;
				int id = recordset.GetInt32FieldValue(0);
				if(GetDomainDataSetID(id) != domainDataSetID)
					return null;
				return id;
			}
		}
		/// <summary>
		/// Returns all ExternalIDs of a given ExternalIDType for a given element.  Requires database that supports ExternalIDs.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="idType">The ExternalIDType.</param>
		/// <returns>List of external IDs for the element.</returns>
		public IList<string> GetExternalIDs(int elementID, ExternalIDType idType)
		{
			IList<string> result = new List<string>(1);
			ExternalIDsForElementIDQuery.SetParameterValue("@ElementID", elementID);
			ExternalIDsForElementIDQuery.SetParameterValue("@ExternalIDType", (int)idType);
			using(DaoRecordset recordset = ExternalIDsForElementIDQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				while(!recordset.EOF)
				{
					// A Null ExternalID fails this cast.
					string value = (string)recordset.GetFieldValue(0);
					result.Add(value);
					recordset.MoveNext();
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a list of ExternalIDs of a given ExternalIDType for a given element.  Requires database that supports ExternalIDs.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="idType">The ExternalIDType.</param>
		/// <param name="externalIDs">The list of ExtermalIDs.</param>
		public void AddExternalIDs(int elementID, ExternalIDType idType, IList<string> externalIDs)
		{
			foreach(string id in externalIDs)
			{
				ModelingElementExternalIDsTable.AddNew();
				ModelingElementExternalIDsTable.SetFieldValue("ElementID", elementID);
				ModelingElementExternalIDsTable.SetFieldValue("ExternalIDType", (int)idType);
				ModelingElementExternalIDsTable.SetFieldValue("ExternalID", id);
				ModelingElementExternalIDsTable.Update();
			}
		}

		/// <summary>
		/// Clears all ExternalIDs of a given ExternalIDType for a given element.  Requires database that supports ExternalIDs.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="idType">The ExternalIDType.</param>
		public void ClearExternalIDs(int elementID, ExternalIDType idType)
		{
			Database.Execute(string.Format(CultureInfo.InvariantCulture,
				"DELETE FROM HMIModelingElementExternalIDs " +
				"WHERE ExternalIDType = {0} AND ElementID = {1}",
				((int)idType).ToString(), elementID.ToString()));
		}

		/// <summary>
		/// Clears all ExternalIDs of a given ExternalIDType.  Requires database that supports ExternalIDs.
		/// </summary>
		/// <param name="idType">The ExternalIDType.</param>
		public void ClearAllExternalIDs(int domainDataSetID, ExternalIDType idType)
		{
			// Only IDs of this type on elements of the given data set are removed.
			Database.Execute(string.Format(CultureInfo.InvariantCulture,
				"DELETE FROM HMIModelingElementExternalIDs WHERE ExternalIDType = {0} " +
				"AND ElementID IN (SELECT ElementID FROM HMIModelingElement WHERE DomainDataSetID = {1})",
				((int)idType).ToString(), domainDataSetID.ToString(CultureInfo.InvariantCulture)));
		}

		public string GetLabelForDomainElementID(int domainDataSetID, int domainElementID)
		{
			// This has the same checks as GetLabel, but throws IndexOutOfRangeException instead of
			// returning null.
			ModelingElementTable.Seek(domainElementID);
			if(!ModelingElementTable.NoMatch)
			{
				if((int)ModelingElementTable.GetFieldValue("DomainDataSetID") == domainDataSetID)
				{
					if(!(bool)ModelingElementTable.GetFieldValue("IsDeleted"))
					{
						return (string) ModelingElementTable.GetFieldValue("Label");
					}
				}
			}
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// The hashtable is used as a set, so a link found under more than one element type, or
		/// found twice, appears only once. The order of the result follows the hashtable, not the
		/// query.
		/// </summary>
		public HmIDCollection GetIncomingLinkIDsToNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs)
		{
			// Handle occasional duplicate links
			IHmIDToDoubleDictionary result = new HmIDToDoubleHashtable();
			
			for (int i = 0; i < domainElementTypeIDs.Count; i++)
			{				
				int domainElementTypeID = domainElementTypeIDs[i];
				
				DaoQueryDef queryDef = GetIncomingLinkIDsToNodeQuery(domainElementTypeID);

				queryDef.SetParameterValue("[@NodeElementID]", domainElementID);
				queryDef.SetParameterValue("[@AlternativeID]", alternativeID);

				using(DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					while(!recordset.EOF)
					{
						result[recordset.GetInt32FieldValue(0)] = 0;
						recordset.MoveNext();
					}
				}
			}

			HmIDCollection resultIDs = new HmIDCollection(result.Count);
			IHmIDToDoubleDictionaryEnumerator resultEnumerator = result.GetEnumerator();
			while (resultEnumerator.MoveNext())
			{
				resultIDs.Add(resultEnumerator.Int32Key);
			}

			return resultIDs;
		}

		
		/// <summary>
		/// The outgoing search matches on the start node field. It otherwise works the same way as
		/// the incoming search.
		/// </summary>
		public HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs)
		{
			// Handle occasional duplicate links
			IHmIDToDoubleDictionary result = new HmIDToDoubleHashtable();

			for (int i = 0; i < domainElementTypeIDs.Count; i++)
			{				
				int domainElementTypeID = domainElementTypeIDs[i];
				
				DaoQueryDef queryDef = GetOutcomingLinkIDsFromNodeQuery(domainElementTypeID);

				queryDef.SetParameterValue("[@NodeElementID]", domainElementID);
				queryDef.SetParameterValue("[@AlternativeID]", alternativeID);

				using(DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					while(!recordset.EOF)
					{
						result[recordset.GetInt32FieldValue(0)] = 0;
						recordset.MoveNext();
					}
				}
			}

			HmIDCollection resultIDs = new HmIDCollection(result.Count);
			IHmIDToDoubleDictionaryEnumerator resultEnumerator = result.GetEnumerator();
			while (resultEnumerator.MoveNext())
			{
				resultIDs.Add(resultEnumerator.Int32Key);
			}

			return resultIDs;
		}

		/// <summary>
		/// Gets the element ids with duplicate labels.
		/// </summary>
		/// <param name="domainDataSetID">The domain data set ID.</param>
		/// <param name="modelingElementType">The modeling element type.</param>
		/// <param name="elementTypeIDs">The alternative type IDs (ignored <see cref="ModelingElementType"/> is not
		/// one of the following:  <see cref="ModelingElementType.Alternative"/>,<see cref="ModelingElementType.CalculationOptions"/>,
		/// <see cref="ModelingElementType.DomainElement"/> or  <see cref="ModelingElementType.SupportElement"/>).</param>
		/// <param name="ignoreBlanks">if set to <c>true</c> ignore blank labels.</param>
		/// <returns>Element IDs.</returns>
		/// <example>Give user option to ignore blank labels.</example>
		public HmIDCollection GetElementIDsWithDuplicateLabels(int domainDataSetID, ModelingElementType modelingElementType, int[] elementTypeIDs, bool ignoreBlanks)
		{
			// A row is selected when its label occurs more than once among the same filtered
			// elements of the data set.
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ElementID ");
			AddDuplicateLabelFromWhereStatementBasic(sb, modelingElementType, elementTypeIDs, domainDataSetID);
			sb.Append(
				" AND HMIModelingElement.Label IN (SELECT HMIModelingElement.Label "
				);
			AddDuplicateLabelFromWhereStatementBasic(sb, modelingElementType, elementTypeIDs, domainDataSetID);
			// Blank labels are only left out of the subquery. An outer row can still be returned
			// only through a label that occurs more than once.
			if(ignoreBlanks)
			{
				// "Label" is unqualified here, so it refers to the HMIModelingElement column only
				// as long as no joined table has a field of that name.
				sb.Append(" AND NOT Label IS NULL AND Label <>\"\"");
			}
			sb.Append(" GROUP BY Label HAVING Count(*) > 1)");

			HmIDCollection elementIDs = new HmIDCollection();
			using(DaoQueryDef queryDef = Database.CreateQueryDef(sb.ToString()))
			using(DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				recordset.BulkLoadData(elementIDs);
			}
			return elementIDs;
		}

		/// <summary>
		/// Returns the Domain DataSet ID corresponding to the given Modeling Element.
		/// </summary>
		/// <param name="modelingElementID">Modeling Element ID.</param>
		/// <returns>Domain DataSet ID.</returns>
		public int GetDomainDataSetID(int modelingElementID)
		{
			ModelingElementTable.Seek(modelingElementID);
			return (int)ModelingElementTable.GetFieldValue("DomainDataSetID");
		}
		
		public ModelingElementType GetModelingElementType(int elementID)
		{
			ModelingElementTable.Seek(elementID);
			return (ModelingElementType)ModelingElementTable.GetFieldValue("ElementType");
		}
		
		public void SetModelingElementType(int elementID, ModelingElementType type)
		{
			ModelingElementTable.Seek(elementID);
			ModelingElementTable.Edit();
			ModelingElementTable.SetFieldValue("ElementType", type);
			ModelingElementTable.Update();
		}

    /// <summary>
    /// Returns true if the specified <paramref name="modelingElementID"/> corresponds
    /// to a row in the "HMIModelingElement" table that has not been flagged as deleted.
    /// </summary>
    /// <param name="modelingElementID">The ID to check</param>
    /// <returns>A value indicating whether the <paramref name="modelingElementID"/>
    /// corresponds to an existing element in the database.</returns>
		public bool GetExists(int modelingElementID)
		{
			// The ID is checked against HMIModelingElement only. Deleted rows count as missing.
			ModelingElementTable.Seek(modelingElementID);
			if (ModelingElementTable.NoMatch)
			{
				return false;
			}
			return !(bool)ModelingElementTable.GetFieldValue("IsDeleted");
		}

		/// <summary>
		/// Like the SQLite broker: deleted elements count as available, and the data set is not
		/// checked.
		/// </summary>
		public bool IsElementAvailable(int domainDataSetID, int elementID)
		{
			ModelingElementTable.Seek(elementID);
			return !ModelingElementTable.NoMatch;
		}

		
		public void ExitBulkOperationState()
		{
			// Exiting while no bulk operation is active is a caller error.
			if (CurrentBulkOperationState == BulkOperationType.None)
			{
				throw new InvalidOperationException();
			}

			if (CurrentBulkOperationState == BulkOperationType.Insert)
			{
				// The foreign keys dropped on entry are created again one by one. A failure is
				// logged and counted, and the remaining relations are still tried.
				if (cachedRelations != null)
				{
					// The brokers are disconnected first, as on entry, because open recordsets on
					// a table can make the foreign-key change on it fail.
					DataConnection.DisconnectBrokers();

					int count = 0;
					for (int i = 0; i < cachedRelations.GetLength(0); i++)
					{
						string[] relation = cachedRelations[i];
						if (relation != null)
						{
							try
							{
								Database.CreateForeignKey(relation[0], relation[1], relation[2], relation[3], relation[4], int.Parse(relation[5]));
							}
							catch(Exception e)
							{
								count++;
								TraceLibrary.WriteLine(HmTraceLevel.Release, 
									this, "ExitBulkOperationState",
									string.Format(CultureInfo.InvariantCulture, "Failed recreating foreign-key from {0} to {1}. Message: {2}",
									relation[1], relation[3], e.Message
									));
							}
						}
					}
					
					// The cache is cleared before the count is checked, so a relation that failed
					// is not retried by a later exit. The operation still ends in Undefined only
					// when every relation came back, because the throw skips the state reset.
					cachedRelations = null;

					if (count > 0)
					{
						throw new ApplicationException(TextManager.Current["domainNForeignKeysFailedRecreatedDuringExitBulkInsert", count.ToString()]);
					}
				}
			}
			currentBulkOperation = BulkOperationType.None;
		}

		
		public void EnterBulkOperationState(BulkOperationType type)
		{
			// Bulk states do not nest. A second enter must wait for an exit.
			if (CurrentBulkOperationState != BulkOperationType.None)
			{
				// Bulk Operation is already in another state
				throw new InvalidOperationException();
			}

			currentBulkOperation = type;
			if (currentBulkOperation == BulkOperationType.Insert)
			{
				// Import mode caches every user relation and then drops it so bulk inserts are not
				// checked against foreign keys. Relations on system tables (names starting with
				// "MSys") and on tables with an ItemID field are left in place and their slot
				// stays null.
				DaoRelation[] relations = Database.Relations;
				cachedRelations = new string[relations.Length][];
				for (int i = 0; i < relations.Length; i++)
				{
					DaoRelation relation = relations[i];

					if (!relation.PrimaryTableName.StartsWith("MSys") 
						&& !relation.ForeignTableName.StartsWith("MSys")
						&& !FieldExists(Database, relation.PrimaryTableName, "ItemID")
						&& !FieldExists(Database, relation.ForeignTableName, "ItemID")
						)
					{
						// Each cached entry keeps name, primary table, primary field, foreign
						// table, foreign field and attributes, in the argument order
						// CreateForeignKey expects. Only the first field of each relation is kept,
						// so a relation over several fields comes back with only its first column.
						cachedRelations[i] = new string[]{
						relation.Name,
						relation.PrimaryTableName,
						relation.Fields[0].Name,
						relation.ForeignTableName,
						relation.Fields[0].ForeignName,
						relation.Attributes.ToString()};
					}
				}

				// STAGE ONE: Remove relationships.
				DataConnection.DisconnectBrokers();
				// Cached relations are dropped only after every one has been captured, because the
				// capture reads Database.Relations, which shrinks as keys are dropped.
				for (int i = 0; i < relations.Length; i++)
				{
					if (cachedRelations[i] != null)
					{
						try
						{
							// If one drop fails, the state goes back to Undefined and the keys
							// dropped so far (indices below i) are created again before the
							// exception is rethrown, so the database keeps its earlier relations.
							Database.DropForeignKey(cachedRelations[i][0]);
						}
						catch(Exception e)
						{
							// Revert back to None state
							currentBulkOperation = BulkOperationType.None;

							// Try recreating
							for (int j = 0; j < i; j++)
							{
								// Entries skipped during capture are null and are passed over.
								string[] relation = cachedRelations[j];
								if (relation != null)
									Database.CreateForeignKey(relation[0], relation[1], relation[2], relation[3], relation[4], int.Parse(relation[5]));
							}

							throw e;
						}
					}
				}
			}
		}


		/// <summary>
		/// Returns the current bulk operation state.
		/// </summary>
		/// <value><see cref="BulkOperationType.None"/>, <see cref="BulkOperationType.Insert"/>.</value>
		public BulkOperationType CurrentBulkOperationState
		{
			get
			{
				return currentBulkOperation;
			}
		}


		/// <summary>
		/// Returns the Active Scenario ID corresponding to the given Modeling DataSet.
		/// </summary>
		/// <param name="id">Modeling DataSet ID.</param>
		/// <returns>Active Scenario ID.</returns>
		public int GetActiveScenarioID(int id)
		{
			DomainDataSetTable.Seek(id);
			// A Null active scenario is reported as 0.
			object value = DomainDataSetTable.GetFieldValue("ActiveScenarioID");
			if(value is int)
				return (int)value;
			return 0;
		}


		/// <summary>
		/// Sets the Active Scenario ID corresponding to the given Modeling DataSet.
		/// </summary>
		/// <param name="id">Modeling DataSet ID.</param>
		/// <param name="scenarioID">Active Scenario ID.</param>
		public void SetActiveScenarioID(int id, int scenarioID)
		{
			DomainDataSetTable.Seek(id);
			DomainDataSetTable.Edit();
			// 0 is stored as Null, so "no active scenario" round-trips through
			// GetActiveScenarioID.
			DomainDataSetTable.SetFieldValue("ActiveScenarioID", scenarioID == 0 ? DBNull.Value : scenarioID);
			DomainDataSetTable.Update();
		}


		/// <summary>
		/// Returns the value corresponding to the given Modeling DataSet field type.
		/// </summary>
		/// <param name="dataSetID">Modeling DataSet ID.</param>
		/// <param name="fieldTypeID">Modeling DataSet field type ID.</param>
		/// <returns>Value.</returns>
		public object GetValue(int dataSetID, int fieldTypeID)
		{
			// The field is found by the name of the field type inside the table of the data set's
			// type. Each call first seeks the shared data set table.
			DaoRecordset recordset = SpecificDomainDataSetTable(GetDomainDataSetTypeID(dataSetID));
			recordset.Seek(dataSetID);
			string fieldName = DataConnection.DomainDataSetFieldTypeDataBroker.GetName(fieldTypeID);
			return recordset.GetFieldValue(fieldName);
		}


		/// <summary>
		/// Sets the value corresponding to the given Modeling DataSet field type.
		/// </summary>
		/// <param name="dataSetID">Modeling DataSet ID.</param>
		/// <param name="fieldTypeID">Modeling DataSet field type ID.</param>
		/// <param name="value">Value.</param>
		public void SetValue(int dataSetID, int fieldTypeID, object value)
		{
			DaoRecordset recordset = SpecificDomainDataSetTable(GetDomainDataSetTypeID(dataSetID));
			recordset.Seek(dataSetID);
			string fieldName = DataConnection.DomainDataSetFieldTypeDataBroker.GetName(fieldTypeID);
			recordset.Edit();
			recordset.SetFieldValue(fieldName, value);
			recordset.Update();
		}

		public void SetChangeTrackingEnabled(int id, bool value){}
		public bool GetChangeTrackingEnabled(int id){ return false; }
		public void SetChangeTrackingLocked(int id, bool value){}
		public bool GetChangeTrackingLocked(int id){ return false; }
		public void SetChangeTrackingPassword(int id, string value){}
		public string GetChangeTrackingPassword(int id){ return string.Empty; }
		public void SetChangeTrackingPromptOnOpen(int id, bool value){}
		public bool GetChangeTrackingPromptOnOpen(int id){ return false; }
		#endregion
	}
}
