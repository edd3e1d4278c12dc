/*
 * Reads and writes columns of the HMIModelingElement table for one modeling element type, which a
 * subclass supplies through ModelingElementTypeImpl and which the count, existence and ID-list
 * queries filter on along with IsDeleted. Fixed statements come from CachedCommand under string
 * keys, while per-field statements are built by the CommandTextDelegate methods and cached per
 * field type ID. Field IDs and names are resolved through the connection's field type broker, and
 * per-type counts live in HMIElementTypeCount, created on demand by RefreshCachedCount. Writes end
 * with ExecuteAutoFlush, and a write that matches no row can create an enumerated member record
 * through InitializeEnumRecord before retrying.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public abstract class SqliteModelingElementDataBrokerBase : SqliteElementDataBrokerBase, IModelingElementDataBroker
	{
		#region Constructors

		public SqliteModelingElementDataBrokerBase( ISqliteDataConnection dataConnection )
			: base( dataConnection )
		{
		}

		#endregion		

		#region IModelingElementDataBroker Members

		public virtual void Label( int id, string val )
		{
			SQLiteCommand lcCommand;
			// Parameters are declared only when CachedCommand returns false, meaning the command
			// was just created under this key; later calls reuse it and only set values.
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.SetLabel",
				"UPDATE HMIModelingElement " +
				"SET Label = @Label, SmartLabel = @SmartLabel " +
				"WHERE ElementID = @ElementID;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@Label", DbType.String );
				AddParameter( lcCommand, "@SmartLabel", DbType.String );
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
			}
			SqliteLibrary.AssignNullableParameter( lcCommand, "@Label", val );
			// SmartLabel is derived from the same text via StringLibrary.GetSmartLabel so both
			// columns stay in step; SetValue does the same when the field is the label field.
			SqliteLibrary.AssignNullableParameter( lcCommand, "@SmartLabel", StringLibrary.GetSmartLabel(val) );
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			// Exactly one row must change; an ElementID with no row gives 0 and raises
			// ArgumentException. The WHERE clause does not check ElementType or IsDeleted, so
			// deleted elements can still be relabelled.
			if ( 1 != lcCommand.ExecuteNonQuery() )
			{
				throw new ArgumentException();
			}
		}

		public virtual string Label(int id)
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.GetLabel",
				"SELECT Label " +
				"FROM HMIModelingElement " +
				"WHERE ElementID = @ElementID;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
			}
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			// The scalar is cast straight to string, so the Label column must hold text or NULL.
			return ( string )SqliteLibrary.ExecuteNullableScalar( lcCommand );
		}

		public virtual ModelingElementType ModelingElementType(int id)
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.GetModelingElementType",
				"SELECT ElementType " +
				"FROM HMIModelingElement " +
				"WHERE ElementID = @ElementID;", out lcCommand ) )
			{
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
			}
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			int? elementTypeID = null;
			// ExecuteInt32 reports false when no value came back, so an unknown ElementID raises
			// ArgumentException; the stored integer is then cast to the enum as is.
			if ( !lcCommand.ExecuteInt32( ref elementTypeID ) )
			{
				throw new ArgumentException();
			}
			return ( ModelingElementType )elementTypeID.Value;
		}

		public virtual void Notes(int id, string val)
		{
			SQLiteCommand lcCommand;

			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.SetNotes",
				"UPDATE HMIModelingElement SET Notes = @Notes WHERE ElementID = @ElementID;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@Notes", DbType.String );
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
			}

			SqliteLibrary.AssignNullableParameter( lcCommand, "@Notes", val );
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			// Same single-row rule as Label: zero rows means no element has this ID.
			if ( 1 != lcCommand.ExecuteNonQuery() )
			{
				throw new ArgumentException();
			}
		}

		public virtual string Notes(int id)
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.GetNotes",
				"SELECT Notes FROM HMIModelingElement WHERE ElementID = @ElementID;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
			}
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			// string.Empty is passed as the fallback to ExecuteNullableScalar, unlike the Label
			// getter, which passes none.
			return ( string )SqliteLibrary.ExecuteNullableScalar( lcCommand, string.Empty );
		}

		public virtual int Count( int domainDataSetID )
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.Count",
				"SELECT COUNT(*) FROM HMIModelingElement WHERE DomainDataSetID = @DomainDataSetID AND ElementType = @ElementType AND IsDeleted = @IsDeleted;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@DomainDataSetID", DbType.Int32 );
				AddParameter( lcCommand, "@ElementType", DbType.Int32 );
				AddParameter( lcCommand, "@IsDeleted", DbType.Boolean );
			}
			lcCommand.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
			// The element type comes from the subclass, so two brokers over the same dataset count
			// different rows; deleted rows are excluded through @IsDeleted bound to false.
			lcCommand.Parameters[ "@ElementType" ].Value = ( int )ModelingElementTypeImpl;
			lcCommand.Parameters[ "@IsDeleted" ].Value = false;
			int? retVal = null;
			// COUNT(*) always yields one row, so the exception path is reached only if the helper
			// reads no integer at all.
			if ( !lcCommand.ExecuteInt32( ref retVal ) )
			{
			  throw new ArgumentException();
			}
			return retVal.Value;
		}

		public virtual int CachedCount( int domainDataSetID, int elementTypeID )
		{
			// Fills in this broker's own element type, so CachedCount(5, 42) reads the
			// HMIElementTypeCount row for dataset 5, this type and type ID 42.
			return this.CachedCount( domainDataSetID, (int)ModelingElementTypeImpl, elementTypeID );
		}

		public virtual bool Exists(int id)
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.Exists",
				"SELECT 1 FROM HMIModelingElement WHERE ElementID = @ElementID AND ElementType = @ElementType AND IsDeleted = @IsDeleted;", out lcCommand ) )
			{
				AddParameter( lcCommand, "@ElementID", DbType.Int32 );
				AddParameter( lcCommand, "@ElementType", DbType.Int32 );
				AddParameter( lcCommand, "@IsDeleted", DbType.Boolean );
			}
			lcCommand.Parameters[ "@ElementID" ].Value = id;
			lcCommand.Parameters[ "@ElementType" ].Value = ( int )ModelingElementTypeImpl;
			lcCommand.Parameters[ "@IsDeleted" ].Value = false;
			int? retVal = null;
			// SELECT 1 yields a row only for a non-deleted element of this broker's type, so
			// ExecuteInt32's success flag is the answer and the value read is ignored.
			return lcCommand.ExecuteInt32( ref retVal );
		}

		public virtual HmIDCollection ElementIDs(int domainDataSetID)
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.ElementIDs",
				"SELECT ElementID FROM HMIModelingElement WHERE DomainDataSetID = @DomainDataSetID AND ElementType = @ElementType AND IsDeleted = @IsDeleted;",
				out lcCommand ) )
			{
				AddParameter( lcCommand, "@DomainDataSetID", DbType.Int32 );
				AddParameter( lcCommand, "@ElementType", DbType.Int32 );
				AddParameter( lcCommand, "@IsDeleted", DbType.Boolean );
			}
			lcCommand.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
			lcCommand.Parameters[ "@ElementType" ].Value = ( int )ModelingElementTypeImpl;
			lcCommand.Parameters[ "@IsDeleted" ].Value = false;
			return SqliteLibrary.GetHmIDCollection( lcCommand );
		}

		public virtual object GetValue(int elementID, int fieldTypeID)
		{
			SQLiteCommand lcCommand;
			// GetValue and GetDoubleValue share this key and text builder, so one cached command
			// per field type ID serves both; the builder also declares the @ElementID parameter
			// set below.
			this.CachedCommand( "ModelingElementDataBrokerBase.GetValue" + fieldTypeID.ToString(), GetValueCommandTextDelegate, new FieldIDCommandTextContext( fieldTypeID ), out lcCommand );
			lcCommand.Parameters[ "@ElementID" ].Value = elementID;

			// The callback given to ExecuteNullableScalar resolves the result: a field with no
			// enumerated member parent (ID 0) reads as null; otherwise the enum record is
			// initialized and the read is retried recursively, the same path SetValue takes on
			// zero rows.
			return SqliteLibrary.ExecuteNullableScalar( lcCommand, null, delegate( ref object returnValue )
			{
				int enumMemberId = this.DataConnection.ModelingElementFieldTypeDataBroker( this.ModelingElementTypeImpl ).GetEnumeratedTypeMemberParentID( fieldTypeID );
				if ( enumMemberId == 0 )
				{
					returnValue = null;
				}
				else
				{
					InitializeEnumRecord( elementID, fieldTypeID, enumMemberId );
					returnValue = GetValue( elementID, fieldTypeID );
				}
			} );
		}

		public virtual double GetDoubleValue(int elementID, int attributeTypeID)
		{
			SQLiteCommand lcCommand;
			CachedCommand( "ModelingElementDataBrokerBase.GetValue" + attributeTypeID.ToString(), GetValueCommandTextDelegate, new FieldIDCommandTextContext( attributeTypeID ), out lcCommand );
			lcCommand.Parameters[ "@ElementID" ].Value = elementID;
			double? ret = null;
			// When no double is read, the field type's default value is used; it must be a boxed
			// double, so a default stored as an int such as 3 fails the is-double test and raises
			// ArgumentException.
			if ( !lcCommand.ExecuteDouble( ref ret ) )
			{
				object lcDefaultValue = DataConnection.ModelingElementFieldTypeDataBroker( ModelingElementTypeImpl ).GetDefaultValue( attributeTypeID );
				if ( !( lcDefaultValue is double ) )
				{
					throw new ArgumentException();
				}
				ret = ( double )lcDefaultValue;
			}
			return ret.Value;
		}

		public virtual IDictionary GetValues(int domainDataSetID, int fieldTypeID)
		{
			DbParameter[] lcParameters;

			// A fresh command is built on every call, with the dataset ID and element type written
			// into the text, and is disposed by the using block; this delegate sets no parameters,
			// so AddRange is skipped.
			using ( SQLiteCommand lcCommand = NewCommand( GetValuesCommandTextDelegate( new FieldIDDomainDataSetIDCommandTextContext( fieldTypeID, domainDataSetID ), out lcParameters ) ) )
			{
				if ( lcParameters != null )
				{
					lcCommand.Parameters.AddRange( lcParameters );
				}
				// The field's data type decides how SqliteLibrary.GetDictionary reads the value
				// column.
				FieldDataType fieldType = DataConnection.ModelingElementFieldTypeDataBroker( ModelingElementTypeImpl ).GetFieldDataType( fieldTypeID );
				// Count() is only a capacity hint for the dictionary; with ModelingElementType.All
				// the query spans all types while the count covers just this one.
				return SqliteLibrary.GetDictionary( lcCommand, fieldType, Count( domainDataSetID ) );
			}
		}

		public virtual IDictionary GetValues(int domainDataSetID, string fieldName)
		{
			DbParameter[] lcParameters;
			// The argument's type matches the FieldName overload of GetValuesCommandTextDelegate
			// exactly, so that overload is chosen and fieldName is written into the SELECT as a
			// column name.
			using ( SQLiteCommand lcCommand = NewCommand( GetValuesCommandTextDelegate( new FieldNameDomainDataSetIDCommandTextContext( fieldName, domainDataSetID ), out lcParameters ) ) )
			{
				if ( lcParameters != null )
				{
					lcCommand.Parameters.AddRange( lcParameters );
				}
				// No field type lookup here: ElementID maps to Integer, and any other column name
				// is treated as Text.
				FieldDataType fieldType = fieldName == "ElementID" ? FieldDataType.Integer : FieldDataType.Text;
				return SqliteLibrary.GetDictionary( lcCommand, fieldType, Count( domainDataSetID ) );
			}
		}

		public virtual Array GetUniqueValues(int domainDataSetID, int fieldTypeID)
		{
			// Unlike GetValues, the DISTINCT query always filters on ElementType, even for
			// ModelingElementType.All.
			using ( SQLiteCommand lcCommand = NewCommand( GetUniqueValuesTextDelegate( new FieldIDDomainDataSetIDCommandTextContext( fieldTypeID, domainDataSetID ) ) ) )
			{
				using ( DbDataReader reader = lcCommand.ExecuteReader() )
				{
					ArrayList lcUniqueValues = new ArrayList();
					while ( reader.Read() )
					{
						// NULLs are skipped, so rows holding 'A', NULL, 'A' and 'B' come back from
						// DISTINCT as three values and yield a two-element array.
						if ( !reader.IsDBNull( 0 ) )
						{
							lcUniqueValues.Add( reader.GetValue( 0 ) );
						}
					}
					FieldDataType elementDataType = DataConnection.ModelingElementFieldTypeDataBroker( ModelingElementTypeImpl ).GetFieldDataType( fieldTypeID );
					// ArrayLibrary.NewFor allocates an array typed for the field's data type, and
					// each collected value is then set into it by index.
					Array toReturn = ArrayLibrary.NewFor( elementDataType, lcUniqueValues.Count );
					for ( int elementIndex = 0; ( elementIndex < lcUniqueValues.Count ); elementIndex++ )
					{
						toReturn.SetValue( lcUniqueValues[ elementIndex ], elementIndex );
					}
					return toReturn;
				}
			}
		}

		public virtual void SetValue(int elementID, int fieldTypeID, object newVal)
		{
            SQLiteCommand lcCommand;
            CachedCommand( "ModelingElementDataBrokerBase.SetValue" + fieldTypeID.ToString(), SetValueCommandTextDelegate,
                new FieldIDCommandTextContext( fieldTypeID ), out lcCommand );
			// The cached command for the label field also declares @SmartLabel (see
			// SetValueCommandTextDelegate), which is why it is filled only when fieldTypeID equals
			// LabelFieldTypeID.
			SqliteLibrary.AssignNullableParameter( lcCommand, "@FieldValue", newVal );
			lcCommand.Parameters[ "@ElementID" ].Value = elementID;
			if ( this.LabelFieldTypeID == fieldTypeID )
			{
				SqliteLibrary.AssignNullableParameter( lcCommand, "@SmartLabel", StringLibrary.GetSmartLabel( ( string )newVal ) );
			}

			int rowsAffected;
			rowsAffected = lcCommand.ExecuteNonQuery();
			if ( 1 < rowsAffected )
			{
				throw new ArgumentException();
			}
			// Zero rows: if the field has an enumerated member parent, InitializeEnumRecord is
			// expected to create the missing record, and the recursive call then updates it; with
			// parent ID 0 nothing can be created and ArgumentException is raised. The recursive
			// call flushes too, so this path runs ExecuteAutoFlush twice.
			if ( 0 == rowsAffected )
			{
				int enumMemberId;
        enumMemberId = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetEnumeratedTypeMemberParentID(fieldTypeID);
				if ( enumMemberId == 0 )
				{
					throw new ArgumentException();
				}
				InitializeEnumRecord( elementID, fieldTypeID, enumMemberId );
				this.SetValue( elementID, fieldTypeID, newVal );
			}
			else
			{
				// Logging and GIS ID sync run only after a one-row update, so the recursive path
				// logs once, from the inner call.
				LogSetValue( elementID, fieldTypeID, newVal );
        UpdateGISIDsField(elementID, fieldTypeID, newVal);
			}
			DataConnection.ExecuteAutoFlush();
		}

		private void UpdateGISIDsField( int elementID, int fieldTypeID, object newVal )
		{
			// Only the GISIDs field is mirrored: all existing GIS IDs for the element are deleted
			// first, then the CSV tokens of the new value are added, so the stored set is replaced
			// rather than merged.
			if ( fieldTypeID == this.GISIDsFieldTypeID )
			{
				this.DataConnection.DomainDataSetDataBroker.DeleteAllGISIDs( elementID );
				string[] lcGISIDs = StringLibrary.TokenizeCsv( ( string )newVal );
				System.Collections.Specialized.StringCollection lcGISIDsCollection = new System.Collections.Specialized.StringCollection();
				lcGISIDsCollection.AddRange( lcGISIDs );
				this.DataConnection.DomainDataSetDataBroker.AddGISIDsToElementID( elementID, lcGISIDsCollection );
			}
		}

		public virtual void SetValues( int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContexts )
		{
			// SetValuesCommandTextDelegate throws NotSupportedException in this class, so bulk
			// updates work only where a subclass overrides it; the command is built fresh and
			// disposed on each call.
			using ( SQLiteCommand lcCommand = NewCommand( SetValuesCommandTextDelegate( domainDataSetID, fieldTypeID, operation, value, filterContexts ) ) )
			{
				lcCommand.ExecuteNonQuery();
			}
			DataConnection.ExecuteAutoFlush();
		}

		#endregion

		#region Methods

        protected virtual string GetValueCommandTextDelegate( CommandTextContext context, out DbParameter[] parameters )
        {
            // The context must be a FieldIDCommandTextContext; any other type makes the cast throw
            // InvalidCastException.
            FieldIDCommandTextContext illegalContext = (FieldIDCommandTextContext)context;
            parameters = new DbParameter[]
				         	{
				         		NewParameter("@ElementID", DbType.Int32)
				         	};
            string fieldTypeName = this.FieldTypeName( illegalContext.FieldID );
            // Notes is wrapped in ifnull(..., '') so a NULL note reads as an empty string,
            // matching the Notes getter's fallback.
            if ( fieldTypeName == "Notes" )
            {
                return string.Format( CultureInfo.InvariantCulture,
                    "SELECT ifnull({0}, '') FROM HMIModelingElement WHERE ElementID = @ElementID;",
                    new object[] { fieldTypeName, } );
            }
            // The field type name is inserted as the column name, so it must name a real column of
            // HMIModelingElement.
            return string.Format( CultureInfo.InvariantCulture, "SELECT {0} FROM HMIModelingElement WHERE ElementID = @ElementID;",
                new object[] { fieldTypeName, } );
        }

        protected virtual string GetValuesCommandTextDelegate( CommandTextContext context, out DbParameter[] parameters )
		{
			FieldIDDomainDataSetIDCommandTextContext illegalContext = ( FieldIDDomainDataSetIDCommandTextContext )context;
			parameters = null;
			// For ModelingElementType.All the ElementType filter is dropped and every non-deleted
			// element in the dataset is returned; values are written inline rather than bound,
			// which is why parameters stays null.
			if ( Syrofen.Domain.ModelingElementType.All == ModelingElementTypeImpl )
			{
				return string.Format( CultureInfo.InvariantCulture, "SELECT ElementID, {0} FROM HMIModelingElement WHERE IsDeleted = {1} AND DomainDataSetID = {2};",
					new object[] { FieldTypeName( illegalContext.FieldID ), SqliteLibrary.FalseKeyword, illegalContext.DomainDataSetID } );
			}
			return string.Format( CultureInfo.InvariantCulture, "SELECT ElementID, {0} FROM HMIModelingElement WHERE IsDeleted = {1} AND DomainDataSetID = {2} AND ElementType = {3};",
				new object[] { FieldTypeName( illegalContext.FieldID ), SqliteLibrary.FalseKeyword, illegalContext.DomainDataSetID, ( int )ModelingElementTypeImpl } );
		}

		protected virtual string GetValuesCommandTextDelegate( FieldNameDomainDataSetIDCommandTextContext fieldNameContext, out DbParameter[] parameters )
		{
			parameters = null;
			// Same shape as the field ID overload, but the column name is taken from the context
			// as given rather than looked up.
			if ( Syrofen.Domain.ModelingElementType.All == ModelingElementTypeImpl )
			{
				return string.Format( CultureInfo.InvariantCulture, "SELECT ElementID, {0} FROM HMIModelingElement WHERE IsDeleted = {1} AND DomainDataSetID = {2};",
					new object[] { fieldNameContext.FieldName, SqliteLibrary.FalseKeyword, fieldNameContext.DomainDataSetID } );
			}
			return string.Format(
				CultureInfo.InvariantCulture,
				"SELECT ElementID, {0} FROM HMIModelingElement WHERE IsDeleted = {1} AND DomainDataSetID = {2} AND ElementType = {3};",
				new object[] { fieldNameContext.FieldName, SqliteLibrary.FalseKeyword, fieldNameContext.DomainDataSetID, ( int )ModelingElementTypeImpl } );
		}

		protected virtual string SetValueCommandTextDelegate( CommandTextContext context, out DbParameter[] parameters )
		{
			FieldIDCommandTextContext illegalContext = ( FieldIDCommandTextContext )context;
			IModelingElementFieldTypeDataBroker lcSdtfDataBroker = DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All );
			string fieldTypeName = FieldTypeName( illegalContext.FieldID );
			// Label writes also set SmartLabel, whose parameter is declared with the same DbType
			// as the label field.
			if ( "Label" == fieldTypeName )
			{
				parameters = new DbParameter[]
				             	{
				             		NewParameter("@FieldValue", SqliteLibrary.GetDbType( lcSdtfDataBroker.GetFieldDataType( illegalContext.FieldID ) ) ),
                                    NewParameter("@SmartLabel", SqliteLibrary.GetDbType( lcSdtfDataBroker.GetFieldDataType( illegalContext.FieldID ) ) ),
                                    NewParameter("@ElementID", DbType.Int32)
				             	};
				return string.Format( CultureInfo.InvariantCulture, "UPDATE HMIModelingElement SET {0} = @FieldValue, SmartLabel = @SmartLabel WHERE ElementID = @ElementID;", new object[] { fieldTypeName } );
			}
			parameters = new DbParameter[]
							{
								NewParameter("@FieldValue", SqliteLibrary.GetDbType( lcSdtfDataBroker.GetFieldDataType( illegalContext.FieldID ) ) ),
								NewParameter("@ElementID", DbType.Int32)
							};
			return string.Format( CultureInfo.InvariantCulture, "UPDATE HMIModelingElement SET {0} = @FieldValue WHERE ElementID = @ElementID;", new object[] { fieldTypeName } );
		}

		protected virtual string SetValuesCommandTextDelegate(int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContexts)
		{
			throw new NotSupportedException();
		}

		protected virtual string GetUniqueValuesTextDelegate( CommandTextContext context )
		{
			FieldIDDomainDataSetIDCommandTextContext illegalContext = (FieldIDDomainDataSetIDCommandTextContext)context;
			return string.Format( CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM HMIModelingElement WHERE IsDeleted = {1} AND DomainDataSetID = {2} AND ElementType = {3};",
				new object[] { FieldTypeName( illegalContext.FieldID ), SqliteLibrary.FalseKeyword, illegalContext.DomainDataSetID, ( int )ModelingElementTypeImpl } );
		}

		protected override void Dispose( bool disposing )
		{
			// Only the label ID cache is reset after base disposal; the two GIS ID caches keep
			// their values.
			base.Dispose( disposing );
            _labelFieldTypeId = null;
		}

		/// <summary>
		/// The default throws, so GetValue and SetValue on enum-backed fields with no row fail here
		/// unless a subclass overrides this.
		/// </summary>
		protected virtual void InitializeEnumRecord( int elementID, int fieldTypeID, int enumMemberId ) { throw new NotSupportedException(); }

		/// <summary>
		/// Drives every ElementType filter and count in this class; ModelingElementType.All widens
		/// GetValues to all types.
		/// </summary>
		protected abstract ModelingElementType ModelingElementTypeImpl { get; }

		protected virtual int FieldTypeId( string attributeName )
		{
			// Looks the attribute up scoped to this broker's type first; a result of 0 means not
			// found and triggers a second lookup among fields shared by all types, which may also
			// return 0.
			int retVal = DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetId( attributeName, 0, this.ModelingElementTypeImpl ); 
			if ( retVal == 0 )
			{
				retVal = DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetId( attributeName, 0, Syrofen.Domain.ModelingElementType.All );
			}
			return retVal;
		}

		protected virtual string FieldTypeName( int attributeTypeID )
		{
			return this.DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetName( attributeTypeID );
		}

		/// <summary>
		/// Reads the stored count from HMIElementTypeCount; when no row exists, RefreshCachedCount
		/// computes and stores it, so the first call for a key creates the row.
		/// </summary>
		protected virtual int CachedCount( int domainDataSetID, int elementType, int elementTypeID )
		{
			SQLiteCommand lcCommand;
			if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.CachedCount",
			  "SELECT Count FROM HMIElementTypeCount WHERE DomainDataSetID = @DomainDataSetID AND ElementType = @ElementType AND ElementTypeID = @ElementTypeID;",
			  out lcCommand ) )
			{
				AddParameter( lcCommand, "@DomainDataSetID", DbType.Int32 );
				AddParameter( lcCommand, "@ElementType", DbType.Int32 );
				AddParameter( lcCommand, "@ElementTypeID", DbType.Int32 );
			}
			lcCommand.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
			lcCommand.Parameters[ "@ElementType" ].Value = elementType;
			lcCommand.Parameters[ "@ElementTypeID" ].Value = elementTypeID;
			int? retVal = null;
			if ( !lcCommand.ExecuteInt32( ref retVal ) )
			{
				retVal = RefreshCachedCount( domainDataSetID, elementType, elementTypeID );
			}
			return retVal.Value;
		}

        /// <summary>
        /// Forcibly re-compute a specific count in the HMIElementTypeCount table.
        /// </summary>
        /// <returns>The true count for the specified entity.</returns>
        public int RefreshCachedCount( int domainDataSetID, int elementType, int typeID )
        {
            // The count comes from Count(domainDataSetID), which filters only by dataset and this
            // broker's own element type; elementType and typeID only select the row to write.
            int lcCount = Count( domainDataSetID );
            using ( SQLiteCommand lcCommand = NewCommand( string.Format(
                CultureInfo.InvariantCulture,
                "UPDATE HMIElementTypeCount SET Count = {0} WHERE DomainDataSetID = {1} AND ElementType = {2} AND ElementTypeID = {3};",
                new object[] { lcCount, domainDataSetID, elementType, typeID } ) ) )
            {
                // Upsert: when the UPDATE touches no row, a new row is inserted. For example,
                // dataset 5 with 12 non-deleted elements and no row yet leads to an INSERT of (5,
                // type, typeID, 12) and a return value of 12.
                if ( 0 == lcCommand.ExecuteNonQuery() )
                {
                    using ( SQLiteCommand lcInsert = NewCommand( string.Format(
                        CultureInfo.InvariantCulture,
                        "INSERT INTO HMIElementTypeCount (DomainDataSetID, ElementType, ElementTypeID, Count) VALUES ({0}, {1}, {2}, {3});",
                        new object[] { domainDataSetID, elementType, typeID, lcCount } ) ) )
                    {
                        if ( 1 != lcInsert.ExecuteNonQuery() )
                        {
                            throw new ArgumentException();
                        }
                    }
                }
            }

            return lcCount;
        }

        protected void IncrementElementTypeCount( int domainDataSetID, int elementType, int typeID, int incCount )
        {
            // Called first so the counter row exists; otherwise the UPDATE below could affect zero
            // rows and raise ArgumentException.
            CachedCount( domainDataSetID, elementType, typeID );
            SQLiteCommand lcCommand;
            if ( !CachedCommand( "SqliteModelingElementDataBrokerBase.IncrementElementTypeCount",
                "UPDATE HMIElementTypeCount SET Count = Count + @Increment WHERE DomainDataSetID = @DomainDataSetID AND ElementType = @ElementType AND ElementTypeID = @ElementTypeID;",
                out lcCommand ) )
            {
                lcCommand.Parameters.Add( this.NewParameter( "@Increment", DbType.Int32 ) );
                lcCommand.Parameters.Add( this.NewParameter( "@DomainDataSetID", DbType.Int32 ) );
                lcCommand.Parameters.Add( this.NewParameter( "@ElementType", DbType.Int32 ) );
                lcCommand.Parameters.Add( this.NewParameter( "@ElementTypeID", DbType.Int32 ) );
            }
            lcCommand.Parameters[ "@Increment" ].Value = incCount;
            lcCommand.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
            lcCommand.Parameters[ "@ElementType" ].Value = elementType;
            lcCommand.Parameters[ "@ElementTypeID" ].Value = typeID;
            // Exactly one counter row must change; incCount is added as given, so count 7 with
            // incCount 3 becomes 10.
            if ( 1 != lcCommand.ExecuteNonQuery() )
            {
                throw new ArgumentException();
            }
        }

        protected void DecrementElementTypeCount( int domainDataSetID, int elementType, int typeID )
        {
            // Reading the count also creates the row when it is missing, so the update below has a
            // row to hit.
            int count = this.CachedCount( domainDataSetID, elementType, typeID );
            // A count at or below zero is only traced at debug level; the update still runs, so 0
            // becomes -1.
            if ( count <= 0 )
            {
                string message = String.Format( "Cached-count about to be decremented below zero. DomainDataSetID: {0}, ElementType: {1}, TypeID: {2}", domainDataSetID, elementType, typeID );
                TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "DecrementElementTypeCount", message );
            }

            using ( SQLiteCommand lcCommand = NewCommand( string.Format(
                CultureInfo.InvariantCulture,
                "UPDATE HMIElementTypeCount SET Count = Count - {0} WHERE DomainDataSetID = {1} AND ElementType = {2} AND ElementTypeID = {3};",
                new object[] { 1, domainDataSetID, elementType, typeID } ) ) )
            {
                if ( 1 != lcCommand.ExecuteNonQuery() )
                {
                    throw new ArgumentException();
                }
            }
        }

		#endregion

		#region Methods Overridden

		/// <summary>
		/// Empty hook called by SetValue after a successful single-row update; subclasses can
		/// override it to record changes.
		/// </summary>
		protected virtual void LogSetValue( int elementID, int fieldTypeID, object newValue )
		{
		}

		#endregion

		#region Properties

        /// <summary>
        /// Lazy cache of the Label field type ID; null means not yet looked up, and a 0 result from
        /// GetId is cached like any other.
        /// </summary>
        private int? _labelFieldTypeId = null;
		protected int LabelFieldTypeID
		{
			get
			{
                if ( _labelFieldTypeId == null )
				{
                    _labelFieldTypeId = this.DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetId( "Label", 0, Syrofen.Domain.ModelingElementType.All );
				}
                return _labelFieldTypeId.Value;
			}
		}

		/// <summary>
		/// Same lazy pattern for the field type named HMIModelingElementGISIDs.
		/// </summary>
		private int? _gisIDsCollectionFieldTypeID = null;
		protected int GISIDCollectionFieldTypeID
		{
			get
			{
				if ( _gisIDsCollectionFieldTypeID == null )
				{
					_gisIDsCollectionFieldTypeID = this.DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetId( "HMIModelingElementGISIDs", 0, Syrofen.Domain.ModelingElementType.All );
				}
				return _gisIDsCollectionFieldTypeID.Value;
			}
		}

		/// <summary>
		/// Same lazy pattern; UpdateGISIDsField compares against this ID on every SetValue, so the
		/// lookup happens once per broker.
		/// </summary>
		private int? _gisIDsFieldTypeID = null;
		protected int GISIDsFieldTypeID
		{
			get
			{
				if ( _gisIDsFieldTypeID == null )
				{
					_gisIDsFieldTypeID = this.DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.All ).GetId( "GISIDs", 0, Syrofen.Domain.ModelingElementType.All );
				}
				return _gisIDsFieldTypeID.Value;
			}
		}

		#endregion
	}
}
