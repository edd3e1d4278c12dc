/*
 * Builds and manages the property-grid and report field definitions for one graphical domain
 * element, and opens the dialogs behind those fields' extra edit commands.
 * InitializeFieldDefinitions fills the inherited FieldDefinitions list in a fixed order: standard
 * fields, identity and notes, GIS IDs, geometry, results, user data extensions, external
 * references and element messages. Result and message definitions are also kept in
 * ResultFieldDefinitions, and user-data-extension definitions in FieldDefinitionsUDX.
 * FilteredFieldDefinitions and ReportFieldDefinitions assemble display lists from those three
 * collections. Most steps branch on whether Manager is a prototype manager, which gets no geometry
 * shape, result, external-reference or message fields.
 */
#region Using Directives


using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Dialogs;
using Syrofen.Drawing.Control.Forms;

#endregion


namespace Syrofen.Drawing.Control.EditorModel.Domain
{
	/// <summary>
	/// Abstract base for graphical element editor models; subclasses supply the
	/// has-calculation-messages field name and may add a results summary section.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	[DefaultProperty("Label")]
	public abstract class GraphicalDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase
	{
		#region Constants

		/// <summary>
		/// Lazily filled from SupportedAttributeMap by the map property, then reused for the
		/// model's lifetime.
		/// </summary>
		private Hashtable m_attributemap = null;
		/// <summary>
		/// Starts true, and ReportFieldDefinitions sets it back to true each time a report list is
		/// built.
		/// </summary>
		private bool m_boolIncludeTimeVariantResults = true;
		/// <summary>
		/// Gates Dispose: while false, Dispose does nothing, so the model outlives callers that
		/// dispose it.
		/// </summary>
		private bool m_boolDispose = true;
		private IList m_listResultFieldDefinitions = null;
		private IApplicationModel m_applicationModel = null;
		/// <summary>
		/// Supplies the layout controller's feature manager, used for zooming, the external
		/// references form and the messages viewer.
		/// </summary>
		private IGraphicalParentFormUIModel m_parentFormUIModel;

		/// <summary>
		/// Name of the per-element flag field that says calculation messages exist; an empty name
		/// means no such definition is looked up in FilteredFieldDefinitions.
		/// </summary>
		protected abstract string HasCalculationMessagesNowFieldName { get; }

		#endregion


		#region Construction

		/// <summary>
		/// Passes the shared editing services to the base and keeps the application and parent form
		/// models for the dialogs opened by edit commands.
		/// </summary>
		public GraphicalDomainElementEditorModelBase(
			string aname,
			int elementTypeID,
			IModelingElementManager	amanager,
			NumericPresentationManager anpm,
			DomainElementEventChannel achannel,
			UndoManager aundomanager,
			IDomainProject aprojectDomain,
			IApplicationModel aapplicationmodel,
			IGraphicalParentFormUIModel parentFormUIModel )
			: base( aname, elementTypeID, amanager, anpm, achannel, aundomanager, aprojectDomain )
		{
			m_applicationModel = aapplicationmodel;
			m_parentFormUIModel = parentFormUIModel;
		}

		#endregion

		#region Public Methods

		public void SetPosition( int id )
		{
			// Moves the current row to where the element id sits in ElementIds, which
			// InitializeElementIds creates.
			Position = ElementIds.IndexOf( id );
		}

		/// <summary>
		/// Resort the collection for displaying in graphs or reports using the column configured 
		/// for the collection.  Asking the collection for sorted records will not modify the underlying 
		/// table unless the column has been double-clicked by the user.
		/// </summary>
		/// <param name="astringCollectionFieldName">String name of the collection field containing the sorted records</param>
		/// <param name="acfd">Collection field definition for the column sorting algorithm</param>
		public void SortForGraphing( string astringCollectionFieldName, CollectionDomainFieldDefinition acfd )
		{
			// Always sorts ascending. The collection field is found through the lazily built
			// attribute map, so the name must be a key of SupportedAttributeMap.
			SortCollectionAndStore(
				ElementId,
				Syrofen.Support.Support.SortOrder.Ascending,
				(IField)map[astringCollectionFieldName],
				acfd );
		}

		/// <summary>
		/// Re-enables real disposal after ShouldDispose was set to false.
		/// </summary>
		public void ResetDispose()
		{
			ShouldDispose = true;
		}

		public override void Dispose()
		{
			// Base disposal runs only while ShouldDispose is true, which is the default.
			if ( ShouldDispose )
				base.Dispose ();
		}

		public virtual void UpdateElementIds( int selectionSetId )
		{
			// do nothing since most dialogs need to be completed for this element and do not need someting else
		}

		/// <summary>
		/// Starts from the filtered grid list, optionally appends a results summary collection, and
		/// removes the external reference count field, which FilteredFieldDefinitions adds for
		/// grids but reports leave out.
		/// </summary>
		public virtual IList ReportFieldDefinitions()
		{
			IList list = FilteredFieldDefinitions();

            // False unless a subclass overrides HasResultsSummarySection, so by default no summary
            // collection is appended.
            if( HasResultsSummarySection )
			{
				list.Add( NewResultsSummaryCollectionFieldDefinition() );
			}

			IncludeTimeVariantResults = true;

            // Remove the External Reference field definition from the report list
            // find the index of the External Reference field definition and set a flag for removal		
            int externalReferenceRemoveIndex = -1;            
            // Only the first definition with that name is removed, and the loop stops there; when
            // none matches, the index stays -1 and the list is returned unchanged.
            for( int i=0; i<list.Count; i++ )
            {
                IFieldDefinition currField = (IFieldDefinition) list[i];

                if( currField.Name == "ExternalReferenceCountField" )
                {
                    externalReferenceRemoveIndex = i;
                    break;
                }
            }
            
            // remove the External Reference field definition from the filtered list of field definitions
            // use the index flag if the field definition was found
            if ( externalReferenceRemoveIndex > -1 && externalReferenceRemoveIndex < list.Count )
                list.RemoveAt( externalReferenceRemoveIndex );

			return list;
		}
        
