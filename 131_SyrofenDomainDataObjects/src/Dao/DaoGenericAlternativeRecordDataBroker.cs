/*
 * Maps one alternative type on one domain element type to two tables, and creates, checks and
 * drops those tables. Each domain element type gets its own "{type}_{alternative}_Data" table
 * keyed by RecordID. The "_Record" pointer table is named after the topmost parent type that
 * supports the alternative, so descendant types share it and only add a data table tied to their
 * parent's by RecordID. Instance members resolve and cache these names through the connection's
 * type brokers, while the static members work from type names alone, so schema code can call them
 * without a broker.
 */
using System;
using System.Globalization;
using System.Text;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoGenericAlternativeRecordDataBroker : DaoAlternativeRecordDataBrokerBase
	{
		#region Fields (2) 

		/// <summary>
		/// Both name fields are filled on first read of their property. Null means not yet
		/// resolved, and Dispose sets them back to null.
		/// </summary>
		private string _pointerRecordTableName;
		private string _dataRecordTableName;

		#endregion Fields 

		#region Constructors (1) 

		public DaoGenericAlternativeRecordDataBroker(IDaoDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID)
            : base(dataConnection, alternativeTypeID, domainElementTypeID)
		{
		}

		#endregion Constructors 

		#region Properties (3) 

		/// <summary>
		/// Looked up once, because the name depends only on the type IDs given to the constructor
		/// and the names the brokers return for them.
		/// </summary>
		protected override string PointerRecordTableName
		{
			get
			{
				if (_pointerRecordTableName == null)
				{
					_pointerRecordTableName = GetPointerRecordTableName();
				}
					
				return _pointerRecordTableName;
			}
		}

		protected override string DataRecordTableName
		{
			get
			{
				if (_dataRecordTableName == null)
				{
					_dataRecordTableName = GetDataRecordTableName();
				}

				return _dataRecordTableName;
			}
		}

		/// <summary>
		/// The base class's alternative record table is the pointer table here, so this returns the
		/// same cached name.
		/// </summary>
		protected override string AlternativeRecordTableName
		{
			get
			{
				return PointerRecordTableName;
			}
		}

		#endregion Properties 

		#region Methods (17) 

		/// <summary>
		/// Passes the shared connection and this broker to the reader, together with the requested
		/// alternative, type IDs and field type IDs.
		/// </summary>
		protected override IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBrokerImpl(int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs)
		{
			return new DaoGenericAlternativeRecordDataReaderBroker(DataConnection, this, alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs);
		}

		/// <summary>
		/// Clears the cached names before the base class disposes. A later property read would look
		/// them up again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_pointerRecordTableName = null;
			_dataRecordTableName = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the name from the parent type returned by
		/// GetBaseParentIDSupportingAlternativeTypeID, not from this type. Example: Child derives
		/// from Base and Base supports alternative Alt, so the name is Base_Alt_Record.
		/// </summary>
		private string GetPointerRecordTableName()
		{
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
			int superParentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, AlternativeTypeID);
			string superParentDomainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(superParentDomainElementTypeID);

			return GetAlternativeRecordTableName(superParentDomainElementTypeName, alternativeTypeName);
		}

		/// <summary>
		/// Uses this type's own name, so in the same example the data table is Child_Alt_Data.
		/// </summary>
		private string GetDataRecordTableName()
		{
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
			string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);

			return AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
		}

		private string ColumnList()
		{
			return "";
		}

		/// <summary>
		/// Creates the data table first because the pointer table's _FK2 refers to it. Each table
		/// is created only when missing, and the pointer table's foreign keys are added only
		/// together with a newly created pointer table, so repeated calls leave existing tables
		/// alone. For an inherited type only the child data table and its RecordID relation are
		/// made, since the pointer table belongs to the super parent.
		/// </summary>
		public static void CreateNewAlternativeRecordTables(DaoDatabase database, string domainElementTypeName, string alternativeTypeName, string superParentDomainElementTypeName)
		{
			string pointerTableName = GetAlternativeRecordTableName(superParentDomainElementTypeName, alternativeTypeName);
			string dataTableName = AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
			// Child with super parent Base gives true; Base with itself gives false.
			bool isInherited = superParentDomainElementTypeName != domainElementTypeName;

			//create the data table if it does not exist
			if (!TableExists(database, dataTableName))
			{
				database.Execute(CreateDataTableQueryText(dataTableName, isInherited));
			}

			//if inherited create a relationship to the parent data table and return
			if (isInherited)
			{
				string parentDataTableName = AlternativeDataTableName(superParentDomainElementTypeName, alternativeTypeName);
				// The child data row reuses the parent data row's RecordID, which is why
				// CreateDataTableQueryText gives an inherited table LONG rather than COUNTER.
				CreateRelationIfDoesNotExist(database, dataTableName + "_FK1", parentDataTableName, "RecordID", dataTableName, "RecordID");
				return; 
			}

			//if the record table does not exist create it 
			if (!TableExists(database, pointerTableName))
			{
				database.Execute(CreateRecordTableQueryText(pointerTableName));

				//create the foreign keys for the record table
				database.CreateForeignKey(pointerTableName + "_FK1", alternativeTypeName, "AlternativeID", pointerTableName, "AlternativeID");
				database.CreateForeignKey(pointerTableName + "_FK3", domainElementTypeName, "DomainElementID", pointerTableName, "DomainElementID");
				database.CreateForeignKey(pointerTableName + "_FK2", dataTableName, "RecordID", pointerTableName, "RecordID");
			}
		}

		/// <summary>
		/// Unlike CreateNewAlternativeRecordTables, there is no existence check before the CREATE.
		/// The new table's RecordID is keyed to parentFieldName in parentTableName.
		/// </summary>
		public static void CreateNewDomainEnumeratedTypeMemberTable(DaoDatabase database, string domainElementTypeName, string subTypeMemberName, string parentTableName, string parentFieldName)
		{
			string tableName = GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, subTypeMemberName);

			//create the supplementary data table
			database.Execute(CreateEnumeratedTypeMemberTableQueryText(tableName));
			database.CreateForeignKey(tableName + "_FK1", parentTableName, parentFieldName, tableName, "RecordID");
		}

		/// <summary>
		/// Drops only when the table is present, so it can be called for a table that was never
		/// created.
		/// </summary>
		public static void DropDomainEnumeratedTypeMemberTable(DaoDatabase database, string domainElementTypeName, string subTypeMemberName)
		{
			string tableName = GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, subTypeMemberName);

			if (TableExists(database, tableName))
			{
				DropTable(database, tableName);
			}
		}

		/// <summary>
		/// Removes the constraints, then the pointer table, then the data table, which is the
		/// reverse of creation. Each step has its own try block that only traces a failure at
		/// Release level, so one missing constraint or table does not stop the rest. Inherited
		/// types drop just their data table and keep the super parent's shared pointer table.
		/// </summary>
		public static void DropAlternativeRecordTables(DaoDatabase database, string domainElementTypeName, string alternativeTypeName, string superParentDomainElementTypeName)
		{
			bool isInherited = superParentDomainElementTypeName != domainElementTypeName;
			string pointerTableName = GetAlternativeRecordTableName(superParentDomainElementTypeName, alternativeTypeName);
			string dataTableName = AlternativeDataTableName(domainElementTypeName, alternativeTypeName);

			//drop the constraints first
			try
			{
				if (!isInherited)
				{
					database.Execute(DropDomainElementIdConstraintQueryText(pointerTableName, dataTableName));
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(DaoGenericAlternativeRecordDataBroker), "DropAlternativeRecordTables", e);
			}

			try
			{
				if (!isInherited)
				{
					database.Execute(DropRecordIdConstraintQueryText(pointerTableName, dataTableName));
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(DaoGenericAlternativeRecordDataBroker), "DropAlternativeRecordTables", e);
			}

			//drop the record table
			if (!isInherited)
			{
				try
				{
					DropTable(database, pointerTableName);
				}
				catch (Exception e)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(DaoGenericAlternativeRecordDataBroker), "DropAlternativeRecordTables", e);
				}
			}

			//remove the data table
			try
			{
				DropTable(database, dataTableName);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(DaoGenericAlternativeRecordDataBroker), "DropAlternativeRecordTables", e);
			}
		}

		/// <summary>
		/// The results follow the order of the names passed in. The non-short-circuit &amp; gives
		/// true only when both the pointer table and the data table exist.
		/// </summary>
		public static bool AlternativeRecordTablesExist(DaoDatabase database, string domainElementTypeName, string alternativeTypeName, string superParentDomainElementTypeName)
		{
			string pointerTableName = GetAlternativeRecordTableName(superParentDomainElementTypeName, alternativeTypeName);
			string dataTableName = AlternativeDataTableName(domainElementTypeName, alternativeTypeName);

			bool[] results = TableExists(database, new[] {pointerTableName, dataTableName});

			return results[0] & results[1];
		}

		/// <summary>
		/// Example: ("Pipe", "Geometry") gives Pipe_Geometry_Data. The invariant culture keeps the
		/// name independent of the machine's locale.
		/// </summary>
		public static string AlternativeDataTableName(string domainElementTypeName, string alternativeTypeName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_Data", domainElementTypeName, alternativeTypeName);
		}

		/// <summary>
		/// Called with the super parent's name for the pointer table, e.g. Base_Alt_Record.
		/// </summary>
		public static string GetAlternativeRecordTableName(string domainElementTypeName, string alternativeTypeName)
		{
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_Record", domainElementTypeName, alternativeTypeName);
		}

		/// <summary>
		/// A non-inherited data table numbers RecordID itself with COUNTER. An inherited one uses
		/// LONG because its value must match the parent data row's RecordID.
		/// </summary>
		public static string CreateDataTableQueryText(string tableName, bool isInherited)
		{
			return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`RecordID` {1} NOT NULL, constraint `{0}_PK` primary key (`RecordID`));", 
				tableName, isInherited ? "LONG" : "COUNTER");
		}

		private static string CreateEnumeratedTypeMemberTableQueryText(string enumeratedTypeTableName)
		{
			return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`RecordID` LONG NOT NULL, constraint `{0}_PK` primary key (`RecordID`));", 
				enumeratedTypeTableName);
		}

		/// <summary>
		/// The primary key on AlternativeID and DomainElementID allows one pointer row per element
		/// in each alternative. RecordID links that row to a data table row.
		/// </summary>
		private static string CreateRecordTableQueryText(string tableName)
		{
			StringBuilder retVal = new StringBuilder("CREATE TABLE `");

			retVal.Append(tableName);
			retVal.Append("` (`AlternativeID` LONG NOT NULL, `DomainElementID` LONG NOT NULL, `RecordID` LONG NOT NULL, `IsLocal` YESNO, constraint `");
			retVal.Append(tableName);
			retVal.Append("_PK` primary key (`AlternativeID`, `DomainElementID`));");

			return retVal.ToString();
		}

		private static string DropDomainElementIdConstraintQueryText(string recordTableName, string dataTableName)
		{
			return string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} DROP CONSTRAINT {1};", recordTableName, recordTableName + "_FK2");
		}

		private static string DropRecordIdConstraintQueryText(string recordTableName, string dataTableName)
		{
			return string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} DROP CONSTRAINT {1};", recordTableName, recordTableName + "_FK3");
		}

		#endregion Methods 
	}
}
