using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

using Bentley.ECObjects.Instance;
using System.Linq;

namespace Syrofen.Domain.ModelingObjects
{
	#region DomainElementManagerBase
	/// <summary>Domain Element implementation of <see cref="IModelingElementManager"/>. </summary>
	public abstract class DomainElementManagerBase : ModelingElementManagerBase, IDomainElementManager, ISelectableManagerEx
	{
		#region Fields
		private readonly int domainElementTypeID;
		#endregion

		#region Constructors

		/// <summary>Default constructor.</summary>
		public DomainElementManagerBase( 
			IDomainDataSet domainDataSet, 
			int domainElementTypeID, 
			IDomainElementManagerDataBroker domainElementManagerDataBroker ) 
			: base( domainDataSet, ModelingElementType.DomainElement, domainElementManagerDataBroker )
		{
			this.domainElementTypeID = domainElementTypeID;
		}
		#endregion

		#region ISelectableManagerEx Implementation
		IDisposableEnumerable<IEnumeratorDataAccessor> ISelectableManagerEx.GetDataReader( string queryName , FieldTypeCollection fieldTypes , System.Collections.IDictionary parametersMap ) {

			// Field-collection readers are only available on connections that implement
			// IDataConnectionEx; any other connection type is rejected.
			if ( !( DataConnection is IDataConnectionEx ) ) {
				throw new NotSupportedException();
			}
			IDataConnectionEx connEx = (IDataConnectionEx)DataConnection;
			return connEx.DomainElementFieldCollectionDataReaderEnumerable( queryName , fieldTypes , parametersMap );
		}
		#endregion

		#region IModelingElementManager Implementation
		/// <summary> Restores any deleted items in the container.</summary>
		public void Restore( HmIDCollection ids )
		{
			DomainElementManagerDataBroker.Restore( ids , ElementTypeID );
		}

		/// <summary>Returns a list of supported fields for this container.</summary>
		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = base.SupportedFields();

			//Find all parents and add the fields 
			int dElementTypeID = this.DomainElementType().ParentID;
			// Climbs the type hierarchy until a ParentID of 0 is reached, adding every ancestor's
			// field names. The fields are resolved against this type's ID, so inherited fields
			// appear as fields of the derived type.
			while ( dElementTypeID != 0 )
			{
				//Get domain element type parents and add the labels
				IDomainElementType dElementType = DomainDataSet.DomainDataSetType().DomainElementType(dElementTypeID);
				// Passing true to FieldTypes asks for the field types of this ancestor level; the
				// boolean's exact meaning is defined by FieldTypes.
				FieldTypeCollection fieldTypes = dElementType.FieldTypes(true);
				foreach ( IFieldType fieldType in fieldTypes )
				{
					fields.Add(DomainDataSet.FieldManager.ModelingElementField(
						fieldType.Name,
						ModelingElementType.DomainElement,
						DomainElementTypeID));
				}

				dElementTypeID = dElementType.ParentID;
			}

			//Now add each of the alternative fields.
			HmIDCollection altTypeIDs = DomainElementType().SupportedAlternativeTypeIDs();
			for (int ii = 0; ii < altTypeIDs.Count; ii++)
			{
				int altTypeID = altTypeIDs[ii];
				fields.AddRange(DomainDataSet.FieldManager.DomainElementFields(altTypeID, ElementTypeID));
			}

			return fields;
		}