		public virtual IList FilteredFieldDefinitions()
		{
			// The capacity is only a starting size; the list also takes fixed fields, results and
			// geometry.
			IList list = new ArrayList( FieldDefinitionsUDX.Count );

			// Fixed identity fields come first so they lead the grid; FieldDefinitionNamed may
			// yield null for a name that was never registered.
			list.Add( FieldDefinitionNamed( "ElementID" ) );
			list.Add( FieldDefinitionNamed( "Label" ) );
			list.Add( FieldDefinitionNamed( "Notes" ) );
			list.Add( FieldDefinitionNamed( "HMIModelingElementGISIDs" ) );

            // The description binding and the external reference count are added only when they
            // exist for this element type.
            IBindingFieldDefinition description = BindingFieldDefinitionNamed( "v7ElementDescription" );
			if ( description != null )
				list.Add( description );

			if ( FieldDefinitionNamed( "ExternalReferenceCountField" ) != null )
				list.Add( FieldDefinitionNamed( "ExternalReferenceCountField" ) );

			list.Add( FieldDefinitionNamed( "HMIActiveTopologyIsActive" ) );

			// Result definitions include the element messages collection, because
			// InitializeElementMessagesFieldDefinitions also registers it as a result.
			if ( ResultFieldDefinitions.Count > 0 )
				( (ArrayList)list ).AddRange( ResultFieldDefinitions );

			IFieldDefinition hasCalculationMessagesFieldDefinition = null;
			if ( HasCalculationMessagesNowFieldName != string.Empty )
				hasCalculationMessagesFieldDefinition = FieldDefinitionNamed( HasCalculationMessagesNowFieldName );

			// The messages collection is always pulled out of its result position. It goes back in
			// only beside the has-messages flag, and only if that flag is in the list; otherwise
			// it stays out.
			IFieldDefinition elementMessagesFieldDefinition = FieldDefinitionNamed( "ElementMessages" );
			if ( elementMessagesFieldDefinition != null )
			{
				if ( list.Contains( elementMessagesFieldDefinition ) )
					list.Remove( elementMessagesFieldDefinition );
			}

			// adding ElementMessages field along with remove and add operation ensures the elementmessages read-only ibutton is gone
			if ( hasCalculationMessagesFieldDefinition != null )
			{
				if ( list.Contains( hasCalculationMessagesFieldDefinition ) )
				{
					// Remove then re-add moves the flag to the end of the list so far, with the
					// messages collection right after it. Example: results [A, Flag, B, Messages]
					// become [A, B, Flag, Messages].
					list.Remove( hasCalculationMessagesFieldDefinition );
					list.Add( hasCalculationMessagesFieldDefinition );
					list.Add( elementMessagesFieldDefinition );
				}
			}

			( (ArrayList)list ).AddRange( FieldDefinitionsUDX );
			( (ArrayList)list ).AddRange( FilteredGeometryFieldDefinitions );

			return list;
		}

		public virtual void ReinitializeFieldDefinitions()
		{
			// All three lists must be emptied first; the initializers only append, so running them
			// again would otherwise duplicate every result and user data extension definition.
			FieldDefinitions.Clear();
			ResultFieldDefinitions.Clear();
			FieldDefinitionsUDX.Clear();

			InitializeFieldDefinitions();
		}

		public IList CustomFilteredFieldDefinitions()
		{
			// Casts the application model to IDomainApplicationModel and the model to
			// IPropertyGridEditorModel; the helper returns the customized list for this element
			// and type.
			return CustomizablePropertyGridEditorModelHelper.CustomizePropertyGrid(
				(IDomainApplicationModel)ApplicationModel, ElementTypeID, (IPropertyGridEditorModel)this, ElementId );
		}

		#endregion


		#region Protected Methods

		/// <summary>
		/// Subclasses that return true should also override NewResultsSummaryCollectionField, which
		/// returns null here.
		/// </summary>
		protected virtual bool HasResultsSummarySection
		{
			get { return false; }
		}

		protected virtual IResultsSummaryCollectionField NewResultsSummaryCollectionField()
		{
			return null;
		}

		protected ICollectionFieldDefinition NewResultsSummaryCollectionFieldDefinition()
		{
			// The summary is bound to the scenario that is active when this is called, not when
			// the model was built.
			return new ResultsSummaryCollectionFieldDefinition( 
				this,
				NumericPresentationManager,
				NewResultsSummaryCollectionField(),
				Manager.DomainDataSet.ScenarioManager.ActiveScenarioID
			);
		}

		protected IFieldDefinition ResultFieldDefinitionNamed( string name )
		{
			// Linear search returning the first match by name, or null when no result definition
			// has it.
			foreach ( IFieldDefinition  fd in ResultFieldDefinitions )
			{
				if ( fd.Name == name )
					return fd;
			}

			return null;
		}

		protected override void InitializeElementIds()
		{
			// The element-id collection is rebuilt fresh here whenever the base asks for
			// initialization.
			ElementIds = new HmIDCollection( 1 );
		}

