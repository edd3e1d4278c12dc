using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.SQLite;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
	public partial class SqliteAlternativeFieldComparer : IAlternativeFieldComparer
	{
		/// <summary>
		/// Differences of a double field at or below this tolerance are not reported; the value is
		/// written into the SQL with the invariant culture so the decimal separator is always a
		/// dot.
		/// </summary>
		private const double FuzzyComparisonDiff = 0.000001;

		private IDomainDataSet domainDataSet;
		private SQLiteConnection connection;
		private IDataConnection dataConnection;

		#region IAlternativeFieldComparer Members

		/// <summary>
		/// Must run before either comparison method; the data source is expected to be a
		/// DataSourceBase whose connection is an ISqliteDataConnection, otherwise the casts throw
		/// InvalidCastException.
		/// </summary>
		public void Initialize( IDomainDataSet domainDataSet )
		{
			this.domainDataSet = domainDataSet;
			this.dataConnection = ( (DataSourceBase)this.DomainDataSet.DomainDataSetManager.DataSource ).GetDataConnection();
			this.connection = ( (ISqliteDataConnection)this.DataConnection ).Connection;
		}

		public ElementIdentifierCollection GetElementIDsWithDifferences( IDomainElementFieldType fieldType, int alternativeID1, int alternativeID2 )
		{
			// Collection fields need the item-wise overload, which also reports positions, so they
			// are rejected here.
			if ( fieldType.FieldDataType() == FieldDataType.Collection )
			{
				throw new ArgumentException();
			}

			ElementIdentifierCollection diffIDs = new ElementIdentifierCollection();
			HmIDCollection fieldSupportedTypeIDs = fieldType.SupportedDomainElementTypeIDs();

			IDictionary<int, int> baseSupportedTypeIDLookup = new Dictionary<int, int>( fieldSupportedTypeIDs.Count );
			foreach ( int supportedTypeID in fieldSupportedTypeIDs )
			{
				int parentID = this.DataConnection.DomainElementTypeDataBroker.GetParentID( supportedTypeID );
				// Each visited type is recorded so that a later subtype whose parent was already
				// queried is skipped, which stops the same elements being returned twice.
				baseSupportedTypeIDLookup[ supportedTypeID ] = supportedTypeID;

				// Only a type whose parent is not in the lookup gets a query; this depends on
				// parents coming before their subtypes in the supported type list.
				if ( !baseSupportedTypeIDLookup.ContainsKey( parentID ) )
				{
					using ( SQLiteCommand command = new SQLiteCommand( NewFieldDiffQueryText( supportedTypeID, fieldType, alternativeID1, alternativeID2 ), this.Connection ) )
					{
						this.AddParameters( command );
						using ( DbDataReader reader = command.ExecuteReader() )
						{
							while ( reader.Read() )
							{
								int itemTypeID = reader.GetInt32( 0 );
								// Column 0 is read as the type ID and column 1 as the element ID,
								// in the order the outer header selects them.
								ElementIdentifier diffID = new ElementIdentifier( reader.GetInt32( 1 ), itemTypeID );
								diffIDs.Add( diffID );
							}
						}
					}
				}
			}

			return diffIDs;
		}

		public IList<KeyValuePair<ElementIdentifier, IList<int>>> GetElementIDsWithDifferences( IDomainElementFieldType collectionFieldType, IFieldType fieldType, int alternativeID1, int alternativeID2 )
		{
			// The member field has to belong to the given collection field, because its column is
			// read from that collection's table.
			if ( ( collectionFieldType.FieldDataType() != FieldDataType.Collection ) || ( fieldType.ParentCollectionFieldType.Id != collectionFieldType.Id ) )
			{
				throw new ArgumentException();
			}

			IList<KeyValuePair<ElementIdentifier, IList<int>>> diffIDsList = new List<KeyValuePair<ElementIdentifier, IList<int>>>();
			HmIDCollection fieldSupportedTypeIDs = collectionFieldType.SupportedDomainElementTypeIDs();

			IDictionary<int, int> baseSupportedTypeIDLookup = new Dictionary<int, int>( fieldSupportedTypeIDs.Count );
			foreach ( int supportedTypeID in fieldSupportedTypeIDs )
			{
				int parentID = this.DataConnection.DomainElementTypeDataBroker.GetParentID( supportedTypeID );
				baseSupportedTypeIDLookup[ supportedTypeID ] = supportedTypeID;

				if ( !baseSupportedTypeIDLookup.ContainsKey( parentID ) )
				{
					using ( SQLiteCommand command = new SQLiteCommand( NewCollectionFieldDiffQueryText( supportedTypeID, collectionFieldType, fieldType, alternativeID1, alternativeID2 ), this.Connection ) )
					{
						using ( DbDataReader reader = command.ExecuteReader() )
						{
							int currentItemTypeID = 0;
							IList<int> differentIndexes = null;

							while ( reader.Read() )
							{
								int itemTypeID = reader.GetInt32( 0 );
								int elementID = reader.GetInt32( 1 );
								int unifiedItemIndex = reader.GetInt32( 2 );

								// Rows are sorted by element and then position, so a new group is
								// started whenever the value in column 0 changes; elements whose
								// IDs are equal share one entry.
								if ( currentItemTypeID != itemTypeID )
								{
									ElementIdentifier diffID = new ElementIdentifier( elementID, itemTypeID );
									currentItemTypeID = itemTypeID;
									differentIndexes = new List<int>();

									diffIDsList.Add( new KeyValuePair<ElementIdentifier, IList<int>>( diffID, differentIndexes ) );
								}

								// differentIndexes is never null here, because the first row
								// always has a nonzero column 0 value and opens a group, assuming
								// IDs are never zero.
								differentIndexes.Add( unifiedItemIndex );
							}
						}
					}
				}
			}

			return diffIDsList;
		}

		#endregion

		#region FieldType Difference SQL Statement

		private void AddOuterSQLHeader( StringBuilder sb )
		{
			sb.Append( "SELECT Data1.DomainElementID, Data1.DomainElementTypeID FROM " );
		}

		private void GetAlternativeFieldTables( IDomainElementFieldType fieldType, int domainElementTypeID, out string dataTableName )
		{
			int alternativeTypeID = fieldType.AlternativeType.Id;
			string alternativeTypeName = fieldType.AlternativeType.Name;
			int supportedFieldBaseParentTypeID = this.DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( domainElementTypeID, alternativeTypeID );
			int fieldTypeID = this.DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID( domainElementTypeID, fieldType.Id );
			string parentTypeName = this.DataConnection.DomainElementTypeDataBroker.GetName( supportedFieldBaseParentTypeID );
			// The second lookup replaces the first, so the table name comes from the base type
			// that supports the field itself rather than the alternative.
			parentTypeName = this.DataConnection.DomainElementTypeDataBroker.GetName( fieldTypeID );

			dataTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName( alternativeTypeName, parentTypeName );
		}

		private void AddOuterWhereStatement( StringBuilder sb, string fieldTypeName, FieldDataType fieldDataType )
		{
			sb.Append( "WHERE Data1.DomainElementID = Data2.DomainElementID AND " );
			switch ( fieldDataType )
			{
				case FieldDataType.Double:
					// A double counts as changed only when the values differ by more than the
					// tolerance; for example 1.0000005 and 1.0 are treated as equal.
					sb.Append( string.Format( CultureInfo.InvariantCulture, "Abs(Data1.{0} - Data2.{0}) > {1};", fieldTypeName, FuzzyComparisonDiff.ToString( "G", CultureInfo.InvariantCulture ) ) );
					break;
				case FieldDataType.String:
					// NOTE:  Need to explicitly handle case where one of the values is NULL.  Unlike other comparisons (E.G. 1 != NULL), again unlike almost every other programming environment, Sqlite seems to treat that comparison as always false.
					sb.Append( string.Format( CultureInfo.InvariantCulture, "(Data1.{0} <> Data2.{0} OR (Data1.{0} IS NULL AND NOT Data2.{0} IS NULL) OR (NOT Data1.{0} IS NULL AND Data2.{0} IS NULL));", fieldTypeName ) );
					break;
				default:
					// For other data types, plain <> yields NULL and so drops the row when either
					// side is NULL.
					sb.Append( string.Format( CultureInfo.InvariantCulture, "Data1.{0} <> Data2.{0};", fieldTypeName ) );
					break;
			}
		}

		private string NewFieldDiffQueryText( int domainElementTypeID, IDomainElementFieldType fieldType, int alternativeID1, int alternativeID2 )
		{
			StringBuilder sb = new StringBuilder();
			this.AddOuterSQLHeader( sb );

			string dataTableName;
			this.GetAlternativeFieldTables( fieldType, domainElementTypeID, out dataTableName );

			if ( fieldType.IsEnumeratedMemberField )
			{
				IEnumeratedTypeMember enumeratedTypeMember = fieldType.ParentEnumeratedTypeMember;
				string collectionTableName = ( (IDomainElementFieldType)enumeratedTypeMember.ParentFieldType ).TableName( domainElementTypeID );
				// For an enumerated member field the data comes from the field's own table, joined
				// to the parent field's collection table, instead of the alternative data table.
				dataTableName = fieldType.TableName( domainElementTypeID );

				this.AddInnerSQLForEnumField( sb, fieldType.Name, dataTableName, enumeratedTypeMember.ParentFieldType.Name, collectionTableName, enumeratedTypeMember.EnumerationValue, alternativeID1, "1" );
				sb.Append( ", " );
				this.AddInnerSQLForEnumField( sb, fieldType.Name, dataTableName, enumeratedTypeMember.ParentFieldType.Name, collectionTableName, enumeratedTypeMember.EnumerationValue, alternativeID2, "2" );
			}
			else
			{
				this.AddInnerSQL( sb, fieldType.Name, dataTableName, alternativeID1, "1" );
				sb.Append( ", " );
				this.AddInnerSQL( sb, fieldType.Name, dataTableName, alternativeID2, "2" );
			}

			this.AddOuterWhereStatement( sb, fieldType.Name, fieldType.FieldDataType() );

			return sb.ToString();
		}

		#endregion

		#region CollectionFieldType Difference SQL Statement

		private void AddOuterCollectionSQLHeader( StringBuilder sb )
		{
			// Wraps a DISTINCT subquery so duplicate rows from the UNION and the join produce one
			// position per element.
			sb.Append( "SELECT DomainElementID, DomainElementTypeID, UnifiedItemIndex FROM (" );
			// When positions differ, the position from the side with more items is reported; for
			// example with 3 items against 2, position 2 from the longer side is reported.
			sb.Append( "SELECT DISTINCT Data1.DomainElementID, Data1.DomainElementTypeID, " +
					   "(CASE Data1.ItemIndex WHEN Data2.ItemIndex THEN Data1.ItemIndex ELSE " +
					   "(CASE WHEN Data1.ItemIDCount > Data2.ItemIDCount THEN Data1.ItemIndex ELSE " +
					   "Data2.ItemIndex END) END) AS UnifiedItemIndex FROM " );
		}

		private void GetAlternativeCollectionFieldTables( IDomainElementFieldType fieldType, int domainElementTypeID, out string dataTable, out string collectionTableName )
		{
			int alternativeTypeID = fieldType.AlternativeType.Id;
			string alternativeTypeName = fieldType.AlternativeType.Name;
			int supportedFieldBaseParentTypeID = this.DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( domainElementTypeID, alternativeTypeID );
			int fieldTypeID = this.DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID( domainElementTypeID, fieldType.Id );
			string parentTypeName = this.DataConnection.DomainElementTypeDataBroker.GetName( supportedFieldBaseParentTypeID );

			dataTable = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName( alternativeTypeName, parentTypeName );
			collectionTableName = fieldType.TableName( domainElementTypeID );
		}

		private void AddInnerCollectionSQL( StringBuilder sb, string fieldTypeName, string dataTable, string collectionTableName, int alternativeID, string suffix )
		{
			StringBuilder sbAlternativeID = new StringBuilder();
			string everyType = string.Empty;
			// Gets the alternative and its parents; with more than one ID the value is taken from
			// the deepest level that has rows for the element, which lets an inherited alternative
			// take its data from its parent.
			HmIDCollection alternativeIDs = ( (SqliteAlternativeManagerDataBroker)this.DataConnection.AlternativeManagerDataBroker( (int)AlternativeType.HmiDataSetGeometryAlternative ) ).GetAlternativeParentIDs( alternativeID );
			if ( alternativeIDs.Count == 1 )
			{
				sbAlternativeID.Append( " = " );
				sbAlternativeID.Append( alternativeID );
			}
			else
			{
				sbAlternativeID.Append( " IN (" );
				sbAlternativeID.Append( StringLibrary.ToCsv( alternativeIDs ) );
				sbAlternativeID.Append( ")" );
				everyType = "MAX(HMIAlternative.Level) = HMIAlternative.Level ";
			}

			// ItemIndex counts from zero: the ItemID minus the element's smallest ItemID, so IDs
			// 40, 41 and 42 become positions 0, 1 and 2.
			sb.Append( string.Format( CultureInfo.InvariantCulture, "(SELECT MinItemIDs.DomainElementID, MinItemIDs.DomainElementTypeID, ({0}.ItemID - MinItemIDs.MinItemID) AS ItemIndex, MinItemIDs.ItemIDCount, {0}.{1} FROM ", collectionTableName, fieldTypeName ) );
			sb.Append( collectionTableName );

			if ( alternativeIDs.Count == 1 )
			{
				sb.Append( ", (SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, HMIAlternative.AlternativeID, MIN(ItemID) As MinItemID, COUNT(ItemID) As ItemIDCount FROM " );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "{0}, HMIDomainElement, HMIAlternative ", collectionTableName ) );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID AND HMIDomainElement.IsDeleted = {1} AND HMIDomainElement.DomainDataSetID = {2} AND HMIAlternative.AlternativeID {3} ", collectionTableName, SqliteLibrary.FalseKeyword, this.DomainDataSet.Id, sbAlternativeID ) );
				sb.Append( "GROUP BY HMIDomainElement.DomainElementID " );
			}
			else
			{
				sb.Append( ", (SELECT DomainElementID, DomainElementTypeID, AlternativeID, MIN(ItemID) As MinItemID, COUNT(ItemID) As ItemIDCount FROM " );
				sb.Append( "(SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, HMIAlternative.AlternativeID, ItemID FROM " );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "{0}, HMIDomainElement, HMIAlternative ", collectionTableName ) );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID AND HMIDomainElement.IsDeleted = {1} AND HMIDomainElement.DomainDataSetID = {2} AND HMIAlternative.AlternativeID {3} ", collectionTableName, SqliteLibrary.FalseKeyword, this.DomainDataSet.Id, sbAlternativeID ) );
				sb.Append( "GROUP BY HMIDomainElement.DomainElementID " );
				sb.Append( "HAVING " );
				sb.Append( everyType );
				sb.Append( ") GROUP BY DomainElementID " );
			}

			sb.Append( ") AS MinItemIDs " );
			sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE {0}.DomainElementID = MinItemIDs.DomainElementID AND {0}.AlternativeID = MinItemIDs.AlternativeID ", collectionTableName ) );
			// This second branch adds one row with ItemIDCount 0 and NULL values for each element
			// that has no items, so an empty collection still compares against a non-empty one.
			sb.Append( "UNION " );

			if ( alternativeIDs.Count == 1 )
			{
				sb.Append( "SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, NULL, 0, NULL FROM " );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "HMIDomainElement, HMIAlternative, {1} LEFT JOIN {0} ON {0}.DomainElementID = {1}.DomainElementID AND {0}.AlternativeID = {1}.AlternativeID ", collectionTableName, dataTable ) );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIDomainElement.IsDeleted = {1} AND HMIDomainElement.DomainDataSetID = {2} AND {0}.AlternativeID = HMIAlternative.AlternativeID AND HMIAlternative.AlternativeID {3} ", dataTable, SqliteLibrary.FalseKeyword, this.DomainDataSet.Id, sbAlternativeID ) );
				sb.Append( "GROUP BY HMIDomainElement.DomainElementID " );
				sb.Append( "HAVING COUNT(ItemID) = 0 " );
			}
			else
			{
				sb.Append( "SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, NULL, 0, NULL FROM " );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "HMIDomainElement, {0} LEFT JOIN ", dataTable ) );
				sb.Append( "(SELECT HMIDomainElement.DomainElementID, ItemID FROM " );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "HMIDomainElement, HMIAlternative, {0} ", collectionTableName ) );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIDomainElement.IsDeleted = {1} AND HMIDomainElement.DomainDataSetID = {2} AND {0}.AlternativeID = HMIAlternative.AlternativeID AND HMIAlternative.AlternativeID {3} ", collectionTableName, SqliteLibrary.FalseKeyword, this.DomainDataSet.Id, sbAlternativeID ) );
				sb.Append( "GROUP BY HMIDomainElement.DomainElementID " );
				sb.Append( "HAVING " );
				sb.Append( everyType );
				sb.Append( string.Format( CultureInfo.InvariantCulture, ") AS CollectionItems ON {0}.DomainElementID = CollectionItems.DomainElementID ", dataTable ) );
				sb.Append( string.Format( CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID ", dataTable ) );
				sb.Append( "GROUP BY HMIDomainElement.DomainElementID " );
				sb.Append( "HAVING COUNT(CollectionItems.ItemID) = 0 " );
			}

			// The suffix names this derived table Data1 or Data2, and the outer WHERE refers to
			// those names.
			sb.Append( string.Format( CultureInfo.InvariantCulture, ") AS Data{0} ", suffix ) );
		}

		private void AddOuterCollectionWhereStatement( StringBuilder sb, string fieldTypeName, FieldDataType fieldDataType )
		{
			sb.Append( "WHERE Data1.DomainElementID = Data2.DomainElementID AND " +
					   "((Data1.ItemIndex = Data2.ItemIndex AND " );

			switch ( fieldDataType )
			{
				case FieldDataType.Double:
					sb.Append( string.Format( CultureInfo.InvariantCulture, "Abs(Data1.{0} - Data2.{0}) > {1}",
						fieldTypeName, FuzzyComparisonDiff.ToString( "G", CultureInfo.InvariantCulture ) ) );
					break;
				case FieldDataType.String:
					// NOTE:  Need to explicitly handle case where one of the values is NULL.  Unlike other comparisons (E.G. 1 != NULL), again unlike almost every other programming environment, Sqlite seems to treat that comparison as always false.
					sb.Append( string.Format( CultureInfo.InvariantCulture, "(Data1.{0} <> Data2.{0} OR (Data1.{0} IS NULL AND NOT Data2.{0} IS NULL) OR (NOT Data1.{0} IS NULL AND Data2.{0} IS NULL))",
						fieldTypeName ) );
					break;
				default:
					sb.Append( string.Format( CultureInfo.InvariantCulture, "Data1.{0} <> Data2.{0}",
						fieldTypeName ) );
					break;
			}

			// A position that lies past the end of the other side's list counts as different, so a
			// list that grows or shrinks reports its extra positions.
			sb.Append( ") OR ((Data1.ItemIndex + 1) > Data2.ItemIDCount) OR ((Data2.ItemIndex + 1) > Data1.ItemIDCount))) " +
					   "ORDER BY DomainElementID, UnifiedItemIndex;" );
		}

		private string NewCollectionFieldDiffQueryText( int domainElementTypeID,
			IDomainElementFieldType collectionFieldType, IFieldType fieldType, int alternativeID1, int alternativeID2 )
		{
			StringBuilder sb = new StringBuilder();
			this.AddOuterCollectionSQLHeader( sb );

			string dataTableName;
			string collectionTableName;
			this.GetAlternativeCollectionFieldTables( collectionFieldType, domainElementTypeID, out dataTableName, out collectionTableName );

			// Enumerated member fields inside collections get no inner tables, so the query is
			// left incomplete; callers must not pass such fields.
			if ( !fieldType.IsEnumeratedMemberField )
			{
				this.AddInnerCollectionSQL( sb, fieldType.Name, dataTableName, collectionTableName, alternativeID1, "1" );
				sb.Append( ", " );
				this.AddInnerCollectionSQL( sb, fieldType.Name, dataTableName, collectionTableName, alternativeID2, "2" );
			}

			this.AddOuterCollectionWhereStatement( sb, fieldType.Name, fieldType.FieldDataType() );

			return sb.ToString();
		}

		#endregion

		#region Private Properties

		private SQLiteConnection Connection
		{
			get
			{
				return this.connection;
			}
		}

		private IDataConnection DataConnection
		{
			get
			{
				return this.dataConnection;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return this.domainDataSet;
			}
		}

		#endregion
	}
}