		/// <summary>Copies the specified item.</summary>
		public override int Copy( int id )
		{
			// The base copy must run first, because the alternative values are written to the new
			// ID that it returns.
			int resultID = base.Copy( id );

			// Alternative Records Copying Process
			FieldCollection altFieldCol = FieldManager.AlternativeFields( DomainElementTypeID , DomainDataSet.ScenarioManager.ActiveScenarioID );
			int[] altTypeIDs = new int[ altFieldCol.Count ];
			IField[] altFields = new IField[ altTypeIDs.Length ];
			for ( int i = 0; i < altFieldCol.Count; ++i )
			{
				altTypeIDs[ i ] = altFieldCol[ i ].Id;
				altFields[ i ] = altFieldCol[ i ];
			}

			// Sorting by field ID keeps the paired field array aligned with its IDs, so fields are
			// visited in ascending ID order however the field manager listed them.
			Array.Sort( altTypeIDs , altFields );

			HmIDCollection scenarios = DomainDataSet.ScenarioManager.ElementIDs();
			// The scenario loop does not feed the inner body, which reads and writes the same
			// active-alternative fields each pass, so the copy result is the same for one scenario
			// as for many.
			for ( int i = 0; i < scenarios.Count; ++i )
			{
				for ( int j = 0; j < altFields.Length; ++j )
				{
					IAlternativeField altField = ( IAlternativeField )altFields[ j ];

					// Fields that are only inherited from a parent alternative are skipped, so the
					// copy keeps inheriting instead of getting a local value frozen at copy time.
					if ( altField is IEditField && altField.AlternativeRecord().IsLocal( id ) )
					{
						// Only set the field if the field is local on the object.
						( ( IEditField )altField ).SetValue( resultID , altFields[j].GetValue( id ) );
					}
				}
			}
			return resultID;
		}

        public override IField ModelingElementField(string fieldName)
        {
            // These core fields are always resolved by the base manager, whatever this domain
            // element type defines.
            switch (fieldName)
            {
                case "ElementID":
                case "Label":
                case "Notes":
                case "HMIModelingElementGISIDs":
                case "HMIModelingElementGISIDsCount":
                case "FeatureDefinition":
				case "GISIDs":
                    return base.ModelingElementField(fieldName);
            }
            if (DomainElementType().FieldTypeExists(fieldName))
            {
                return base.ModelingElementField(fieldName);
            }

            // Names that are neither core fields nor field types of this element type fall back to
            // a generic field lookup with an unknown element type and ID 0.
            return DomainDataSet.FieldManager.ModelingElementField(fieldName, ModelingElementType.All, 0);
        }

		/// <summary>Returns a value indicating whether the specified element is contained in this container.</summary>
		public override bool Exists( int id )
		{
			// Base existence alone is not enough, because the base manager covers all domain
			// elements. The ID must also belong to this manager's domain element type.
			return ( base.Exists( id ) && DomainDataSet.DomainElementTypeID( id ) == DomainElementTypeID );
		}

		/// <summary>
		/// Returns a list of supported result fields for all numerical engines for this container.
		/// </summary>
		public FieldCollection SupportedResultFields()
		{
			ResultRecordTypeCollection resultRecordTypes = DomainDataSet.DomainDataSetType().ResultRecordTypes();
			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IScenario scenario = (IScenario)scenarioManager.Element( scenarioManager.ActiveScenarioID );
			FieldCollection fields = new FieldCollection();

			// When no numerical engines are defined, no result fields are returned at all.
			if ( DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count > 0 )
			{
				for ( int i = 0; i < resultRecordTypes.Count; ++i )
				{
					IResultRecordType resultRecordType = resultRecordTypes[i];
					string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName( resultRecordType.Name );
					// A result record type is skipped when the active scenario has no active
					// engine for it, which GetActiveNumericalEngineTypeName reports as null.
					if ( numericalEngineTypeName != null )
						fields.AddRange( DomainDataSet.FieldManager.ResultFields( numericalEngineTypeName , resultRecordType.Name , DomainElementTypeID ) );
				}
			}

			return fields;
		}

		/// <summary>
		/// Returns a list of supported result fields for the specfied numerical engine for this container.
		/// </summary>
		public FieldCollection SupportedResultFields( string numericalEngineTypeName )
		{
			StringCollection resultRecordTypeNames = DomainDataSet.DomainDataSetType().NumericalEngineType( numericalEngineTypeName ).SupportedResultRecordTypeNames();
			IResultRecordTypeDataBroker resultRecordTypeDataBroker = DataConnection.ResultRecordTypeDataBroker;
			FieldCollection fields = new FieldCollection();

			if ( DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count > 0 )
			{
				for ( int i = 0; i < resultRecordTypeNames.Count; ++i )
					fields.AddRange( DomainDataSet.FieldManager.ResultFields( numericalEngineTypeName , resultRecordTypeNames[i] , ElementTypeID ) );
			}

			return fields;
		}
		#endregion