		protected override void InitializeFieldDefinitions()
		{
			IEditField fieldEdit = null;

			// Standard-typed fields go in first, so later lookups such as
			// FieldDefinitionNamed("Notes") search a list that already holds them.
			InitializeStandardFieldDefinitions( FieldCollection );

			FieldDefinitions.Add( FieldDefinitionFactory.NewIdFieldDefinition( this, Manager ) );

			fieldEdit = (IEditField)Manager.ModelingElementField( "Label" );
			FieldDefinitions.Add( new DomainFieldDefinition(
				this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue ) );

			fieldEdit = (IEditField)Manager.ModelingElementField( "Notes" );
			FieldDefinitions.Add( new DomainFieldDefinition(
				this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue ) );

			// The command is attached after the definition is added, because it is found through
			// FieldDefinitionNamed.
			IFieldDefinition fd = FieldDefinitionNamed( "Notes" );
			if ( fd != null )
			{
				fd.ExtraEditCommands.Add( new CommandItem(
					TextManager.Current[ "EditNotes" ],
					new SimpleCommand( new CommandDelegate( EditNotes ) ) ) );
			}

			fieldEdit = (IEditField)Manager.ModelingElementField( "HMIModelingElementGISIDs" );
			// GIS IDs are edited as a collection through GISIDCollectionTableEditorModel, with a
			// separate count field added next.
			CollectionDomainFieldDefinition cfd = new CollectionDomainFieldDefinition(
				fieldEdit.Name,
				typeof( GISIDCollectionTableEditorModel ),
				this,
				NumericPresentationManager,
				fieldEdit, 
				fieldEdit.Name );

			cfd.ExtraEditCommands.Add( new CommandItem(
				TextManager.Current[ "EditNotes" ],
				new SimpleCommand( new CommandDelegate( EditGISIDs ) ) ) );

			FieldDefinitions.Add( cfd );

			IField gisIdField = Manager.ModelingElementField( "HMIModelingElementGISIDsCount" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, gisIdField, gisIdField.Name, 0 ) );
			
			// The connection type is read through IDataSourceConnection; a data source of another
			// type leaves connection null and the next call fails.
			IDataSourceConnection connection = Manager.DomainDataSet.DomainDataSetType().DataSource as IDataSourceConnection;
			ConnectionType connectionType = (ConnectionType) connection.GetConnectionProperty( ConnectionProperty.ConnectionType );

			// The flat GISIDs field is offered only on direct SQL Server connections.
			if ( connectionType == ConnectionType.SqlServerDirect )
			{
				IField gisIdsField = Manager.ModelingElementField( "GISIDs" );
				FieldDefinitions.Add( new DomainFieldDefinition(
					this, gisIdsField, gisIdsField.Name, string.Empty ) );
			}

			InitializeSupportedGeometryFieldDefinitions();

			// Only non-prototype managers support result fields, so prototypes get none.
			if ( !( Manager is IPrototypeDomainElementManager ) )
				IntializeSupportedResultFieldDefinitions( ( (IDomainElementManager)Manager ).SupportedResultFields() );

			InitializeUserDataExtensionFieldDefinitions();

			// Prototypes drop the active-topology definition, which a standard field added
			// earlier.
			if ( Manager is IPrototypeDomainElementManager )
				FieldDefinitions.Remove( FieldDefinitionNamed("HMIActiveTopologyIsActive") );

			if ( !( Manager is IPrototypeDomainElementManager ) )
				FieldDefinitions.Add( NewExternalReferenceFieldDefinition(this) );

			// Message definitions come last so they follow results and user data extensions in
			// FieldDefinitions.
			InitializeElementMessagesFieldDefinitions();
		}

		protected void FilterInactiveResultFields( IList filteredFieldDefinitionsList )
		{
			// Resolves the active scenario, its numerical engine for the scenario result record
			// type, and that engine's result fields, to decide which result columns currently
			// apply.
			IScenario activeScenario = (IScenario)DomainElementManager.DomainDataSet.ScenarioManager.Element( DomainElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID );
			string activeTopologyName = activeScenario.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" );
			FieldCollection activeNumericalEngineFieldCollection = ((IDomainElementManager)Manager).SupportedResultFields( activeTopologyName );
			FieldCollection.IFieldCollectionEnumerator enumerator = activeNumericalEngineFieldCollection.GetEnumerator();

			ArrayList supprtedResultFieldNames = new ArrayList( activeNumericalEngineFieldCollection.Count );
			while ( enumerator.MoveNext() )
			{
				string resultFieldName = enumerator.Current.Name;
				supprtedResultFieldNames.Add( resultFieldName );
			}

			// Removals are collected first and applied afterwards, so the list is not changed
			// while it is being indexed.
			ArrayList resultsFieldDefinitionsToRemoveList = new ArrayList();
            
			for( int i = 0; i < filteredFieldDefinitionsList.Count; i++ )
			{
				IFieldDefinition fieldDefinition = (IFieldDefinition)filteredFieldDefinitionsList[ i ];
				string name = fieldDefinition.Name;
				// Only definitions registered as results are candidates. Ordinary fields stay even
				// when their names are missing from the engine's set, while the messages
				// collection, also a result, is dropped unless its name is in that set.
				if ( ResultFieldDefinitions.Contains( fieldDefinition ) && !supprtedResultFieldNames.Contains( name ) )
					resultsFieldDefinitionsToRemoveList.Add( fieldDefinition );
			}

			if ( resultsFieldDefinitionsToRemoveList.Count > 0 )
			{
				for ( int i = 0; i < resultsFieldDefinitionsToRemoveList.Count; i++ )
				{
					filteredFieldDefinitionsList.Remove( resultsFieldDefinitionsToRemoveList[ i ] );
				}
			}
		}

		/// <summary>
		/// Virtual hook that resolves modeling element fields from the manager by default.
		/// </summary>
		protected virtual IField ModelingElementField( string astringName )
		{
			return Manager.ModelingElementField( astringName );
		}

