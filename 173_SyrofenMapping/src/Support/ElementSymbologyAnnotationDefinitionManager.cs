/*
 * Keeps a list of annotation definitions for element symbology and turns each one into map
 * annotation through a feature annotation manager. Every public add and refresh entry point ends
 * in ApplyAnnotation. ApplyAnnotation gathers field values per scenario with GetValues and builds
 * one formatter per scenario. It then writes formatted text into a Unicode byte buffer with
 * WriteAnnotationText and passes element ids, character counts and bytes to the feature manager.
 * For refreshes, DetermineAnnotationOperations compares the wanted ids with each definition's
 * ExistingAnnotatedElementIDs, splits them into add, refresh and remove sets, and the
 * feature-manager calls keep that tracked list in step. Read and Write store the definitions as
 * XML and keep the next annotation id above every loaded one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Each element in this list is an ElementSymbologyAnnotationDefinition because NewElement
	/// creates that type, and every cast in the class relies on that.
	/// </summary>
	public class ElementSymbologyAnnotationDefinitionManager : ElementSymbologyDefinitionManager
	{
		/// <summary>
		/// Selects how ApplyAnnotation writes. Add and AddEmpty send all collected ids to
		/// AddAnnotation on the active scenario, and AddEmpty records zero-length text for each id.
		/// Refresh first compares the ids with the annotation that already exists.
		/// </summary>
		private enum AnnotationActionType { Add, Refresh, AddEmpty };

		#region Constructors
		/// <summary>
		/// Passes the capacity and the shared symbology definitions manager straight to the base
		/// list.
		/// </summary>
		public ElementSymbologyAnnotationDefinitionManager( int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager ) : base( capacity, symbologyDefinitionsManager ) {}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a definition through the base list, using the value it returns as the position of
		/// the new element, then binds the element to the given field. Real-typed fields get a
		/// localized unit label as their suffix; other types keep the suffix the new element
		/// already had.
		/// </summary>
		public int AddElement( FieldNameProperties afieldName, int aelementTypeID, int aparentElementType, int aparentElementID, bool aparentActive )
		{
			int count = base.AddElement( aelementTypeID, aparentElementType, aparentElementID, aparentActive );

			// The cast holds because NewElement creates this type for every position.
			ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )ElementAt( count );
			element.FieldName = afieldName;

			// Check to confirm that this is a Numeric field, if so add 'user units' suffix.
			if( afieldName.FieldDataType == FieldDataType.Real )
			{
				element.Suffix = TextManager.Current[ "hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacterWithLeadingSpace" ];
			}

			return count;
		}

		/// <summary>
		/// Searches by AnnotationID rather than by list position. It returns null when no
		/// definition matches, which includes an empty list. If two definitions share an id, the
		/// first in list order is returned.
		/// </summary>
		public ElementSymbologyAnnotationDefinition ElementAtGivenID( int annotationID )
		{
			ElementSymbologyAnnotationDefinition ret = null;

			for( int i = 0; ( i < Count ); i++ )
			{
				ret = ( ElementSymbologyAnnotationDefinition )ElementAt( i );
				if( ret.AnnotationID == annotationID )
					return ret;
			}

			return null;
		}
		#endregion

		#region Internal

		/// <summary>
		/// Returns true only when the definition is visible and active and at least one of its
		/// field names resolves, through FieldAt, to a field whose Id appears in fieldIds. A null
		/// argument is traced at release level and then makes the result false instead of throwing.
		/// </summary>
		public bool DoesAnyFieldApplyToAnnotation( HmIDCollection fieldIds, ElementSymbologyAnnotationDefinition aelement, IDomainElementManager manager )
		{
			if( fieldIds == null )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", "UNEXPECTED: fieldIds = NULL" );
			}
			if( aelement == null )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", "UNEXPECTED: aelement = NULL" );
			}
			if( manager == null )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", "UNEXPECTED: manager = NULL" );
			}

			// FieldNames is read only when the definition exists, so a null definition still
			// reaches the combined check below without throwing.
			FieldNameProperties[] fieldProperties = ( aelement == null ) ? null : aelement.FieldNames;

			if( fieldProperties == null )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", "UNEXPECTED: afieldProperties = NULL" );
			}
			if( ( fieldProperties != null ) && ( fieldIds != null ) && ( aelement != null ) && ( manager != null ) && aelement.Visible && aelement.Active )
			{
				for( int j = 0; j < fieldProperties.Length; j++ )
				{
					FieldNameProperties fieldProperty = fieldProperties[ j ];

					// A null entry is traced and skipped, and the loop goes on to later entries.
					if( fieldProperty == null )
					{
						TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", string.Format( "UNEXPECTED: afieldProperty = NULL (i = {0})", j.ToString() ) );
					}

					if( fieldProperty != null )
					{
						IField field = FieldAt( fieldProperty, manager );

						// A field name that FieldAt cannot resolve is also traced and skipped.
						if( field == null )
						{
							TraceLibrary.WriteLine( HmTraceLevel.Release, this, "DoesAnyFieldApplyToAnnotation", string.Format( "UNEXPECTED: afield = NULL (i = {0})", j.ToString() ) );
						}

						if( field != null )
						{
							int id = field.Id;

							// Example: with fieldIds {12, 40}, a definition whose second field
							// resolves to id 40 returns true on that match, and later field names
							// are not examined.
							foreach( int fieldId in fieldIds )
							{
								if( id == fieldId )
								{
									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true when any Real-typed field of the definition uses a numeric formatter named
		/// in the change event. Unlike DoesAnyFieldApplyToAnnotation, this method does not check
		/// Visible or Active, and element must not be null.
		/// </summary>
		public bool DoesFormatterApplyToAnnotation( ElementSymbologyAnnotationDefinition element, FormatChangeEventArgs args, IDomainElementManager manager )
		{
			foreach( FieldNameProperties fieldProperty in element.FieldNames )
			{
				// The cast expects FieldAt to yield an IDomainField or null. A null field is
				// skipped by the test below.
				IDomainField field = ( IDomainField )FieldAt( fieldProperty, manager );

				if( ( field != null ) && field.FieldDataType == FieldDataType.Real )
				{
					// Any exception raised while reading the formatter name or querying the event
					// is caught, and that field then counts as not matching.
					try
					{
						string formatterName = field.FieldType.NumericFormatterName;
						if( args.ContainsNumericFormatterNamed( formatterName ) )
						{
							return true;
						}
					}
					catch( Exception ) { }
				}
			}

			return false;
		}

		/// <summary>
		/// Adds annotation for newly given elements to every definition of the element type. A
		/// definition that annotates all elements and already has a SelectedElementIDs list gets
		/// the new ids appended to that list without duplicates, so later passes that use the list
		/// include them.
		/// </summary>
		public void AddAnnotation( IDomainProject project, int elementTypeID, HmIDCollection elementIds, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			for( int i = 0; i < m_elementCollection.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )m_elementCollection[ i ];

				if( element.ElementTypeID == elementTypeID )
				{
					if( element.HasAllElementsSelected && element.SelectedElementIDs != null )
					{
						for( int j = 0; j < elementIds.Count; j++ )
						{
							if( !element.SelectedElementIDs.Contains( elementIds[ j ] ) )
							{
								element.SelectedElementIDs.Add( elementIds[ j ] );
							}
						}
					}

					// Each matching definition gets an Add pass limited to elementIds, through the
					// private overload.
					AddAnnotation( project, element, elementIds, featureManager, manager );
				}
			}
		}

		/// <summary>
		/// Adds annotation for the definition's own selection, where a null selection means all
		/// elements. SelectedElementIDs is passed by reference so the value lookup can replace it.
		/// The collection that comes back, replaced or not, is stored on the definition again.
		/// </summary>
		public void AddAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			HmIDCollection elementIDs = annotationDefinition.SelectedElementIDs;
			ApplyAnnotation( project, annotationDefinition, ref elementIDs, featureManager, manager, AnnotationActionType.Add, null );
			annotationDefinition.SelectedElementIDs = elementIDs;
		}

		/// <summary>
		/// Creates annotation entries with a character count of zero. The null id list means all
		/// elements, and the AddEmpty action stops WriteAnnotationText from formatting any value.
		/// </summary>
		public void AddEmptyAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			HmIDCollection elementIDs = null;
			ApplyAnnotation( project, annotationDefinition, ref elementIDs, featureManager, manager, AnnotationActionType.AddEmpty, null );
		}

		/// <summary>
		/// Refreshes each active definition in the current project, reading all elements.
		/// Definitions whose element type no longer exists in the data set are skipped.
		/// </summary>
		public void RefreshAllActiveAnnotation( IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			IDomainProject currentProject = ( IDomainProject )applicationModel.ProjectManager.CurrentProject;

			for( int i = 0; i < this.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );

				if( element.Active )
				{
					IDomainElementManager manager = currentProject.DomainDataSet.DomainElementManager( element.ElementTypeID );

					if( currentProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists( element.ElementTypeID ) )
					{
						RefreshAnnotation( currentProject, element, featureManager, manager );
					}
				}
			}
		}

		/// <summary>
		/// Works like RefreshAllActiveAnnotation, except that inactive definitions are refreshed
		/// too.
		/// </summary>
		public void RefreshAllAnnotation( IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			IDomainProject currentProject = ( IDomainProject )applicationModel.ProjectManager.CurrentProject;

			for( int i = 0; i < this.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );

				IDomainElementManager manager = currentProject.DomainDataSet.DomainElementManager( element.ElementTypeID );

				if( currentProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists( element.ElementTypeID ) )
				{
					RefreshAnnotation( currentProject, element, featureManager, manager );
				}
			}
		}

		/// <summary>
		/// Changes visibility only: each definition whose element type still exists is shown or
		/// hidden by its Active flag under the active symbology definition. No annotation text is
		/// written again.
		/// </summary>
		public void RefreshAllAnnotationVisibility( IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			// The cast is to IMappingProject because the symbology manager collection supplies the
			// active symbology definition id.
			IMappingProject currentProject = (IMappingProject)applicationModel.ProjectManager.CurrentProject;

			for( int i = 0; i < this.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );

				if (currentProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists(element.ElementTypeID))
				{
					featureManager.ShowAnnotation(currentProject, currentProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID,
						element.AnnotationID, element.ElementTypeID, element.Active);
				}
			}
		}

		/// <summary>
		/// Refreshes only active definitions that include a time variant result field. GetValues
		/// reads those fields at each scenario's active time step.
		/// </summary>
		public void RefreshTimeVariantAnnotation( IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			IDomainProject currentProject = ( IDomainProject )applicationModel.ProjectManager.CurrentProject;

			NumericPresentationManager presentationManager = applicationModel.ProjectManager.CurrentProject.NumericPresentationManager;

			for( int i = 0; i < this.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );

				if( element.Active )
				{
					IDomainElementManager manager = currentProject.DomainDataSet.DomainElementManager( element.ElementTypeID );

					if( currentProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists( element.ElementTypeID ) && IsAnnotationTimeVariant( element, manager ) )
					{
						RefreshAnnotation( currentProject, element, featureManager, manager );
					}
				}
			}
		}

		/// <summary>
		/// Refreshes active definitions that have at least one result field and no time variant
		/// result field, as decided by IsAnnotationResultTimeInvariant.
		/// </summary>
		public void RefreshNonTimeVariantResultsAnnotation( IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			IDomainProject currentProject = ( IDomainProject )applicationModel.ProjectManager.CurrentProject;

			NumericPresentationManager presentationManager = applicationModel.ProjectManager.CurrentProject.NumericPresentationManager;

			for( int i = 0; i < this.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );

				if( element.Active )
				{
					IDomainElementManager manager = currentProject.DomainDataSet.DomainElementManager( element.ElementTypeID );

					if( currentProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists( element.ElementTypeID ) && IsAnnotationResultTimeInvariant( element, manager ) )
					{
						RefreshAnnotation( currentProject, element, featureManager, manager );
					}
				}
			}
		}

		/// <summary>
		/// Handles a single definition with the time variant test. Unlike the loop versions, it
		/// does not check that the element type still exists.
		/// </summary>
		public void RefreshTimeVariantAnnotation( ElementSymbologyAnnotationDefinition annotationDefinition, IFeatureAnnotationManager featureManager, IDomainApplicationModel applicationModel )
		{
			IDomainProject currentProject = ( IDomainProject )applicationModel.ProjectManager.CurrentProject;

			NumericPresentationManager presentationManager = applicationModel.ProjectManager.CurrentProject.NumericPresentationManager;

			if( annotationDefinition.Active )
			{
				IDomainElementManager manager = currentProject.DomainDataSet.DomainElementManager( annotationDefinition.ElementTypeID );

				if( IsAnnotationTimeVariant( annotationDefinition, manager ) )
				{
					RefreshAnnotation( currentProject, annotationDefinition, featureManager, manager );
				}
			}
		}

		/// <summary>
		/// Refreshes with an explicit id list. The list is first rebuilt from the definition's
		/// selection set only when the set id is positive and the caller passes the very same
		/// SelectedElementIDs instance. The reference check means any other list supplied by a
		/// caller is never replaced here. The caller sees any replacement through the ref
		/// parameter.
		/// </summary>
		public void RefreshAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, ref HmIDCollection elementIDs, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			if( ( annotationDefinition.SelectionSet > 0 ) && ( annotationDefinition.SelectedElementIDs != null ) && ( elementIDs != null ) && object.ReferenceEquals( elementIDs, annotationDefinition.SelectedElementIDs ) )
			{
				UpdateElementIDsFromSelectionSet( project, annotationDefinition.SelectionSet, annotationDefinition.ElementTypeID, ref elementIDs );
			}

			ApplyAnnotation( project, annotationDefinition, ref elementIDs, featureManager, manager, AnnotationActionType.Refresh, null );
		}

		/// <summary>
		/// Delegates with no allElementIds, so result fields without results are read normally
		/// instead of being filled with NaN.
		/// </summary>
		public void RefreshAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			RefreshAnnotation( project, annotationDefinition, featureManager, manager, null );
		}

		/// <summary>
		/// A null id list makes GetValues read values for all elements. When allElementIds is given
		/// and a result field has no results in the active scenario, allElementIds supplies the ids
		/// for NaN placeholders.
		/// </summary>
		public void RefreshAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, IFeatureAnnotationManager featureManager, IDomainElementManager manager, HmIDCollection allElementIds )
		{
			HmIDCollection elementIDs = null;
			ApplyAnnotation( project, annotationDefinition, ref elementIDs, featureManager, manager, AnnotationActionType.Refresh, allElementIds );
		}

		/// <summary>
		/// Refreshes every definition of the element type for the given ids. elementIds is passed
		/// by reference on each pass, so if the value lookup replaces the list for one definition,
		/// the next definition uses the replacement.
		/// </summary>
		public void RefreshAnnotation( IDomainProject project, int elementTypeID, HmIDCollection elementIds, HmIDCollection fieldIds, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			for( int i = 0; i < m_elementCollection.Count; i++ )
			{
				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )m_elementCollection[ i ];

				if( element.ElementTypeID == elementTypeID )
				{
					ApplyAnnotation( project, element, ref elementIds, featureManager, manager, AnnotationActionType.Refresh, null );
				}
			}
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Resets every editable supported field except FieldName to its default at the new
		/// position. It then gives the element a localized label built from its ID plus one,
		/// formatted with the invariant culture so the number does not depend on the user's locale.
		/// Example: an element with ID 4 gets a label containing 5.
		/// </summary>
		protected override void InitializeNewElement( int position )
		{
			IElementListManagerElement element = ElementAt( position );
			int ID = element.ID + 1;

			FieldCollection supportedFields = SupportedFields();

			for( int i = 0; i < supportedFields.Count; i ++ )
			{
				if( ( supportedFields[ i ] is IEditField ) && ( supportedFields[ i ].Name != "FieldName" ) )
				{
					IEditField field = ( IEditField )supportedFields[ i ];
					field.SetValue( position, field.DefaultValue );
				}
			}

			element.Label = TextManager.Current[ "hms.ElementSymbologyAnnotationDefinitionManagerInitializeNewElementLabelAnnotationDefinition", ID.ToString( CultureInfo.InvariantCulture ) ];
		}

		/// <summary>
		/// Sets the next id to one more than the highest AnnotationID in the list, or to 0 for an
		/// empty list. Example: ids 0, 3 and 1 give 4.
		/// </summary>
		protected override void InitializeNextID()
		{
			int next = 0;

			for( int i = 0; ( i < Count ); i++ )
				next = Math.Max( next, ( ElementAt( i ) as ElementSymbologyAnnotationDefinition ).AnnotationID + 1 );

			SetNextID( next );
		}

		/// <summary>
		/// Each new element takes its id from GetNextID; this is the only place elements are
		/// created, so the casts in this class hold.
		/// </summary>
		protected override IElementListManagerElement NewElement()
		{
			return new ElementSymbologyAnnotationDefinition( GetNextID(), this, String.Empty, SymbologyDefinitionsManager );
		}

		/// <summary>
		/// Adds the annotation-specific fields after the base fields. InitializeNewElement resets
		/// each editable one of them to its default on a new element.
		/// </summary>
		protected override void InitializeSupportedFields()
		{
			base.InitializeSupportedFields();

			this.SupportedFields().Add( new ElementSymbologyHorizontalOffsetField( this ) );
			this.SupportedFields().Add( new ElementSymbologyVerticalOffsetField( this ) );
			this.SupportedFields().Add( new ElementSymbologyHeightMultiplierField( this ) );
			this.SupportedFields().Add( new ElementSymbologyPrefixField( this ) );
			this.SupportedFields().Add( new ElementSymbologySuffixField( this ) );
			this.SupportedFields().Add( new ElementSymbologyFreeFormTextField( this ) );
			this.SupportedFields().Add( new ElementSymbologyIsBoxedField( this ) );
			this.SupportedFields().Add( new ElementSymbologyFreeFormWithReturnsTextField( this ) );
		}

		/// <summary>
		/// Replaces the list with definitions read from XML. The manager node must be the next
		/// content node or the one after it, and each of the CountOfAnnotationDefinitions
		/// definitions must follow as its own node. Otherwise a StorageException is thrown.
		/// </summary>
		public override void Read( IStorageReadStream astream, int aiVersion )
		{
			this.Elements().Clear();

			IStorageXmlReadStream reader = ( IStorageXmlReadStream )astream;

			// One other node may come before the manager node; a second mismatch is an error.
			reader.NextContentNode();
			if( reader.Name != "ElementSymbologyAnnotationDefinitionManager" )
			{
				reader.NextContentNode();
				if( reader.Name != "ElementSymbologyAnnotationDefinitionManager" )
				{
					throw new StorageException( TextManager.Current[ "hms.error.StorageExceptionExpectingElementSymbologyAnnotationDefinitionManager" ] );
				}
			}

			int iValue = astream.ReadIntAttribute( "CountOfAnnotationDefinitions" );

			// A missing NextID attribute reads as 0, and that value can later fall through to
			// InitializeNextID.
			int localNextID = reader.ReadIntAttribute("NextID", 0);

			this.SetNextID( localNextID );

			for( int i = 0; i < iValue; i ++ )
			{
				// Add creates the element at position i of the cleared list, taking its id from
				// the stored NextID. ReadElement then fills the element from the stream.
				this.Add();
				reader.NextContentNode();
				if( reader.Name != "ElementSymbologyAnnotationDefinition" )
				{
					throw new StorageException( TextManager.Current[ "hms.error.StorageExceptionExpectingElementSymbologyAnnotationDefinition" ] );
				}

				ElementSymbologyAnnotationDefinition element = ( ElementSymbologyAnnotationDefinition )this.ElementAt( i );
				element.ReadElement( astream, aiVersion );

				/// Annotation just written does does have an ID that is larger than the one in this set.
				/// Put the next ID one larger than the one used in the loaded symbology layer.
				if( element.AnnotationID >= localNextID )
				{
					// Example: with a stored NextID of 3, a loaded definition with AnnotationID 5
					// moves the next id to 6, and later definitions can only raise it further.
					localNextID = element.AnnotationID + 1;
					this.SetNextID( localNextID );
				}
			}

			// A value of 0 or below falls back to InitializeNextID, which scans the loaded
			// definitions.
			if( localNextID > 0 )
			{
				this.SetNextID( localNextID );
			}
			else
			{
				InitializeNextID();
			}
		}

		/// <summary>
		/// Writes the manager node with the count and next id as attributes, then one child node
		/// per definition in list order. This is the layout Read expects.
		/// </summary>
		public override void Write( IStorageWriteStream astream )
		{
			IStorageXmlWriteStream writer = ( IStorageXmlWriteStream )astream;

			writer.WriteStartElement( "ElementSymbologyAnnotationDefinitionManager" );

				writer.WriteAttribute( "CountOfAnnotationDefinitions", this.Count );
				writer.WriteAttribute( "NextID", this.GetNextID(true) );

				foreach ( IElementListManagerElement element in this.Elements() )
				{
					ElementSymbologyAnnotationDefinition annotationDefinition = (ElementSymbologyAnnotationDefinition) element;
					writer.WriteStartElement( "ElementSymbologyAnnotationDefinition" );
					annotationDefinition.WriteElement( astream );
					writer.WriteEndElement();
				}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Read already settles the next id, so nothing else is done after reading.
		/// </summary>
		public override void PostRead() {}
		#endregion

		#region Private Methods
		/// <summary>
		/// Handles every add and refresh. It copies the selection, resolves the annotated field,
		/// and collects values and a formatter for each scenario in use. For refreshes it decides
		/// which ids to add, refresh or remove. It then writes text per scenario, active scenario
		/// first, and passes it to the feature manager. elementIds is passed by reference because
		/// the value lookups may replace it.
		/// </summary>
		private void ApplyAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, ref HmIDCollection elementIds, IFeatureAnnotationManager featureManager, IDomainElementManager manager, AnnotationActionType action, HmIDCollection allElementIds )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "ApplyAnnotation", "Annotation ID: " + annotationDefinition.AnnotationID.ToString() );

			// Works on a copy so later steps leave the definition's own list alone. A null
			// selection means all elements, which is marked by a count of -1 and by setting
			// HasAllElementsSelected.
			HmIDCollection selectedElementIds = ( annotationDefinition.SelectedElementIDs == null ) ? null : new HmIDCollection( annotationDefinition.SelectedElementIDs );
			int selectedElementIdsCount = ( selectedElementIds == null ) ? -1 : selectedElementIds.Count;
			annotationDefinition.HasAllElementsSelected = ( selectedElementIds == null );

			// A null field means the definition shows free form text rather than one bound field.
			IField field = FieldAt( annotationDefinition.FieldName, manager );

			// Create array for all scenarios to apply annotation units change for.
			int[] scenarioIds;
			// Both lookup tables are keyed by these scenario ids. Later code indexes them with the
			// active scenario id, so the active scenario is expected to be among the scenarios in
			// use.
			featureManager.GetScenariosInUse( project, out scenarioIds );
			// A project without a scenario manager is treated as using scenario 0.
			int activeScenarioId = ( project.ScenarioManager != null ) ? project.ScenarioManager.ActiveScenarioID : 0;

			// Dictionary of field values to write out annotation for.
			Dictionary<int, IFieldFormatter> formatterLookupTable = new Dictionary<int, IFieldFormatter>( scenarioIds.Length );
			Dictionary<int, ValuesForFields> valuesLookupTable = new Dictionary<int, ValuesForFields>( scenarioIds.Length );

			// Flag for if the annotation field is null, ie 'FreeFormText'.
			bool bIsFieldNull = ( field == null );

			// Read field values for all scenarios and populate lookup tables.
			if( !bIsFieldNull )
			{
				// A single GetValues call produces one value dictionary per scenario for the bound
				// field.
				Dictionary<int, IDictionary> dictionaryOfValuesForScenario = GetValues( ref elementIds, field, manager, annotationDefinition, allElementIds, scenarioIds );

				for( int i = 0; i < scenarioIds.Length; i++ )
				{
					int scenarioId = scenarioIds[ i ];

					valuesLookupTable[ scenarioId ] = new ValuesForFields( field, dictionaryOfValuesForScenario[ scenarioId ] );
					formatterLookupTable[ scenarioId ] = FieldFormatter.New( field, dictionaryOfValuesForScenario[ scenarioId ], project.NumericPresentationManager, annotationDefinition, manager );
				}
			}
			else
			{
				// Populate formatter lookup table for the field based cases
				// Multiple scenarios for calculated fields won't work anyway,
				// since calculated fields are currently only set to active scenario.
				for( int i = 0; i < scenarioIds.Length; i++ )
				{
					int scenarioId = scenarioIds[ i ];
					
					// A free form formatter is built per scenario with no field and no values. The
					// cast expects FieldFormatter.New to return the free form kind when the field
					// is null.
					FreeFormFieldFormatter fff = (FreeFormFieldFormatter)FieldFormatter.New( null, null, project.NumericPresentationManager, annotationDefinition, manager );
				
					// get a list of all the fields used
					ValuesForFields fb = new ValuesForFields();
					// These are the fields referenced by the free form text. Each field's values
					// for this scenario are added to one ValuesForFields under the field's name.
					IField[] fieldsBeingUsed = fff.GetFieldsBeingUsed();

					// The definition's free form field list is cleared and built again from the
					// fields in use on every scenario pass.
					annotationDefinition.ClearFieldPropertiesForFreeFormText();

					for( int j = 0; j < fieldsBeingUsed.Length; j++ )
					{
						// Values are read for this scenario only, and elementIds may be replaced
						// here as well.
						Dictionary<int, IDictionary> dictionaryOfValuesForScenario = GetValues( ref elementIds, fieldsBeingUsed[ j ], manager, annotationDefinition, allElementIds, new int[] { scenarioId } );
						fb.AddValues( fieldsBeingUsed[ j ].Name, dictionaryOfValuesForScenario[ scenarioId ] );

						for( int k = 0; k < fieldsBeingUsed.Length; k++ )
						{
							annotationDefinition.AddFieldPropertiesForFreeFormText( ElementSymbology.GetFieldNamePropertiesSelected( fieldsBeingUsed[ k ] ) );
						}
					}

					// if there are no fields being used, we want to use all elements in scenario (0 for all elements)
					if( fieldsBeingUsed.Length == 0 )
					{
						// Plain text with no fields has no values to take ids from. The given ids
						// decide where the text is placed, or all of the manager's elements when
						// no ids were given.
						if( elementIds != null && elementIds.Count != 0 )
						{
							fb.SetElementIds( elementIds );
						}
						else
						{
							fb.SetElementIds( manager.ElementIDs() );
						}
					}

					// The formatter reads the values for each element from this set when the text
					// is written.
					fff.ValuesForFields = fb;

					// Populate lookup tables for free form text.
					formatterLookupTable[ scenarioId ] = fff;
					valuesLookupTable[ scenarioId ] = fb;
				}
			}

			// Writing Annotation Operations
			int[] elementIDsToAdd = null;
			int[] elementIDsToRefresh = null;
			int[] elementIDsToRemove = null;
			// Only a refresh compares against existing annotation. The active scenario's element
			// ids are the candidates when the definition annotates all elements.
			if( action == AnnotationActionType.Refresh )
			{
				DetermineAnnotationOperations( project, valuesLookupTable[ activeScenarioId ].ElementIds, annotationDefinition, selectedElementIds, out elementIDsToAdd, out elementIDsToRemove, out elementIDsToRefresh );
			}

			Int32Collection annotatedElementIdCollection = null;
			Int32Collection annotationCharacterCountCollection = null;
			Int32Collection refreshAnnotatedElementIdCollection = null;
			Int32Collection refreshAnnotationCharacterCountCollection = null;
			if( action == AnnotationActionType.Refresh )
			{
				// The sizes are only starting capacities. These collections are reused for every
				// scenario and cleared at the start of each pass.
				annotatedElementIdCollection = new Int32Collection( elementIDsToAdd.Length );
				annotationCharacterCountCollection = new Int32Collection( elementIDsToAdd.Length );

				refreshAnnotatedElementIdCollection = new Int32Collection( elementIDsToRefresh.Length );
				refreshAnnotationCharacterCountCollection = new Int32Collection( elementIDsToRefresh.Length );
			}
			else
			{
				// For Add and AddEmpty, the size is the selection count, or the active scenario's
				// value count when all elements are annotated.
				int smallArraySize = ( selectedElementIdsCount >= 0 ) ? selectedElementIdsCount : valuesLookupTable[ activeScenarioId ].Count;

				annotatedElementIdCollection = new Int32Collection( smallArraySize );
				annotationCharacterCountCollection = new Int32Collection( smallArraySize );
			}

			// Make sure the active scenario gets applied first, since we want that scenario to have a version 0 annotation,
			// and the calls to presentationManager below will up the version.
			int[] scenarioIdsReOrdered = new int[scenarioIds.Length];
			Array.Copy( scenarioIds, 0, scenarioIdsReOrdered, 0, scenarioIds.Length );
			// Example: scenarios {7, 2, 9} with 9 active become {9, 2, 7}; the active id swaps
			// places with whatever was first.
			int indexOfActiveScenario = Array.FindIndex< int >( scenarioIdsReOrdered, id => id == activeScenarioId );
			if( indexOfActiveScenario != 0 )
			{
				int active = scenarioIdsReOrdered[ 0 ];
				scenarioIdsReOrdered[ 0 ] = scenarioIdsReOrdered[ indexOfActiveScenario ];
				scenarioIdsReOrdered[ indexOfActiveScenario ] = active;
			}

			// Apply Action to Annotation Layer
			for( int i = 0; i < scenarioIdsReOrdered.Length; i++ )
			{
				int scenarioId = scenarioIdsReOrdered[ i ];

				ValuesForFields valuesLookupTableForScenario = valuesLookupTable[ scenarioId ];
				IFieldFormatter formatterLookupTableForScenario = formatterLookupTable[ scenarioId ];

				annotatedElementIdCollection.Clear();
				annotationCharacterCountCollection.Clear();
				if( action == AnnotationActionType.Refresh )
				{
					refreshAnnotatedElementIdCollection.Clear();
					refreshAnnotationCharacterCountCollection.Clear();
				}

				// A refresh produces two buffers: one for ids being added and, when there are any,
				// one for ids already annotated. Add and AddEmpty produce one buffer.
				MemoryStream annotationTextStream;
				MemoryStream refreshAnnotationTextStream = null;

				if( action == AnnotationActionType.Refresh )
				{
					// On this branch the addEmpty argument is always false, because action is
					// Refresh.
					annotationTextStream = WriteAnnotationText( annotationDefinition, valuesLookupTableForScenario,
						elementIDsToAdd.Length, new HmIDCollection( elementIDsToAdd ),
						formatterLookupTableForScenario,
						featureManager.RequiresNullForMarshallingStrings,
						action == AnnotationActionType.AddEmpty,
						annotatedElementIdCollection, annotationCharacterCountCollection );

					if( elementIDsToRefresh.Length != 0 )
					{
						refreshAnnotationTextStream = WriteAnnotationText( annotationDefinition, valuesLookupTableForScenario,
							elementIDsToRefresh.Length, new HmIDCollection( elementIDsToRefresh ),
							formatterLookupTableForScenario,
							featureManager.RequiresNullForMarshallingStrings,
							action == AnnotationActionType.AddEmpty,
							refreshAnnotatedElementIdCollection, refreshAnnotationCharacterCountCollection );
					}
				}
				else
				{
					// With a count of -1, every element in the scenario's values is written;
					// otherwise only the elements in the copied selection are written.
					annotationTextStream = WriteAnnotationText( annotationDefinition, valuesLookupTableForScenario,
						selectedElementIdsCount, selectedElementIds,
						formatterLookupTableForScenario,
						featureManager.RequiresNullForMarshallingStrings,
						action == AnnotationActionType.AddEmpty,
						annotatedElementIdCollection, annotationCharacterCountCollection );
				}

				int[] annotatedElementIds = annotatedElementIdCollection.ToArray();
				int[] annotationCharacterCounts = annotationCharacterCountCollection.ToArray();

				switch( action )
				{
					case AnnotationActionType.Add:
					case AnnotationActionType.AddEmpty:
					{
						// Only the active scenario creates layer entries, with offset, height and
						// box settings. Other scenarios refresh the text of entries that the
						// active pass created, which is why the active scenario must run first.
						if( scenarioId == activeScenarioId )
						{
							featureManager.AddAnnotation( project, annotationDefinition.AnnotationID,
								annotationDefinition.ElementTypeID,
								annotatedElementIds.Length, annotatedElementIds, annotationCharacterCounts,
								annotationTextStream.ToArray(),
								annotationDefinition.InitialOffset, annotationDefinition.HeightMultiplier, annotationDefinition.IsBoxed, bIsFieldNull );

							// An add of a single id appends that id to ExistingAnnotatedElementIDs
							// if it is not there yet. Any other count replaces the tracked list
							// with exactly the ids just written, so the next refresh compares
							// against those.
							if( ( annotatedElementIds.Length == 1 ) )
							{
								if( annotationDefinition.ExistingAnnotatedElementIDs.IndexOf( annotatedElementIds[ 0 ] ) < 0 )
								{
									annotationDefinition.ExistingAnnotatedElementIDs.AddRange( annotatedElementIds );
								}
							}
							else
							{
								annotationDefinition.ExistingAnnotatedElementIDs.Clear();
								annotationDefinition.ExistingAnnotatedElementIDs.AddRange( annotatedElementIds );
							}
						}
						else
						{
							featureManager.RefreshAnnotation( project, scenarioId, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID,
								annotatedElementIds.Length, annotatedElementIds, annotationCharacterCounts,
								annotationTextStream.ToArray() );
						}
					}
					break;

					case AnnotationActionType.Refresh:
					{
						if( scenarioId == activeScenarioId )
						{
							// New ids are created on the layer and then tracked, so the next
							// refresh treats them as refreshes.
							if( elementIDsToAdd.Length != 0 )
							{
								featureManager.AddAnnotation( project, annotationDefinition.AnnotationID,
									annotationDefinition.ElementTypeID,
									annotatedElementIds.Length, annotatedElementIds, annotationCharacterCounts,
									annotationTextStream.ToArray(),
									annotationDefinition.InitialOffset, annotationDefinition.HeightMultiplier, annotationDefinition.IsBoxed, bIsFieldNull );
								annotationDefinition.ExistingAnnotatedElementIDs.AddRange( elementIDsToAdd );
							}
							
							// Removal is sent as a refresh with zero character counts and an empty
							// text buffer, and the ids then stop being tracked. Only the active
							// scenario pass does this.
							if( elementIDsToRemove.Length != 0 )
							{
								annotationCharacterCounts = new int[elementIDsToRemove.Length];
								Array.Clear( annotationCharacterCounts, 0, annotationCharacterCounts.Length );
								featureManager.RefreshAnnotation( project, scenarioId, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID,
									elementIDsToRemove.Length, elementIDsToRemove, annotationCharacterCounts,
									new byte[ 0 ] );

								for( int j = 0; j < elementIDsToRemove.Length; j++ )
								{
									annotationDefinition.ExistingAnnotatedElementIDs.Remove( elementIDsToRemove[ j ] );
								}
							}
							
						}
						else
						{
							// Other scenarios write text for the added ids through a refresh,
							// because the active pass has already created those entries.
							if( elementIDsToAdd.Length != 0 )
							{
								featureManager.RefreshAnnotation( project, scenarioId, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID,
									annotatedElementIds.Length, annotatedElementIds, annotationCharacterCounts,
									annotationTextStream.ToArray() );
							}
						}
						// Ids that were already annotated get new text in every scenario, active
						// or not.
						if( elementIDsToRefresh.Length != 0 )
						{
							int[] refreshAnnotatedElementIds = refreshAnnotatedElementIdCollection.ToArray();
							int[] refreshAnnotationCharacterCounts = refreshAnnotationCharacterCountCollection.ToArray();
							featureManager.RefreshAnnotation( project, scenarioId, annotationDefinition.AnnotationID,
								annotationDefinition.ElementTypeID,
								refreshAnnotatedElementIds.Length, refreshAnnotatedElementIds, refreshAnnotationCharacterCounts,
								refreshAnnotationTextStream.ToArray() );
						}
					}
					break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// Runs an Add pass for an explicit id list; the element-type overload of AddAnnotation
		/// calls it.
		/// </summary>
		private void AddAnnotation( IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, HmIDCollection elementIds, IFeatureAnnotationManager featureManager, IDomainElementManager manager )
		{
			ApplyAnnotation( project, annotationDefinition, ref elementIds, featureManager, manager, AnnotationActionType.Add, null );
		}

		/// <summary>
		/// Runs an AddEmpty pass for an explicit id list, writing zero-length text for the chosen
		/// elements.
		/// </summary>
		private void AddEmptyAnnotation(IDomainProject project, ElementSymbologyAnnotationDefinition annotationDefinition, HmIDCollection elementIds, IFeatureAnnotationManager featureManager, IDomainElementManager manager)
		{
			ApplyAnnotation( project, annotationDefinition, ref elementIds, featureManager, manager, AnnotationActionType.AddEmpty, null );
		}

		
		/// <summary>
		/// Returns one value dictionary per requested scenario. With no ids, the read depends on
		/// the field kind. A result field with no results in the active scenario gives NaN for each
		/// id in allElementIds. A non time variant result field gives that scenario's results. A
		/// time variant one gives results at the scenario's active time step. Any other field gives
		/// plain field values. With ids given, the library reads only those ids and may replace the
		/// list.
		/// </summary>
		private Dictionary<int, IDictionary> GetValues( ref HmIDCollection elementIds, IField afield, IDomainElementManager manager, ElementSymbologyAnnotationDefinition annotationDefinition, HmIDCollection allElementIds, int[] scenarioIds )
		{
			Dictionary<int, IDictionary> dictionaryOfValuesForScenario = new Dictionary<int, IDictionary>( scenarioIds.Length );

			for( int i = 0; i < scenarioIds.Length; i++ )
			{
				int scenarioId = scenarioIds[ i ];

				IDictionary dictionaryOfValues;

				if( ( elementIds == null ) || ( elementIds.Count == 0 ) )
				{
					// The results check always uses the active scenario, whichever scenario the
					// loop is on, and it applies only when the caller supplied allElementIds.
					if( ( allElementIds != null ) && ( afield is IResultField ) && !( ( IResultField )afield ).HasResults( manager.DomainDataSet.ScenarioManager.ActiveScenarioID ) )
					{
						IHmIDToDoubleDictionary origElevationDictionary = DictionaryLibrary.NewHmIDToDoubleDictionary( allElementIds.Count );
						for( int i1 = 0; ( i1 < allElementIds.Count ); i1++ )
							origElevationDictionary[ allElementIds[ i1 ] ] = Double.NaN;

						dictionaryOfValues = origElevationDictionary;
					}
					else if( afield is IResultNonTimeVariantField )
					{
						// These result reads take a collection that holds the element type id, not
						// element ids.
						HmIDCollection ids = new HmIDCollection( 1 );
						ids.Add( annotationDefinition.ElementTypeID );

						dictionaryOfValues = ( (IResultNonTimeVariantField)afield ).GetValues( ids, scenarioId );
					}
					else if( afield is IResultTimeVariantField )
					{
						HmIDCollection ids = new HmIDCollection( 1 );
						ids.Add( annotationDefinition.ElementTypeID );

						IScenario scenario = (IScenario)manager.DomainDataSet.ScenarioManager.Element( scenarioId );
						int currentTimeStep = scenario.ActiveTimeStep;

						dictionaryOfValues = ( (IResultTimeVariantField)afield ).GetValues( ids, scenarioId, currentTimeStep );
					}
					else
					{
						if( afield is IAlternativeField )
						{
							// set the fields' active alternative so it returns the correct values for this scenario
							IAlternativeField alternativeField = (IAlternativeField)afield;
							IScenario scenario = (IScenario)manager.DomainDataSet.ScenarioManager.Element( scenarioId );
							int alternativeID = scenario.AlternativeID( alternativeField.AlternativeType.Id );
							// The alternative is set on the shared field object and left in place
							// after the read. The field therefore ends up on the alternative of
							// the last scenario read.
							alternativeField.ActiveAlternativeID = alternativeID;
						}

						dictionaryOfValues = afield.GetValues();
						// For enumerated member fields, if the dictionary returned is zero-length, we need to fill in the missing default values manually.  This is to account for the
						// situation where such a field is still defaulting to the parent type, case 1414355.
						FillInMissingFieldValuesForEnumeratedMemberFieldsIfApplicable( afield, manager, elementIds, dictionaryOfValues );
					}
				}
				else
				{
					// Through the ref, the library can substitute a different id list. That list
					// flows back to ApplyAnnotation and from there to the public callers that pass
					// their lists by reference.
					dictionaryOfValues = MappingDomainLibrary.GetValuesForElementList( afield, manager, ref elementIds, scenarioId );
				}
				dictionaryOfValuesForScenario.Add( scenarioId, dictionaryOfValues );
			}

			return dictionaryOfValuesForScenario;
		}
		
		/// <summary>
		/// For enumerated member fields, if the dictionary returned is zero-length, we need to fill in the missing default values manually.  This is to account for the situation where such a field is still defaulting to the parent type, case 1414355.
		/// </summary>
		/// <param name="fieldValues">The dictionary to modify, if necessary.</param>
		private void FillInMissingFieldValuesForEnumeratedMemberFieldsIfApplicable( IField field, IDomainElementManager manager, HmIDCollection elementIds, IDictionary fieldValues )
		{
			IDomainField f = field as IDomainField;
			if ( f != null )
			{
				// It's a DomainField.
				IFieldType ft = f.FieldType;
				if ( ft.IsEnumeratedMemberField || ft.IsSharedEnumeratedMemberField )
				{
					if ( elementIds == null || elementIds.Count == 0 )
						elementIds = manager.ElementIDs();

					object defaultValue = ft.DefaultValue();
					for ( int i = 0; i < elementIds.Count; ++ i )
					{
						int id = elementIds[ i ];
						if ( ! fieldValues.Contains( id ) )
							fieldValues.Add( id, defaultValue );
					}
				}
			}
		}


		/// <summary>
		/// Writes each chosen element's text as UTF-16 characters one after another with no
		/// separators. The element id and character count are added to the two collections in the
		/// same order, so the feature manager can split the buffer. Elements follow the order of
		/// valuesForFields.ElementIds, not the selection order. A negative count means all
		/// elements.
		/// </summary>
		private MemoryStream WriteAnnotationText( ElementSymbologyAnnotationDefinition annotationDefinition, ValuesForFields valuesForFields,
													int aselectedElementIdsCount,
													HmIDCollection aselectedElementIds,
													IFieldFormatter afieldformatter,
													bool requiresNullForMarshallingStrings,
													bool addEmpty,
													Int32Collection aidCollection,
													Int32Collection alengthCollection )
		{
			MemoryStream ret = new MemoryStream();

			bool isAllItems = aselectedElementIdsCount < 0;

			int count = isAllItems ? valuesForFields.Count : aselectedElementIdsCount;

			BinaryWriter w = new BinaryWriter( ret, Encoding.Unicode );

			// Maps each selected id to its position in the selection; the code below uses only
			// whether an id is present.
			IDictionary selectedElementIds = new Hashtable( count );
			if ( aselectedElementIdsCount >= 0 )
			{
				for ( int j = 0; ( j < aselectedElementIdsCount ); j ++ )
				{
					selectedElementIds[ aselectedElementIds[ j ] ] = j;
				}
			}
			HmIDCollection ids = valuesForFields.ElementIds;
			for ( int i = 0; i < ids.Count; ++ i )
			{
				int id = ids[ i ];

				if ( isAllItems || selectedElementIds.Contains( id ) )
				{
					aidCollection.Add( id );
						
					bool isAnnotationIncluded = ( aselectedElementIds == null ) || ( selectedElementIds[ id ] != null ) || ( annotationDefinition.SelectionSet < 0 );
						
					// When addEmpty is set, every chosen id is recorded with a count of 0 and no
					// characters are written for it.
					if ( isAnnotationIncluded && !addEmpty )
					{
						string formattedValue = afieldformatter.GetFullDisplayValue( id );

						alengthCollection.Add( formattedValue.Length );
						// For an empty value, the recorded count stays 0, but if the feature
						// manager needs it one null character is still written to the buffer.
						if ( requiresNullForMarshallingStrings && formattedValue.Length == 0 )
						{
							w.Write( '\0' );
						}
						else
						{
							w.Write( formattedValue.ToCharArray() );
						}
					}
					else
					{
						alengthCollection.Add( 0 );
					}
				}
			}
			// Closing the writer flushes it. MemoryStream.ToArray still works on a closed stream,
			// and the callers rely on that.
			w.Close();

			return ret;
		}

		/// <summary>
		/// Builds a set of ids as dictionary keys with null values. It returns null for a null
		/// collection.
		/// </summary>
		private IHmIDToObjectDictionary MakeDictionaryFromHmIDCollection( HmIDCollection collection )
		{
			if( collection == null )
				return null;

			IHmIDToObjectDictionary ret = new HmIDToObjectHashtable( collection.Count );

			for( int i = 0; ( i < collection.Count ); i++ )
			{
				ret[ collection[ i ] ] = null;
			}

			return ret;
		}

		/// <summary>
		/// Splits the wanted ids into ids to add, which are not yet annotated, and ids to refresh,
		/// which are already annotated. When a selection exists, tracked ids outside it become
		/// removals. Ids that no longer exist in the data set are skipped unless a test unit is
		/// running. Example: tracked {1, 2, 3} and selection {2, 4} give add {4}, refresh {2} and
		/// remove {1, 3}.
		/// </summary>
		private void DetermineAnnotationOperations( IDomainProject project, HmIDCollection elementIds, ElementSymbologyAnnotationDefinition annotationDefinition, HmIDCollection aselectedElementIds,
													 out int[] elementsToAddIDs, out int[] elementsToRemoveIDs, out int[] elementsToRefreshIDs )
		{
			/// Get Current List of Annotation IDs
			IHmIDToObjectDictionary currentAnnotationElementIDs = MakeDictionaryFromHmIDCollection( annotationDefinition.ExistingAnnotatedElementIDs );

			/// Get New list of Annotation IDs.
			/// Compare Lists and add the difference between the two lists

			HmIDCollection elementIDsToAdd = new HmIDCollection();
			HmIDCollection elementIDsToRefresh = new HmIDCollection();

			// With no selection, the candidates are the active scenario's value ids, and nothing
			// is removed.
			bool isAllElements = ( aselectedElementIds == null );
			if( isAllElements )
				aselectedElementIds = elementIds;

			for( int i = 0; i < aselectedElementIds.Count; i ++ )
			{
				int id = aselectedElementIds[ i ];

				if( TestUnitPermission.IsTestUnitRunning() || project.DomainDataSet.Exists( id ) )
				{
					// Removing matched ids leaves only the tracked ids that were not wanted, and
					// the removal step scans those.
					if( currentAnnotationElementIDs.Contains( id ) )
					{
						currentAnnotationElementIDs.Remove( id );
						elementIDsToRefresh.Add( id );
					}
					else
					{
						elementIDsToAdd.Add( id );
					}
				}
			}

			elementsToAddIDs = new int[ elementIDsToAdd.Count ];
			for( int i = 0; i < elementIDsToAdd.Count; ++ i )
			{
				elementsToAddIDs[ i ] = elementIDsToAdd[ i ];
			}

			elementsToRefreshIDs = new int[elementIDsToRefresh.Count];
			for( int i = 0; i < elementIDsToRefresh.Count; ++ i )
			{
				elementsToRefreshIDs[ i ] = elementIDsToRefresh[ i ];
			}

			// Determine which annotation items to remove from the map, if not all items are selected.
			elementsToRemoveIDs = new int[0];
			if( !isAllElements )
			{
				// A tracked id that is still in the selection is kept even if it was skipped above
				// because it no longer exists.
				ArrayList possibleElementsToRemoveIDs = new ArrayList( currentAnnotationElementIDs.Count );

				IHmIDToObjectDictionary selectedElementToRemoveIds = MakeDictionaryFromHmIDCollection( aselectedElementIds );
				IHmIDToObjectDictionaryEnumerator iter = currentAnnotationElementIDs.GetEnumerator();
				while( iter.MoveNext() )
				{
					if( !selectedElementToRemoveIds.Contains( iter.Int32Key ) )
						possibleElementsToRemoveIDs.Add( iter.Int32Key );
				}

				if( possibleElementsToRemoveIDs.Count != 0 )
				{
					elementsToRemoveIDs = ( int[] )possibleElementsToRemoveIDs.ToArray( typeof( int ) );
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any field name resolves to a time variant result field. Names
		/// that do not resolve count as not time variant.
		/// </summary>
		private bool IsAnnotationTimeVariant( ElementSymbologyAnnotationDefinition element, IDomainElementManager manager )
		{
			foreach( FieldNameProperties fieldProperty in element.FieldNames )
			{
				IField field = FieldAt( fieldProperty, manager );

				if( field is IResultTimeVariantField )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Example: fields [plain, result] give true; [result, time variant result] give false when
		/// the time variant field is reached; plain fields alone give false.
		/// </summary>
		private bool IsAnnotationResultTimeInvariant( ElementSymbologyAnnotationDefinition element, IDomainElementManager manager )
		{
			FieldNameProperties[] fieldProperties = element.FieldNames;
			bool isAnyResultField = false;
			for( int i = 0; i < fieldProperties.Length; i++ )
			{
				FieldNameProperties fieldProperty = fieldProperties[ i ];
				IField field = FieldAt( fieldProperty, manager );
				if( field is IResultTimeVariantField )
				{
					return false;
				}
				else if( field is IResultField )
				{
					isAnyResultField = true;
				}
			}

			return isAnyResultField;
		}

		/// <summary>
		/// Replaces elementIds with the members of the selection set that still exist and have the
		/// given element type. It sets elementIds to null when the set is missing, empty or has no
		/// such members, and GetValues then reads all elements. A set id of zero or below leaves
		/// elementIds unchanged.
		/// </summary>
		private void UpdateElementIDsFromSelectionSet( IDomainProject domainProject, int selectionSetId, int elementTypeId, ref HmIDCollection elementIds )
		{
			if( selectionSetId <= 0 )
			{
				return;
			}

			if( domainProject.DomainDataSet.SelectionSetManager.Exists( selectionSetId ) )
			{
				IField selectionSetField = domainProject.DomainDataSet.SelectionSetManager.SelectionSetField( "SelectionSetElementIDs" );

				// A value that is not an HmIDCollection reads as null and is handled like an empty
				// set.
				HmIDCollection selectionSetElementIds = selectionSetField.GetValue( selectionSetId ) as HmIDCollection;
				if( selectionSetElementIds == null || selectionSetElementIds.Count <= 0 )
				{
					elementIds = null;
					return;
				}

				HmIDCollection currentList = new HmIDCollection();

				for( int i = 0; i < selectionSetElementIds.Count; ++i )
				{
					int id = selectionSetElementIds[ i ];

					if( domainProject.DomainDataSet.Exists( id ) && ( elementTypeId == domainProject.DomainDataSet.DomainElementTypeID( id ) ) )
					{
						currentList.Add( id );
					}
				}

				if( currentList.Count <= 0 )
				{
					elementIds = null;
					return;
				}

				elementIds = currentList;
			}
			else
			{
				elementIds = null;
			}
		}
		#endregion
	}
}