		#region IDomainElementManager Implementation

		/// <summary>Returns the domain element type for elements in this container.</summary>
		public virtual IDomainElementType DomainElementType()
		{
			return DomainDataSet.DomainDataSetType().DomainElementType( DomainElementTypeID );
		}

		/// <summary><para>Attribute:
		///    Attribute is inherent to a user-defined domain element. 
		///    Every domain element has a default set of attributes. User-defined domain elements can also have user-defined attributes. 
		///    Upon commit, alternative, non-default, user-defined attributes will belong to the same alternative as the domain element itself.
		/// </para>
		/// <para>This method overrides the <see cref="IModelingElementManager.ModelingElementField"/> method.  This 
		/// method will return the <see cref="IField"/> that is asscociated with the specified domain element.</para></summary>
		/// <param name="fieldName"> The <see cref="IField.Name"/> of a field that belongs to a domain element.</param>
		/// <returns>An <see cref="IField" />.</returns>
		public virtual IField DomainElementField( string fieldName )
		{
			return DomainDataSet.FieldManager.DomainElementField( fieldName , DomainElementTypeID );
		}

		/// <summary><para>Attribute:
		///    Attribute is inherent to a user-defined domain element.  
		///    Every domain element has a default set of attributes. User-defined domain elements can also have user-defined attributes. 
		///    Upon commit, alternative, non-default, user-defined attributes will belong to the same alternative as the domain element itself.
		/// </para>
		/// <para>This method overrides the <see cref="IModelingElementManager.ModelingElementField"/>  method.  This 
		/// method will return the <see cref="IField"/> that is associated with the specified domain element.</para></summary>
		/// <param name="attributeName"> The <see cref="IField.Name"/> of a field that belongs to a domain element.</param>
		/// <returns><see cref="IField" /></returns>
		public virtual IField DomainElementField( string attributeName , string alternativeTypeName )
		{
			int alternativeTypeID = DataConnection.AlternativeTypeDataBroker.GetId( alternativeTypeName );
			return DomainDataSet.FieldManager.DomainElementField( attributeName , alternativeTypeID , DomainElementTypeID );
		}

		/// <summary>Returns a field for a domain element.  This method returns a field that belongs to the active 
		/// scenario's active alternative.</summary>
		/// <param name="fieldName"> <see cref="IField.Name"/> </param>
		/// <param name="resultRecordTypeName"> <see cref="IResultRecordType.Name"/> </param>
		/// <returns><see cref="IField" /></returns>
		public IField ResultField( string fieldName , string resultRecordTypeName )
		{
			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IScenario scenario = ( IScenario )scenarioManager.Element( scenarioManager.ActiveScenarioID );
			return ResultField( fieldName , scenario.GetActiveNumericalEngineTypeName( resultRecordTypeName ) , resultRecordTypeName );
		}

		/// <summary>Returns a field for a domain element.</summary>
		/// <param name="fieldName"> <see cref="IField.Name"/> </param>
		/// <param name="numericalEngineTypeName"> <see cref="INumericalEngineType.Name"/> </param>
		/// <param name="resultRecordTypeName"> <see cref="IResultRecordType.Name"/> </param>
		/// <returns><see cref="IField" /></returns>
		public IField ResultField( string fieldName , string numericalEngineTypeName , string resultRecordTypeName )
		{
			return DomainDataSet.FieldManager.ResultField( fieldName , numericalEngineTypeName , resultRecordTypeName );
		}

		/// <summary>Returns a lists of all the element IDs in the container.</summary>
		public IHmIDDelayedCollection DelayedElementIDs()
		{
			return DomainElementManagerDataBroker.ElementIDDelayedCollection( DomainDataSetID );
		}