		protected virtual IField DomainElementField( string astringName, string astringAlternativeTypeName )
		{
			// With an alternative type name the field is resolved within that type. Domain
			// managers and prototype managers use different lookups, and a manager of neither kind
			// makes the cast throw InvalidCastException.
			if ( astringAlternativeTypeName != string.Empty )
			{
				if ( Manager is IDomainElementManager )
					return DomainElementManager.DomainElementField( astringName, astringAlternativeTypeName );

				return ( (IPrototypeDomainElementManager)Manager ).PrototypeDomainElementField( astringName, astringAlternativeTypeName );
			}

			if ( Manager is IDomainElementManager )
				return DomainElementManager.DomainElementField( astringName );

			return ( (IPrototypeDomainElementManager)Manager ).PrototypeDomainElementField( astringName );
		}

		protected virtual IEditField EditableDomainElementField( string astringName, string astringAlternativeTypeName )
		{
			// Same lookup cast to IEditField, so a field that is not editable throws here.
			return (IEditField) DomainElementField( astringName, astringAlternativeTypeName );
		}

		protected IList FilteredGeometryFieldDefinitions
		{
			get
			{
				// Prototype managers get an empty list. Otherwise polygons show geometry and
				// scaled area, polylines geometry only, and every other shape X and Y coordinates.
				IList filteredGeoDefinitions = new ArrayList();
				if ( !( Manager is IPrototypeDomainElementManager ) )
				{
					DomainElementShapeType shapeType = ( (IDomainElementManager)Manager ).DomainElementType().DomainElementShapeType();

					if ( shapeType == DomainElementShapeType.Polygon )
                    {
						filteredGeoDefinitions.Add( FieldDefinitionNamed( "HMIGeometry" ) );
                        filteredGeoDefinitions.Add( FieldDefinitionNamed( "HMIGeometryScaledArea" ) );
                    }
					else if ( shapeType == DomainElementShapeType.Polyline )
						filteredGeoDefinitions.Add( FieldDefinitionNamed( "HMIGeometry" ) );
					else
					{
						filteredGeoDefinitions.Add( FieldDefinitionNamed( "XCoordinate" ) );
						filteredGeoDefinitions.Add( FieldDefinitionNamed( "YCoordinate" ) );
					}
				}

				return filteredGeoDefinitions;
			}
		}

		protected virtual void InitializeSupportedGeometryFieldDefinitions()
		{
				if ( !( Manager is IPrototypeDomainElementManager ) )
				{
				// The open-number field is added once and only if the geometry alternative type
				// provides it, so reinitializing does not duplicate it.
				if ( FieldDefinitionNamed( "HMIGeometryOpenNumberModified" ) == null )
				{
					IField geo99= DomainElementField( "HMIGeometryOpenNumberModified", "HmiDataSetGeometry" );
				
					if ( geo99	 != null )
						FieldDefinitions.Add( new DomainFieldDefinition( this, geo99, geo99.Name, null ) );
				}

				DomainElementShapeType shapeType = ( (IDomainElementManager)Manager ).DomainElementType().DomainElementShapeType();

				if ( shapeType == DomainElementShapeType.Polygon )
				{
                    //Scaled Area
                    IField scaledAreaField = DomainElementField("HMIGeometryScaledArea", "HmiDataSetGeometry");
                    // Scaled area is shown with the modeled-area formatter and is read-only.
                    IUnitizedFieldDefinition scaledAreaFieldDefinition = new UnitizedDomainFieldDefinition(this, scaledAreaField, scaledAreaField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModeledArea)]);
                    ((FieldDefinitionBase)scaledAreaFieldDefinition).ReadOnly = true;
                    FieldDefinitions.Add(scaledAreaFieldDefinition);
                    
					IGeometryPolygonField geo = (IGeometryPolygonField)DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
					// Sets the category on the field object returned by the manager, not on a copy
					// made here.
					geo.Category = "domainGeometryFieldsCategory";
					// Vertices are wrapped as a point collection with a derived count field; the
					// collection definition opens EditPolygonVertices from the grid.
					GeometryPolygonPointCollectionField collectionfield = new GeometryPolygonPointCollectionField( geo );
					GeometryPolygonPointCollectionCountField geocountfield = new GeometryPolygonPointCollectionCountField(collectionfield);
					FieldDefinitions.Add( new DomainFieldDefinition( this, geocountfield, geocountfield.Name, 0 ) );
					CollectionDomainFieldDefinition geoCollectionFieldDefinition = new PolygonGeometryCollectionFieldDefinition(
						collectionfield.Name,
						typeof( PolygonGeometryTableEditorModel ),
						this,
						NumericPresentationManager,
						collectionfield );

					geoCollectionFieldDefinition.ExtraEditCommands.Add( new CommandItem(
						TextManager.Current[ "EditVertices" ],
						new SimpleCommand( new CommandDelegate( EditPolygonVertices ) ) ) );

					FieldDefinitions.Add( geoCollectionFieldDefinition );
				}
				else if ( shapeType == DomainElementShapeType.Polyline )
				{
					// Polyline geometry follows the polygon setup with no scaled area and its own
					// table editor model and command.
					IGeometryPolylineField geo = (IGeometryPolylineField)DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
					GeometryPolylinePointCollectionField collectionfield = new GeometryPolylinePointCollectionField( geo );
					GeometryPolylinePointCollectionCountField geocountfield = new GeometryPolylinePointCollectionCountField(collectionfield);
					FieldDefinitions.Add( new DomainFieldDefinition( this, geocountfield, geocountfield.Name, 0 ) );

					CollectionDomainFieldDefinition geoCollectionFieldDefinition = new PolylineGeometryCollectionFieldDefinition(
						collectionfield.Name,
						typeof( PolylineGeometryTableEditorModel ),
						this,
						NumericPresentationManager,
						collectionfield	);

					geoCollectionFieldDefinition.ExtraEditCommands.Add( new CommandItem(
						"EditVertices",
						new SimpleCommand( new CommandDelegate( EditPolylineVertices ) ) ) );

					FieldDefinitions.Add( geoCollectionFieldDefinition );
				}
				else
				{
					// Point-shaped elements expose geometry as separate X and Y definitions, each
					// raising GeometryUpdated when edited.
					DomainXGeometryFieldDefinition xFieldDefinition = (DomainXGeometryFieldDefinition)NewXCoordinateFieldDefinition();
					DomainYGeometryFieldDefinition yFieldDefinition = (DomainYGeometryFieldDefinition)NewYCoordinateFieldDefinition();

					// Both coordinates share one handler that records the move as an undoable
					// action.
					xFieldDefinition.GeometryUpdated += CoordinateFieldDefinition_GeometryUpdated;
					yFieldDefinition.GeometryUpdated += CoordinateFieldDefinition_GeometryUpdated;

					FieldDefinitions.Add( xFieldDefinition );
					FieldDefinitions.Add( yFieldDefinition );

					// The raw geometry field is exposed only while a test run is in progress.
					if ( TestUnitPermission.IsTestUnitRunning() )
					{
						IEditField geo = EditableDomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
						FieldDefinitions.Add( new DomainFieldDefinition( this, geo, geo.Name, geo.DefaultValue ) );
					}
				}
			}
		}

		protected override void InitializeUserDataExtensionFieldDefinitions()
		{
			// Takes only domain element fields whose type is not standard, the exact opposite of
			// InitializeStandardFieldDefinitions, so each field is handled by only one of the two.
			FieldCollection pc = FieldCollection;
			IList udxFields = new ArrayList( pc.Count );

			for ( int i = 0; i < pc.Count; i++ )
			{
				if ( pc[ i ] is IDomainElementField && !( (IDomainField)pc[ i ] ).FieldType.IsStandardType )
					udxFields.Add( DomainElementField( pc[ i ].Name, ( (IDomainElementField)pc[ i ] ).AlternativeType.Name ) );
			}

			( (ArrayList)udxFields ).Sort( new FieldCategoryComparer() );
			( (ArrayList)udxFields ).Sort( new FieldFieldOrderComparer() );

			// Cleared here as well, so direct calls do not accumulate old definitions.
			FieldDefinitionsUDX.Clear();
			for ( int i = 0; i < udxFields.Count; i++ )
			{
				IDomainField field = (IDomainField)udxFields[ i ];
				FieldDefinitionsUDX.Add( FieldDefinitionFactory.NewUserDataExtensionFieldDefinitions( field, this, NumericPresentationManager ) );
			}

			( (ArrayList)FieldDefinitions ).AddRange( FieldDefinitionsUDX );
		}

		protected IResultField ResultField( string name, string resultRecordTypeName )
		{
			// Cast to IResultField fails if the manager returns another kind of field.
			return (IResultField)DomainElementManager.ResultField( name, resultRecordTypeName );
		}

		protected virtual IFieldDefinition NewFieldDefinition( IEditField afieldEdit, params object[] aobjectParams )
		{
			// Returns null for a null field, a Referenced type or an unknown type; callers such as
			// InitializeStandardFieldDefinitions skip nulls.
			if ( afieldEdit == null )
				return null;

			IFieldDefinition @field = null;

			switch ( afieldEdit.FieldDataType )
			{
				case FieldDataType.Boolean:
				case FieldDataType.Real:
				case FieldDataType.Integer:
				case FieldDataType.Text:
					@field = new DomainFieldDefinition(
						this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue );
					break;

				case FieldDataType.Measurement:
					// Measurements take the numeric formatter named by their field type, so units
					// and precision follow the presentation manager.
					IFieldType fieldType = ( (IDomainField)afieldEdit ).FieldType;
					@field = new UnitizedDomainFieldDefinition(
						this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue,
						NumericPresentationManager[ fieldType.NumericFormatterName ] );
					break;

				case FieldDataType.Referenced:
					//Use of the object composite is intentionally ignored for selection and property grid for now
					TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "NewFieldDefinition", "Ignoring Referenced field type." );
					break;

				case FieldDataType.Enumerated:
					// Enumerated fields become choice definitions built by the factory from the
					// field's choices.
					@field = ChoiceFieldDefinitionFactory.New( 
						afieldEdit.Name, this, (IEnumeratedField)afieldEdit );
					break;

				case FieldDataType.DateTime:
					@field = new DomainDateTimeFieldDefinition(
						this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue );
					break;

				default:
					return null;
			}

			return @field;
		}

		protected virtual IFieldDefinition NewFieldDefinition( IField field )
		{
			// Handles only Measurement and Boolean. Every other type, and any construction
			// exception, gives null after tracing. For example, a read-only Real domain field
			// returns null and is skipped.
			IFieldDefinition result = null;

			switch ( field.FieldDataType )
			{
				case FieldDataType.Measurement:
					try
					{
						result = new UnitizedDomainFieldDefinition(
							this, field, field.Name, 0.0,
							NumericPresentationManager[ ( (IDomainField)field ).FieldType.NumericFormatterName ] );
					}
					catch ( Exception exc )
					{
						TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "NewFieldDefinition", exc );
						result = null;
					}
					break;

				case FieldDataType.Boolean:

					try
					{
						result = new DomainFieldDefinition( this, field, field.Name, 0 );
					}
					catch ( Exception exc )
					{
						TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "NewFieldDefinition", exc );
						result = null;
					}
					break;
			}

			return result;
		}

		protected virtual void IntializeSupportedResultFieldDefinitions( FieldCollection aresultFieldCollection )
		{
			// Each field is cast to IResultField. A non-null definition goes into both
			// FieldDefinitions and ResultFieldDefinitions, which is what
			// FilterInactiveResultFields later relies on.
			foreach ( IField field in aresultFieldCollection )
			{
					IResultField resultField = (IResultField)field;
					IFieldDefinition resultFieldDefinition = NewResultFieldDefinition( resultField );

					if ( resultFieldDefinition != null )
					{
						FieldDefinitions.Add( resultFieldDefinition );
						ResultFieldDefinitions.Add( resultFieldDefinition );
					}
			}
		}

		protected virtual IFieldDefinition NewResultFieldDefinition( IResultField aresultField )
		{
			// Unsupported result types such as DateTime return null and are skipped by the caller;
			// only measurements get a numeric formatter.
			switch ( aresultField.FieldDataType )
			{
				case FieldDataType.Boolean:
				case FieldDataType.Real:
				case FieldDataType.Integer:
				case FieldDataType.Text:
					return FieldDefinitionFactory.NewResultsFieldDefinition( aresultField, this, DomainElementManager );

				case FieldDataType.Measurement:
					return FieldDefinitionFactory.NewResultsFieldDefinition( aresultField,
						NumericPresentationManager[ ( aresultField as IDomainField ).FieldType.NumericFormatterName ],
						this, DomainElementManager );

				case FieldDataType.Enumerated:
					return FieldDefinitionFactory.NewResultsFieldDefinition( aresultField, this, DomainElementManager );

				default:
					return null;
			}
		}

		protected virtual GenericCollectionEditorFormModel NewCollectionFormModelElementInfo(
			CollectionDomainFieldDefinition collectionfielddefinition,
			CollectionDomainFieldDefinition acfdReporting,
			string helpID,
			IElementEditorModel aeditormodel,
			IApplicationModel aapplicationmodel,
			int aintElementId,
			int aintElementTypeId)
		{
			// The editor model, field definition, help id, element id, type id and reporting
			// definition are passed to the form model.
			return new GenericCollectionEditorFormModel(
				collectionfielddefinition.Name,
				aeditormodel,
				collectionfielddefinition,
				helpID,
				aintElementId,
				aintElementTypeId,
				acfdReporting );
		}

		protected void SortCollectionAndStore(
			int aintElementId,
			Syrofen.Support.Support.SortOrder asortorder,
			IField acollectionfield,
			CollectionDomainFieldDefinition acollectionfielddefinition )
		{
			// The table editor model in the definition's Value sorts the stored collection. The
			// result is written back only when it is non-null and non-empty, so an empty sort
			// leaves the stored value alone.
			ICollectionFieldListManager cfm = (ICollectionFieldListManager)acollectionfield.GetValue( aintElementId );
			ICollectionFieldListManager cfm2 = ( (SelectableCollectionElementTableEditorModelBase)acollectionfielddefinition.Value ).CommitSortedCollection( cfm, asortorder );
			if ( cfm2 != null && cfm2.Count > 0 )
				( (IEditField)acollectionfield ).SetValue( aintElementId, cfm2 );
		}

		protected void SortCollectionAndStore(
			int aintElementId,
			Syrofen.Support.Support.SortOrder asortorder,
			IField acollectionfield,
			SelectableCollectionElementTableEditorModelBase acollectiontable,
			int aintPosition )
		{
			// Same as above, but with the table editor model given directly instead of taken from
			// a definition.
			ICollectionFieldListManager cfm = (ICollectionFieldListManager)acollectionfield.GetValue( aintElementId );
			ICollectionFieldListManager cfm2 = acollectiontable.CommitSortedCollection( cfm, asortorder );
			if ( cfm2 != null && cfm2.Count > 0 )
				( (IEditField)acollectionfield ).SetValue( aintElementId, cfm2 );
		}

		protected void RemoveFieldDefinition( IList fieldDefinitionList, IFieldDefinition fieldDefinitionToRemove )
		{
			// A null list or an absent definition is ignored.
			if ( fieldDefinitionList != null )
			{
				if ( fieldDefinitionList.Contains( fieldDefinitionToRemove ) )
					fieldDefinitionList.Remove( fieldDefinitionToRemove );
			}
		}

		protected IApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}

		protected IDomainElementManager DomainElementManager
		{
			// Unchecked cast; callers must already know Manager is not a prototype manager.
			get { return (IDomainElementManager)Manager; }
		}

		protected Hashtable map
		{
			get
			{
				// Computed on first use and then cached for the model's lifetime.
				if ( null == m_attributemap )
					m_attributemap = SupportedAttributeMap();

				return m_attributemap;
			}
		}

		protected virtual bool IncludeTimeVariantResults
		{
			get { return m_boolIncludeTimeVariantResults; }
			set { m_boolIncludeTimeVariantResults = value; }
		}

		protected bool ShouldDispose
		{
			get { return m_boolDispose; }
			set { m_boolDispose = value; }
		}

		protected IGraphicalParentFormUIModel ParentFormUIModel
		{
			get { return m_parentFormUIModel; }
		}

		protected IList ResultFieldDefinitions
		{
			get
			{
				// Created on demand, so readers never see null.
				if ( m_listResultFieldDefinitions == null )
					m_listResultFieldDefinitions = new ArrayList();

				return m_listResultFieldDefinitions;
			}
		}

		#endregion


		#region Private Methods

		protected void InitializeElementMessagesFieldDefinitions()
		{
			// Prototypes get no messages. Otherwise a message collection and its count, both tied
			// to the project's notification manager, are added.
			if ( !( Manager is IPrototypeDomainElementManager ) )
			{
				IField messages = new ElementMessagesCollectionField(
						Project.UserNotificationManager,
						Project.ProjectManager,
						Project );

				IField messagesCount = new ElementMessagesCollectionCountField(
					Project.UserNotificationManager );

				CollectionDomainFieldDefinition messagesCFD = new CollectionDomainFieldDefinition(
					messages.Name,
					typeof( ElementMessagesTableEditorModel ),
					this,
					NumericPresentationManager,
					messages,
					messages.Name );
				messagesCFD.ExtraEditCommands.Add( new CommandItem(
					"EditElementmessages",
					new SimpleCommand( new CommandDelegate( ViewElementMessages ) ) ) );

				// Also registered as a result, so FilteredFieldDefinitions picks it up through the
				// result range and may move it next to the has-messages flag.
				FieldDefinitions.Add( messagesCFD );
				ResultFieldDefinitions.Add( messagesCFD );

				FieldDefinitions.Add( new DomainFieldDefinition(
					this, messagesCount, messagesCount.Name, 0 ) );
			}
		}

		protected virtual void InitializeStandardFieldDefinitions( FieldCollection afieldCollection )
		{
			foreach ( IField field in afieldCollection )
			{
				IFieldDefinition fielddefinition = null;

				// Editable domain fields go through the IEditField overload, which covers all
				// common types. Read-only ones go through the IField overload, which only handles
				// Measurement and Boolean.
				if ( field is IDomainElementField )
				{
					if ( ( (IDomainField)field ).FieldType.IsStandardType )
					{
						if ( field is IEditField )
							fielddefinition = NewFieldDefinition(
								EditableDomainElementField( field.Name, ( (IDomainElementField)field ).AlternativeType.Name )	);
						else
							fielddefinition = NewFieldDefinition(
								DomainElementField( field.Name, ( (IDomainElementField)field ).AlternativeType.Name ) );
					}
				}
				else if ( field is IModelingElementField &&
					( (IModelingElementField)field ).SupportedModelingElementType == ModelingElementType.Standard )
				{
					// Modeling element fields are cast to IEditField, so a standard modeling field
					// that is not editable throws here.
					fielddefinition = NewFieldDefinition( (IEditField)field );
				}

				if ( fielddefinition != null )
				{
					FieldDefinitions.Add( fielddefinition );
				}
			}
		}

		private void EditPolylineVertices()
		{
			// Relies on the polyline collection definition being registered under the name
			// HMIGeometry.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)FieldDefinitionNamed( "HMIGeometry" );
			PolylineGeometryTableEditorModel cm = (PolylineGeometryTableEditorModel)fd.Value;

			GeometryPolylinePointCollectionEditorForm form = new GeometryPolylinePointCollectionEditorForm(
									NewCollectionFormModelElementInfo(
									fd,
									fd,
									"35028",
									this,
									ApplicationModel,
									ElementId,
									ElementTypeID ) );

			// Pending grid edits are committed before the dialog, so its changes start from stored
			// values.
			Commit();

			if ( FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, false ) == DialogResult.OK )
			{
				// On OK, an undoable polyline modify action is recorded only if the edit status
				// shows a change.
				if ( IsEditStatusModified() )
				{
					UndoablePolylineGeometryModifyAction asd = new UndoablePolylineGeometryModifyAction(
						this,
						ElementId,
						Manager,
						DomainElementEventChannel,
						Project );
					asd.DoAction( UndoManager );
				}
			}
			else
			{
				// Cancelling discards the dialog's edits and immediately opens a new edit session,
				// so the model stays editable.
				CancelEdit();
				BeginEdit();
			}

			form.Dispose();
		}

		private void ViewElementMessages()
		{
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)FieldDefinitionNamed( "ElementMessages" );
			CollectionElementTableEditorModelBase cm = (CollectionElementTableEditorModelBase)fd.Value;

			IPositioningFieldDefinition hasMessagesFD = (IPositioningFieldDefinition)FieldDefinitionNamed( HasCalculationMessagesNowFieldName );
			bool hasMessages = false;
			if ( hasMessagesFD != null )
			{
				// Reads the has-messages flag at the current row; anything that is not a bool
				// counts as no messages.
				object val = hasMessagesFD.GetValueAt( Position );
				if ( val is bool )
					hasMessages = (bool)val;
			}

			// Only an empty collection shows a warning: not loaded if the flag says messages
			// exist, no results otherwise. The viewer opens only when the collection has entries.
			if ( hasMessagesFD != null && hasMessages && ( cm.Count == 0 ) )
			{
				MessageBoxLibrary.ShowWarning( TextManager.Current[ "HasMessagesButNotLoaded" ], Project.ProjectManager.ApplicationModel.Description.Label );
			}
			else if ( !hasMessages && ( cm.Count == 0 ) )
			{
				MessageBoxLibrary.ShowWarning( TextManager.Current[ "NoResultsForCalculationMessages" ], Project.ProjectManager.ApplicationModel.Description.Label );
			}
			else
			{
				IUserNotificationManager manager = (IUserNotificationManager)cm.CollectionFieldListManager;
				// The viewer shares the collection's notification manager and is shown modelessly,
				// with zoom requests routed to HandleZoomToElement.
				StandardUserNotificationUserControlModel control = new StandardUserNotificationUserControlModel(
					(IDomainApplicationModel)ApplicationModel, manager, ParentFormUIModel.LayoutController.FeatureManager );

				UserNotificationDetailEditorFormModel form = new UserNotificationDetailEditorFormModel(
					control, manager,
					new ProcessUserNotificationsDelegate( HandleUNProcessing ) );
				form.ZoomToDelegate = HandleZoomToElement;
				UserNotificationDetailEditorForm window = new UserNotificationDetailEditorForm( form );
				FormLibrary.Show( window, ApplicationModel.UserInterface.OwnerWindow );
			}
		}

		// Used to zoom to the appropriate element when a user clicks on the zoom link in the ElementMessage viewing form.
		private void HandleZoomToElement( int id )
		{
			// Does nothing without a parent form model. Otherwise it centers on the element at the
			// current zoom, using its type id from the data set.
			if ( ParentFormUIModel != null )
			{
				ParentFormUIModel.LayoutController.FeatureManager.CenterOn(
					Project,
					Manager.DomainDataSet.DomainElementTypeID( id ),
					id,
					ParentFormUIModel.LayoutController.FeatureManager.GetCurrentZoom() );
			}
		}

		/// <summary>
		/// Returns an empty list so the viewer adds nothing; the notifications are already loaded.
		/// </summary>
		private IList HandleUNProcessing( int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey )
		{
			// do nothing since the notifications are already in the UN object at this point
			return new ArrayList();
		}

		private void EditGISIDs()
		{
			// The GIS ID editor gets no separate reporting definition; element and type ids are
			// set before the modal dialog opens.
			GenericCollectionEditorFormModel modelFormModel = new GenericCollectionEditorFormModel(
				"HMIModelingElementGISIDs",
				this,
				(CollectionDomainFieldDefinition)FieldDefinitionNamed( "HMIModelingElementGISIDs" ),
				null );
			modelFormModel.DomainElementId = ElementId;
			modelFormModel.DomainElementTypeId = ElementTypeID;
			modelFormModel.SetHelpId( "9107" );
			GenericCollectionEditorForm form = 
				new GenericCollectionEditorForm( modelFormModel, false, false );

			FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, true );
		}

		private void EditNotes()
		{
			// Opens a modal notes editor bound to this model.
			NotesFieldEditorFormModel modelFormModel = new NotesFieldEditorFormModel( ApplicationModel, this );
			NotesFieldEditorForm form = new NotesFieldEditorForm( modelFormModel );
			FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, true );
		}

		protected IFieldDefinition NewExternalReferenceFieldDefinition(DomainElementEditorModelBase editormodel)
		{
			// Reuses the Notes field's category so the external reference count is grouped with
			// notes in the grid.
			IField fieldForCategory = ModelingElementField( "Notes" );

			IDomainDataSet aDomainDataSet = Manager.DomainDataSet;
			IField field = new ExternalReferenceCountField(
				"ExternalReferenceCountField",
				fieldForCategory.Category,
				TextManager.Current["externalReferences"],
				TextManager.Current["externalReferencesNotes"],
				aDomainDataSet );

			IFieldDefinition externalReferenceFD = new DomainFieldDefinition(
				editormodel,
				field,
				field.Name,
				"" );
				
			// The command opens the external references dialog. The definition is set writable so
			// the grid offers that command.
			externalReferenceFD.ExtraEditCommands.Add( new CommandItem(
				"EditHyperlinks",
				new SimpleCommand( new CommandDelegate( EditExternalReference ) ) ) );

				((FieldDefinitionBase)externalReferenceFD).ReadOnly = false;
				
			return externalReferenceFD;
		}

		private void EditExternalReference()
		{
			// Casts the application model to IMessageHandler for the form's messages; the form
			// uses the feature manager for map interaction.
			ExternalReferencesFormModel formmodel = new ExternalReferencesFormModel(
				ApplicationModel,
				this.ElementTypeID,
				base.ElementId,
				( (IMessageHandler)ApplicationModel )	);

			ExternalReferencesForm form = new ExternalReferencesForm( 
				formmodel,
				ParentFormUIModel.LayoutController.FeatureManager );

			FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, true );
		}

		private IFieldDefinition NewXCoordinateFieldDefinition()
		{
			// X and Y are both views of the HMIGeometry attribute from the map, shown with the
			// coordinate formatter and defaulting to 0.0.
			IField geo = (IField)map[ "HMIGeometry" ];

			return new DomainXGeometryFieldDefinition(
				this,
				geo,
				"XCoordinate",
				0.0,
				NumericPresentationManager[ "coordinate" ] );
		}

		private IFieldDefinition NewYCoordinateFieldDefinition()
		{
			IDomainField geo = (IDomainField)map[ "HMIGeometry" ];

			return new DomainYGeometryFieldDefinition(
				this,
				geo,
				"YCoordinate",
				0.0,
				NumericPresentationManager[ "coordinate" ] );
		}

		void CoordinateFieldDefinition_GeometryUpdated( object sender, GeometryUpdatedEventArgs e )
		{
			// Builds an undoable point move from the event's element id and new point. Running it
			// through UndoManager lets the user undo the coordinate edit.
			UndoableNodeGeometryModifyAction action = new UndoableNodeGeometryModifyAction(
				(IGeometryPointField)map[ "HMIGeometry" ],
				ElementTypeID,
				e.ID,
				e.Point,
				DomainElementEventChannel,
				Project,
				Manager.DomainDataSet );

			action.DoAction( UndoManager );
		}

		private void EditPolygonVertices()
		{
			// Relies on the polygon collection definition being registered under the name
			// HMIGeometry.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)FieldDefinitionNamed( "HMIGeometry" );
			PolygonGeometryTableEditorModel cm = (PolygonGeometryTableEditorModel)fd.Value;

			GeometryPolygonPointCollectionEditorForm form = new GeometryPolygonPointCollectionEditorForm(
									NewCollectionFormModelElementInfo(
									fd,
									fd,
									"35101",
									this,
									ApplicationModel,
									ElementId,
									ElementTypeID ) );

			// Same commit, dialog, undo-or-restart sequence as EditPolylineVertices, recording a
			// polygon modify action on OK.
			Commit();

			if ( FormLibrary.ShowDialog( form, ApplicationModel.UserInterface.OwnerWindow, false ) == DialogResult.OK )
			{
				if ( IsEditStatusModified() )
				{
					UndoablePolygonGeometryModifyAction asd = new UndoablePolygonGeometryModifyAction(
						this,
						ElementId,
						Manager,
						DomainElementEventChannel,
						Project );
					asd.DoAction( UndoManager );
				}
			}
			else
			{
				CancelEdit();
				BeginEdit();
			}

			form.Dispose();
		}

		#endregion
	}
}