		/// <summary>Returns a manager for list of element IDs that correspond to those that have 
		/// collection fields which have an element with the specified ID.</summary>
		public ICrossElementFieldListManager CrossElementFieldListManager( string collectionFieldName , string alternativeTypeName , int alternativeID , SortContextCollection sortContexts , FilterContextCollection filterContextCollection )
		{
			// A null filter collection is treated as no filtering, so the filter split below
			// always has a collection to work with.
			if ( filterContextCollection == null )
			{
				filterContextCollection = new FilterContextCollection();
			}

			IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );

			FilterContextCollection dbFilterFields;
			FilterContextCollection resultFilterFields;
			int dependentFields;

			FilterContextLibrary.InitializeFilterContextCollections( filterContextCollection , 0 , scenario , out dbFilterFields , out resultFilterFields , out dependentFields );

			IFieldType fieldType = DomainDataSet.DomainDataSetType().AlternativeType( alternativeTypeName ).FieldType( collectionFieldName );
			ICrossElementFieldListManager crossElementFieldListManager = NewCrossElementFieldListManager( fieldType , DataConnection.AlternativeCrossElementFieldListManagerDataBroker( DomainElementType().Id , ( IDomainElementFieldType )fieldType , alternativeID ) );
			( ( IAlternativeCrossElementFieldListManager )crossElementFieldListManager ).Reload( alternativeID , sortContexts , dbFilterFields );
			return crossElementFieldListManager;
		}

		/// <summary>Returns a delayed list of the element IDs in this container that meet the criteria established by the 
		/// field contexts in the specified <paramref name="sortcontextscollection"/> and <paramref name="filtercontextscollection"/> argument.</summary>
		public override IHmIDDelayedCollection SelectElementIDs( SortContextCollection sortContextCollection , FilterContextCollection filterContextCollection )
		{
			// The NOT selection is worked out from the positive selection, so filters and sorts
			// apply before the inversion. The order of the inverted list follows the broker's
			// unsorted ID order, not the requested sort.
			IHmIDDelayedCollection hmIDDelayedCollection = SelectElementIDsImpl( sortContextCollection , filterContextCollection );
			if ( filterContextCollection.SelectNOTElementIDs )
			{
				return SelectNOTElementIDsImpl( hmIDDelayedCollection );
			}

			return hmIDDelayedCollection;
		}

		/// <summary>Validates the element ids that meet the criteria in the filterContextCollection.  If source ids
		/// id are NULL then it validates all the ids in the container.</summary>
		public override void Validate( FilterContextCollection filterContextCollection )
		{
			//Validate just those ids in the filter context collection
			FilterContextCollection dbFilterFields;
			FilterContextCollection resultFilterFields;
			int dependentFields;

			IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );

			FilterContextLibrary.InitializeFilterContextCollections( filterContextCollection , 0 , scenario , out dbFilterFields , out resultFilterFields , out dependentFields );

			// The database validation runs on its own only when there are no dependent fields.
			// Otherwise the database filters join the result filters below and are validated in
			// the same pass.
			if ( dependentFields == 0 )
			{
				DomainElementManagerDataBroker.Validate( DomainDataSetID , dbFilterFields );
			}

			if ( resultFilterFields.Count > 0 )
			{
				FilterContextCollection finalFilterFields = new FilterContextCollection();
				if ( dependentFields > 0 )
				{
					for ( int i = 0; i < dbFilterFields.Count; i++ ) finalFilterFields.Add( dbFilterFields[i] );
				}
				for ( int i = 0; i < resultFilterFields.Count; i++ ) finalFilterFields.Add( resultFilterFields[i] );

				// Make sure the ids get passed on for validating and the additional filter info.
				finalFilterFields.AdditionalFilterSQL = dbFilterFields.AdditionalFilterSQL;
				finalFilterFields.AdditionalFilterStringToFieldsMap = dbFilterFields.AdditionalFilterStringToFieldsMap;

				SelectableManagerBase.ValidateWithResultFields( finalFilterFields , DataConnection , ElementTypeID , DomainDataSetID );
			}
		}

		public override IFieldCollectionDataReader GetDataReader( string queryName , FieldTypeCollection fields , IDictionary parametersMap ) {
			return new GenericFieldCollectionDataReader(
				DataConnection.DomainElementFieldCollectionDataReaderBroker( queryName , DomainElementTypeID , DomainDataSetID , fields , parametersMap ) ,
				fields );
		}
		#endregion

		#region Overriden Properties
		/// <summary>Gets the element type.</summary>
		/// <value>Returns the domain element type ID of this container.</value>
		protected override int ElementTypeID { get { return DomainElementTypeID; } }
		#endregion

		#region Public Properties

		/// <summary>Returns the domain element manager database broker.</summary>
		protected virtual IDomainElementManagerDataBroker DomainElementManagerDataBroker
		{
			get { return ( IDomainElementManagerDataBroker )ModelingElementManagerDataBroker; }
		}

		/// <summary>Returns the domain element type ID for elements that belong to this container.</summary>
		protected virtual int DomainElementTypeID
		{
			get { return domainElementTypeID; }
		}
		#endregion

		#region Helpers
		/// <summary>Read Only.</summary>
		protected virtual ICrossElementFieldListManager NewCrossElementFieldListManager( IFieldType fieldType , ICrossElementFieldListManagerDataBroker broker )
		{
			return new GenericAlternativeCrossElementFieldListManager( DomainDataSet , fieldType , ( ( IDomainField )DomainDataSet.FieldManager.ModelingElementField( "ElementID" , ModelingElementType.All , 0 ) ).FieldType , broker );
		}
		#endregion


		#region Query

		/// <summary>Splits the base sort fields into fields that require the the results class (e.g. flow, demand, etc) and those that are handled by the data base code.</summary>
		private void InitializeSortContextCollections( SortContextCollection sortContextCollection ,
													   out SortContextCollection dbSortFields ,
													   out SortContextCollection resultSortFields )
		{
			dbSortFields = new SortContextCollection( sortContextCollection.Count );
			resultSortFields = new SortContextCollection( sortContextCollection.Count );
			// Both split collections inherit the smart-label setting, so labels sort the same way
			// on either path.
			dbSortFields.UseSmartLabels = resultSortFields.UseSmartLabels = sortContextCollection.UseSmartLabels;
			IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );
			for ( int i = 0; i < sortContextCollection.Count; i++ )
			{
				ISortContext sortField = sortContextCollection[i];
				//Note: for result fields the user cannot specifty the alternative for a given sort argument.  We are saying that for an active numerical engine,
				//we will use their active alternative so that they get the appropriate results from that alternative.
				if ( sortField.Field is IResultField )
				{
					resultSortFields.Add( sortField );
				}
				else if ( sortField.Field.Name == ( "HMIGeometryXCoordinate" ) || sortField.Field.Name == ( "HMIGeometryYCoordinate" ) )
				{
					resultSortFields.Add( sortField );
					// An alternative ID of 0 means no alternative was chosen, so it is filled with
					// the active scenario's alternative for the field's alternative type. This
					// changes the caller's sort context.
					if ( sortField.AlternativeID == 0 && sortField.Field is IDomainElementField )
					{
						IDomainElementField fld = ( IDomainElementField )sortField.Field;
						sortField.AlternativeID = scenario.AlternativeID( fld.AlternativeType.Id );
					}
				}
				else
				{
					dbSortFields.Add( sortField );
					if ( sortField.AlternativeID == 0 && sortField.Field is IDomainElementField )
					{
						IDomainElementField fld = ( IDomainElementField )sortField.Field;
						sortField.AlternativeID = scenario.AlternativeID( fld.AlternativeType.Id );
					}
				}
			}
		}

		/// <summary>Validates, finds, sorts and returns the element ids that meet the specifications of the filter context.
		/// Identifies and makes use of a smart query whenever possible. (As such, base fields are always sorted faster than results
		/// fields.)
		/// </summary>
		private IHmIDDelayedCollection SelectElementIDsImpl( SortContextCollection sortContextCollection , FilterContextCollection filterContextCollection )
		{
			SortContextCollection dbSortFields;
			SortContextCollection resultSortFields;
			InitializeSortContextCollections( sortContextCollection , out dbSortFields , out resultSortFields );

			FilterContextCollection dbFilterFields;
			FilterContextCollection resultFilterFields;
			int dependentFields;

			IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );

			FilterContextLibrary.InitializeFilterContextCollections( filterContextCollection , resultSortFields.Count , scenario , out dbFilterFields , out resultFilterFields , out dependentFields );

			HmIDCollection ids = null;
			bool usedDb = false;

			// A nonzero dependentFields count means database filters and result filters depend on
			// each other, so the database query is skipped. The caller's IdsToFilter, or all
			// element IDs when that is null, is then filtered in one pass in memory.
			if ( dependentFields == 0 )
			{
				SortContextCollection dbSortFieldsUsed = null;

				// Optimization.  Only do the sorting at the lower level if there will not be later filtering. 
				// Or if the filtered collection can eliminate the need to resort.
				if ( resultSortFields.Count == 0 )
				{
					dbSortFieldsUsed = dbSortFields;
					dbSortFields = null;
				}

				// The delayed broker collection is used only when nothing is left to do in memory:
				// no caller-supplied IDs, no result filters and no result sorts. Any of these
				// forces a fully loaded ID list, because the later steps need concrete IDs.
				if ( ( filterContextCollection.IdsToFilter == null || filterContextCollection.IdsToFilter.Count == 0 ) && resultFilterFields.Count == 0 && resultSortFields.Count == 0 )
				{
					//Return a delayed ID collection version (when done this way returns everything)
					ids = ( HmIDCollection )DomainElementManagerDataBroker.ElementIDDelayedCollection( DomainDataSetID , dbSortFieldsUsed , dbFilterFields );

				}
				else
					ids = DomainElementManagerDataBroker.ElementIDs( DomainDataSetID , dbSortFieldsUsed , dbFilterFields );

				usedDb = true;
			}
			else
				ids = filterContextCollection == null ? null : filterContextCollection.IdsToFilter;

			// After the query has been filtered, filter out additinoal fields.
			if ( resultFilterFields.Count > 0 || resultSortFields.Count > 0 )
			{
				// When no database query ran and the caller gave no IDs, the in-memory pass starts
				// from every element in the container.
				if ( ids == null ) ids = ElementIDs();

				FilterContextCollection finalFilterFields = new FilterContextCollection();
				// Database filters are copied into the in-memory pass only when the database query
				// did not run. Otherwise they have already been applied and would be evaluated
				// twice.
				if ( !usedDb )
				{
					for ( int i = 0; i < dbFilterFields.Count; i++ ) finalFilterFields.Add( dbFilterFields[i] );

					// Make sure the ids get passed on for validating and the additional filter info.
					finalFilterFields.AdditionalFilterSQL = dbFilterFields.AdditionalFilterSQL;
				}
				for ( int i = 0; i < resultFilterFields.Count; i++ ) finalFilterFields.Add( resultFilterFields[i] );

				// The filter string map is always carried over, because result filters may refer
				// to the additional filter expression even when the database ran the SQL part.
				finalFilterFields.AdditionalFilterStringToFieldsMap = dbFilterFields.AdditionalFilterStringToFieldsMap;

				// Make sure the ids get passed on for validating and the additional filter info.
				finalFilterFields.IdsToFilter = ids;

				// The whole sortContextCollection is passed here, not just the result sorts, so
				// mixed database and result sort orders are honoured together.
				return SelectableManagerBase.SelectElementIDsWithDataView( finalFilterFields , sortContextCollection , DataConnection , ElementTypeID , DomainDataSetID );
			}
			else if ( ids is IHmIDDelayedCollection )
				return ( IHmIDDelayedCollection )ids;
			else
				return new GenericDelayedHmIDCollection( ids );
		}

		private IHmIDDelayedCollection SelectNOTElementIDsImpl( IHmIDDelayedCollection elementIDs )
		{
			// Here we construct a HmIDCollection that contains all the elements NOT selected.
			HmIDCollection allIDs = DomainElementManagerDataBroker.ElementIDs( DomainDataSetID , null , null );
			HmIDCollection resultingCollection = new HmIDCollection();
			IHmIDDelayedCollection resultingDelayedCollection;

			for ( int i = 0;i < allIDs.Count;i++ )
			{
				if ( !elementIDs.Contains( allIDs[i] ) )
				{
					resultingCollection.Add( allIDs[i] );
				}
			}

			// The positive selection is disposed here, so callers must not use the collection they
			// passed in after this call.
			elementIDs.Dispose();

			if ( resultingCollection is IHmIDDelayedCollection )
				resultingDelayedCollection = ( IHmIDDelayedCollection )resultingCollection;
			else
				resultingDelayedCollection = new GenericDelayedHmIDCollection( resultingCollection );

			return resultingDelayedCollection;
		}
		#endregion
	}
	#endregion

	#region DomainElementNestedCollectionField
	/// <summary><para>NestedCollectionField:
	/// DerivedElement adds support to access a collection field of a domain element by accessing the collection fields of the
	/// domain element's base parent.</para>
	/// <para>Note:   A <see cref="IDomainElement"/> can have a nested collection field that belongs to the
	/// parent of the derived domain element.</para>
	/// </summary>
	internal sealed class DomainElementNestedCollectionField : NestedCollectionFieldBase
	{
		private IDomainElementFieldTypeDataBroker fieldTypeDataBroker;
		private IAlternativeType alternativeType;

		public DomainElementNestedCollectionField( IDomainDataSet domainDataSet,
			IFieldType fieldType, IField countField, DataView dataView,
			ICollectionFieldListManager collectionFieldListManager, IDomainElementFieldTypeDataBroker fieldTypeDataBroker, IAlternativeType alternativeType, DataView parentDataView )
			: base( domainDataSet, fieldType, countField, dataView, collectionFieldListManager, parentDataView )
		{
			this.fieldTypeDataBroker = fieldTypeDataBroker;
			this.alternativeType = alternativeType;
		}

		protected override ICollectionFieldListManager NewCollectionFieldListManager( int itemID )
		{
			return new DomainElementCollectionFieldListManager( DomainDataSet, FieldType, MainDataTable,
						DomainElementFieldTypeDataBroker, AlternativeType, itemID );
		}

		#region Public Properties
		/// <summary>Gets the database broker for working with field type objects.</summary>
		private IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
		{
			get { return fieldTypeDataBroker; }
		}

		/// <summary>Gets the alternative type to which this field belongs.</summary>
		private IAlternativeType AlternativeType
		{
			get { return alternativeType; }

		}
		#endregion
	}
	#endregion

	#region DomainElementReadOnlyFieldBase

	/// <summary><para><see cref="IField"/>:
	/// Read Only field belongs to a <see cref="IDomainElement"/>.</para>
	/// <para>Note:   A domain element read only field provides support for a read only field.</para>
	/// </summary>
	public abstract class DomainElementReadOnlyFieldBase : FieldBase, IDomainElementField
	{
		#region Fields
		private IAlternativeRecordDataBroker alternativeRecordDataBroker;
		private IDomainElementType domainElementType;
		#endregion

		#region IDomainElementField Implementation
		/// <summary><para>Alternative Type:
		/// Alternatives are collections of attributes and data for a domain element used to conduct what-if analyses. 
		/// Domain elements can have multiple alternatives. New alternatives can be created that branch the scenario's alternative tree. 
		/// Domain elements can be shared between alternatives by setting the alternatives in the field grid to local or not.
		/// </para></summary>
		/// <returns><see cref="IAlternativeType"/>
		/// </returns>
		public IAlternativeType AlternativeType
		{
			get
			{
				return DomainElementFieldType.AlternativeType;
			}
		}

		/// <summary>Gets the domain element type context for this field.</summary>
		public IDomainElementType DomainElementType
		{
			get { return domainElementType; }
		}

		/// <summary><para>Alternative Record:
		///    Alternative Records are where a field's attribute values are stored in the program database.  The active alternative for a domain element determines
		///    which record will be associated with the field in all the views (FieldGridView, FullEditView, NamedEditView, etc.).
		/// </para>
		/// <para>This method is derived from <see cref="DomainElementReadOnlyFieldBase"/>.  This 
		/// method will return an <see cref="IAlternativeRecord"/>.</para></summary>
		///  <returns><see cref="IAlternativeRecord"/>
		///</returns>
		public virtual IAlternativeRecord AlternativeRecord()
		{
			// The record always comes from the active scenario's alternative, so the result
			// changes when the active scenario changes.
			IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );
			int altID = scenario.AlternativeID( AlternativeType.Id );
			IAlternative alternative = ( IAlternative )DomainDataSet.AlternativeManager( AlternativeType.Id ).Element( altID );
			return alternative.AlternativeRecord( DomainElementType.Id );
		}

		/// <summary>
		/// Resolves the base-most ancestor type that supports this field's alternative type; that
		/// ancestor owns the alternative record table.
		/// </summary>
		public IDomainElementType OwnerDomainElementType {
			get {
				int elementTypeID = AlternativeRecordDataBroker.Connection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( AlternativeRecordDataBroker.DomainElementTypeID, AlternativeType.Id );
				return DomainDataSet.DomainDataSetType().DomainElementType( elementTypeID );
			}
		}

		/// <summary>
		/// There are some cases, such as cross element field lists, where it is useful to have a reference to table name
		/// informtion for meta data.
		/// </summary>
		public virtual string TableName
		{
			get
			{
				return DomainElementFieldType.TableName( AlternativeRecordDataBroker.DomainElementTypeID );
			}
		}
		#endregion

		#region Field Implementation
		/// <summary>Returns the value for the alternative that is current to the specified element.</summary>
		public override object GetValue( int elementID )
		{
			return AlternativeRecordDataBroker.GetValue( elementID, AlternativeID(), Id );
		}

		/// <summary>Returns the values for the alternative that is current to the specified element.</summary>
		public override IDictionary GetValues()
		{
			return AlternativeRecordDataBroker.GetValues( AlternativeID(), Id, DomainElementType.Id );
		}

		/// <summary>Returns a copy of a <see cref="IField"/>.</summary>
		public override object Clone()
		{
			// Cloning resolves the field again through the field manager at the current
			// alternative ID, rather than copying this instance's state.
			return DomainDataSet.FieldManager.AlternativeField( Name, AlternativeType.Name, DomainElementType.Name, AlternativeID() );
		}
		#endregion

		#region Constructors
		/// <summary>Default constructor.</summary>
		public DomainElementReadOnlyFieldBase( IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker ) : base( domainDataSet, fieldType )
		{
			this.alternativeRecordDataBroker = alternativeRecordDataBroker;
			this.domainElementType = domainElementType;

		}
		#endregion

		#region Public Properties
		/// <summary>Gets the domain element field type context for this field.</summary>
		protected virtual IDomainElementFieldType DomainElementFieldType
		{
			get { return ( IDomainElementFieldType )FieldType; }
		}

		/// <summary>Gets the database table broker used for this field table.</summary>
		protected virtual IAlternativeRecordDataBroker AlternativeRecordDataBroker
		{
			get { return alternativeRecordDataBroker; }
		}
		#endregion

		#region Public/Protected Methods
		/// <summary>Returns the current alternative ID for this field.</summary>
		protected virtual int AlternativeID()
		{
			// Alternative fields carry their own alternative ID. Other fields use whatever
			// alternative the active scenario assigns to their alternative type.
			if ( this is IAlternativeField )
				return ( ( IAlternativeField )this ).ActiveAlternativeID;
			else
				return AlternativeID( ActiveScenarioID() );
		}

		/// <summary>Returns the current alternative ID for this field.</summary>
		protected virtual int AlternativeID( int scenarioID )
		{
			return AlternativeRecordDataBroker.Connection.ScenarioManagerDataBroker.GetAlternativeID( scenarioID, DomainElementFieldType.AlternativeType.Id );
		}

		/// <summary>Returns the current alternative ID for this field.</summary>
		protected virtual int ActiveScenarioID()
		{
			return DomainDataSet.ScenarioManager.ActiveScenarioID;
		}
		#endregion
	}
    #endregion
}
