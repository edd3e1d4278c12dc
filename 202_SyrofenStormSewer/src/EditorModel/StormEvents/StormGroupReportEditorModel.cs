/*
 * Builds the printable report for one storm event group. The constructor fixes the element to the
 * given group ID and stores an optional results collection manager and an optional results table
 * model. It then creates the field definitions: ID, label and notes, the group type choice, and
 * the Hydro35 depth and table equation inputs. A results collection field is added when a results
 * manager was given, and rain file fields when the group's support element type defines them.
 * ReportFieldDefinitions picks the printed fields by group type. NewReportGenerator turns them
 * into one field section plus at most one collection table section.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Support.StormEvents; 
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer; 
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class StormGroupReportEditorModel : DomainElementEditorModelBase, IReportEditorModelEx
	{
		public StormGroupReportEditorModel( int stormEventGroupID, 
			int elementTypeID, 
			IModelingElementManager manager, 
			DomainElementEventChannel channel, 
			Syrofen.Framework.Manager.NumericPresentationManager npm, 
			Syrofen.Framework.Support.UndoManager undoManager,
			Syrofen.Framework.Application.IDomainProject project, 
			ICollectionFieldListManager cfmResults,
			ITableEditorModel resultsTable )
			: base( "StormGroupReportEditorModel", elementTypeID, manager, npm, channel, undoManager, project )
		{
			ElementIds.Add( stormEventGroupID ); 
			InitializePosition( ); 

			// m_cfmResults must be set before the explicit InitializeFieldDefinitions call below.
			// That method adds the results collection field only when m_cfmResults is not null.
			m_cfmResults = cfmResults; 
			m_resultsTable = resultsTable; 
			InitializeFieldDefinitions( ); 
		}
		
		/// <summary>
		/// Returns fields in a fixed order: ID, label and notes first, then the inputs for the
		/// group's type, then the results collection last when it is found. NewReportGenerator
		/// depends on that last position when it strips the results field.
		/// </summary>
		public IList ReportFieldDefinitions()
		{
			IList reportFields = new ArrayList( ); 

			reportFields.Add( FieldDefinitionNamed( "ElementID" ) ); 
			reportFields.Add( FieldDefinitionNamed( "Label" ) ); 
			reportFields.Add( FieldDefinitionNamed( "Notes" ) ); 

			IDomainFieldDefinition typeField = ( IDomainFieldDefinition ) 
				FieldDefinitionNamed( "StormEventGroupType" ); 

			// Group types other than Hydro35Data, TableEquation and RainFile add no type-specific
			// fields.
			switch ( ( StormEventGroupTypeEnum )  typeField.GetValue( ElementId ) )
			{
				// Example: a Hydro35Data group with a matching results field yields 3 + 6 + 1 = 10
				// entries, and the tenth is the results collection.
				case StormEventGroupTypeEnum.Hydro35Data:
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_TwoYearFiveMinuteDepth" ) ); 
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_TwoYearFifteenMinuteDepth" ) ); 
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_TwoYearSixtyMinuteDepth" ) ); 
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_OneHundredYearFiveMinuteDepth" ) ); 
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_OneHundredYearFifteenMinuteDepth" ) ); 
					reportFields.Add( FieldDefinitionNamed( "Hydro35Type_OneHundredYearSixtyMinuteDepth" ) ); 
					break;

				case StormEventGroupTypeEnum.TableEquation:
					reportFields.Add( FieldDefinitionNamed( "TableEquationType_DurationUnit" ) ); 
					reportFields.Add( FieldDefinitionNamed( "TableEquationType_CoeffA" ) ); 
					reportFields.Add( FieldDefinitionNamed( "TableEquationType_CoeffB" ) ); 
					reportFields.Add( FieldDefinitionNamed( "TableEquationType_ExponM" ) ); 
					reportFields.Add( FieldDefinitionNamed( "TableEquationType_ExponN" ) ); 
					break; 

                case StormEventGroupTypeEnum.RainFile:
                    reportFields.Add( FieldDefinitionNamed( "RainDataFileType_RainFile" ) );
                    reportFields.Add( FieldDefinitionNamed( "RainDataFileType" ) );
                    reportFields.Add( FieldDefinitionNamed( "RainUnits" ) );
                    break;
            }

			// Both checks are needed. A results manager may exist while its name matches no field
			// definition, and then nothing is appended.
			if ( m_cfmResults != null && FieldDefinitionNamed( ( ( INamable ) m_cfmResults ).Name ) != null )
			{
				reportFields.Add( FieldDefinitionNamed( ( ( INamable ) m_cfmResults ).Name ) ); 
			}

			return reportFields; 
		}

		/// <summary>
		/// Builds the report title from the ReportTitle text, filled with the translated type name
		/// and the group label. It then adds one section of plain fields and at most one collection
		/// table section.
		/// </summary>
		public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int elementId)
		{
           	Syrofen.Framework.Support.IReportGenerator reportGenerator = 
				new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[Syrofen.Domain.StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId );

			IReportSection reportSection = 
				new XtraReportSection( this.Name, this.ElementLabel, reportGenerator ); 
			
			( ( ArrayList ) reportSection.FieldDefinitions ).AddRange( ReportFieldDefinitions( ) );
			// Drops the last field added when it is the results collection, because that is printed
			// as its own table section below.
			if ( m_cfmResults != null && FieldDefinitionNamed( ( ( INamable ) m_cfmResults ).Name ) != null )
			{
				// Example: a TableEquation group with results copies 3 + 5 + 1 = 9 entries, and
				// this removes the ninth, leaving 8.
				reportSection.FieldDefinitions.RemoveAt( reportSection.FieldDefinitions.Count-1 );
			}

			reportGenerator.ReportSections.Add( reportSection );

			if ( m_cfmResults != null )
			{
				// Looks up the results collection field added in InitializeFieldDefinitions by its
				// name.
				ICollectionFieldDefinition collectionFieldDefinition = ( ICollectionFieldDefinition )
					FieldDefinitionNamed( ( ( INamable ) m_cfmResults ).Name ); 

				ICollectionReportSection collectionReportSection; 
			    
				// With no results table model supplied, the table is built from the collection
				// field definition. Otherwise the stored ResultsTable is passed instead.
				if ( ResultsTable == null )
				{
					collectionReportSection = new XtraReportCollectionSection( ( ( INamable )
						this.m_cfmResults ).Name, collectionFieldDefinition.Label, reportGenerator, collectionFieldDefinition ); 
				}
				else
				{
					collectionReportSection = new XtraReportCollectionSection( ( ( INamable )
						this.m_cfmResults ).Name, collectionFieldDefinition.Label, reportGenerator, ResultsTable ); 
				}
				// Both collection sections use the same three settings: column widths counted in
				// characters, a wrapped table and borders.
				collectionReportSection.UseColumnWidthInCharacters = true; 
				collectionReportSection.WrapTable = true; 
				collectionReportSection.UseBorders = true; 


				reportGenerator.ReportSections.Add( collectionReportSection ); 
			}
			else if ( FieldDefinitionNamed( "StormEventsCollection" ) != null )
			{
				// Without results, the group's own StormEventsCollection field is printed; it
				// exists only when the rain file fields have been added.
				ICollectionReportSection collectionReportSection = 
					new XtraReportCollectionSection( "StormEventsCollection", 
					TextManager.Current[ "StormEventsCollection" ], reportGenerator,
					(Syrofen.Framework.Adapting.ICollectionFieldDefinition) FieldDefinitionNamed( "StormEventsCollection" ) );    
				
				collectionReportSection.UseColumnWidthInCharacters = true; 
				collectionReportSection.WrapTable = true; 
				collectionReportSection.UseBorders = true; 

				reportGenerator.ReportSections.Add( collectionReportSection ); 
			}

			return reportGenerator;

		}

		/// <summary>
		/// Returns an empty collection for any ids, so this model adds no per-element results
		/// sections.
		/// </summary>
		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection( );
		}

		/// <summary>
		/// New, edit and remove are all refused for this report model.
		/// </summary>
		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			get { return false; }
		}

		public override bool AllowRemove
		{
			get { return false; }
		}

		/// <summary>
		/// The report type key is the model Name, which also names the generator and the field
		/// section.
		/// </summary>
		public string ReportTypeKey
		{
			get { return Name; }  
		}

		public string ElementLabel
		{
			// Reads the current Label value through its binding field definition and casts it to
			// string. Both the title and the field section use it.
			get { return ( string ) BindingFieldDefinitionNamed( "Label" ).Value; }
		}

	    /// <summary>
	    /// Manager is cast to ISupportElementManager on each access. All support element fields
	    /// below are read through this cast.
	    /// </summary>
	    private ISupportElementManager SupportElementManager
		{
			get { return( ISupportElementManager ) Manager; } 
		}

		/// <summary>
		/// Stays null unless the constructor receives a results manager. While null, both the
		/// results field and the results table section are skipped.
		/// </summary>
		private ICollectionFieldListManager m_cfmResults = null; 
	
		private ITableEditorModel m_resultsTable; 
		private ITableEditorModel ResultsTable
		{
			get { return m_resultsTable; }
		}

		protected override void InitializeElementIds()
		{
			ElementIds = new HmIDCollection( );
		}

		/// <summary>
		/// Adds definitions in a fixed order. The duration unit setup below relies on its
		/// definition being the last one added at that point.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField idField = null; 
			
			idField = Manager.ModelingElementField("ElementID"); 

			// ElementID defaults to 0, and Label and Notes default to empty strings. The later
			// fields use their own DefaultValue instead.
			FieldDefinitions.Add( new DomainFieldDefinition( this, 
				idField, idField.Name, 0 ) ); 

			idField = Manager.ModelingElementField("Label"); 

			FieldDefinitions.Add( new DomainFieldDefinition( this, 
				idField, idField.Name, string.Empty ) ); 

			idField = Manager.ModelingElementField("Notes"); 

			FieldDefinitions.Add( new DomainFieldDefinition( this, 
				idField, idField.Name, string.Empty ) ); 


			idField = SupportElementManager.
				SupportElementField( "StormEventGroupType" ); 
			// Category is set on the field object returned by the manager before a definition
			// wraps it. The type choice is grouped with the Hydro35 inputs.
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New( 
				idField.Name, this, ( IEnumeratedField ) idField, true ) ); 

			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_OneHundredYearFifteenMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			// Each numeric input gets a UnitizedDomainFieldDefinition whose formatter is looked up
			// by its field type's NumericFormatterName.
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_OneHundredYearFiveMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_OneHundredYearSixtyMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 


			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_TwoYearFifteenMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_TwoYearFiveMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "Hydro35Type_TwoYearSixtyMinuteDepth" ); 
			idField.Category = "Hydro35Input_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			// The four table equation coefficients and exponents share TableEquation_Category and
			// are built the same way as the depths.
			idField = SupportElementManager.
				SupportElementField( "TableEquationType_CoeffA" ); 
			idField.Category = "TableEquation_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "TableEquationType_CoeffB" ); 
			idField.Category = "TableEquation_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "TableEquationType_ExponM" ); 
			idField.Category = "TableEquation_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "TableEquationType_ExponN" ); 
			idField.Category = "TableEquation_Category";
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue, 
				NumericPresentationManager[ ( ( IDomainField ) idField ).FieldType.NumericFormatterName ] ) ); 

			idField = SupportElementManager.
				SupportElementField( "TableEquationType_DurationUnit" ); 
			idField.Category = "TableEquation_Category";
			// FieldDefinitions[Count-1] is the duration definition just added, so the four
			// settings below must run before any other Add. The list shows each unit label as Key
			// and stores its unit index as Value. PickOnly limits input to the list.
			FieldDefinitions.Add( new Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition( 
				this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue ) );
			( ( ChoiceDomainFieldDefinition ) FieldDefinitions[FieldDefinitions.Count-1] ).ChoiceDisplayMember = "Key"; 
			( ( ChoiceDomainFieldDefinition ) FieldDefinitions[FieldDefinitions.Count-1] ).ChoiceValueMember = "Value";
			( ( ChoiceDomainFieldDefinition ) FieldDefinitions[FieldDefinitions.Count-1] ).ChoicesDelegate = 
				new ChoicesDelegate( HandleDurationUnitList ); 
			( ( ChoiceDomainFieldDefinition ) FieldDefinitions[FieldDefinitions.Count-1] ).PickOnly = true; 

			// Added only when a results manager exists; NewReportGenerator looks it up by its
			// name.
			if ( m_cfmResults != null ) 
			{
				// The results manager is wrapped in a GenericIDFCollectionField, and that field's
				// name becomes the definition's name.
				idField = new Syrofen.StormSewer.Support.StormEvents.GenericIDFCollectionField( m_cfmResults ); 

				FieldDefinitions.Add( new StormEventsCollectionFieldDefinition( 
					idField.Name, typeof( Syrofen.StormSewer.EditorModel.Collections.StormEvents.GenericIDFTableEditorModel ), 
					this, NumericPresentationManager, idField, idField.Name ) ); 
			}

			// Rain file fields exist only on support element types that define
			// RainDataFileType_RainFile. For other types none of these four definitions is added,
			// and NewReportGenerator finds no StormEventsCollection.
			Syrofen.Domain.ISupportElementType supportElementType = Manager.DomainDataSet.DomainDataSetType( ).SupportElementType( ElementTypeID );
			if ( supportElementType.FieldTypeExists( "RainDataFileType_RainFile" ) )
			{
				idField = SupportElementManager.SupportElementField( "RainDataFileType_RainFile" ); 
				FieldDefinitions.Add( new Syrofen.Framework.Adapting.DomainFieldDefinition(
					this, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue ) ); 
					
				idField = SupportElementManager.SupportElementField( "RainDataFileType" ); 
				FieldDefinitions.Add( Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New( 
					idField.Name, this, ( IEnumeratedField ) idField, true ) ); 

				idField = SupportElementManager.SupportElementField( "RainUnits" ); 
				FieldDefinitions.Add( Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New( 
					idField.Name, this, ( IEnumeratedField ) idField, true ) ); 

				idField = SupportElementManager.
					SupportElementField( "StormEventsCollection" ); 
				// This collection opens in a RainFileStormEventsCollectionTableEditorModel and
				// starts from the field's default value.
				FieldDefinitions.Add( new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition( 
					idField.Name, typeof( Syrofen.StormSewer.EditorModel.Collections.StormEvents.RainFileStormEventsCollectionTableEditorModel ), 
					this, NumericPresentationManager, idField, idField.Name, ( ( IEditField ) idField ).DefaultValue ) ); 
			}
		}

		/// <summary>
		/// Lists every unit of the dimension in its sorted order. Each unit becomes a
		/// DictionaryEntryEx that pairs its label with its int index from UnitConversionManager,
		/// marked HasBeenTranslated. The list capacity is preset to the unit count.
		/// </summary>
		private IList GetUnitListFor( Dimension dimension )
		{
			IList dimensionUnits; 
			dimensionUnits = dimension.AvailableUnitsSorted; 

			IList list = new ArrayList( dimensionUnits.Count ); 

			for ( int i = 0; i < dimensionUnits.Count; i ++  )
			{
				list.Add( new DictionaryEntryEx( ( (Unit) dimensionUnits[i] ).Label, 
					(int) UnitConversionManager.Current.UnitIndexFor( ( Unit ) dimensionUnits[ i ] ), 
					DictionaryEntryExStringType.HasBeenTranslated ) ); 
			}

			return list; 
		}

		/// <summary>
		/// Choice callback for the duration unit field. It ignores both arguments and returns the
		/// time units for every element.
		/// </summary>
		private IList HandleDurationUnitList(IFieldDefinition fd, int id)
		{
			return GetUnitListFor( Dimension.Time ); 
		}

		/// <summary>
		/// Same callback shape for rainfall intensity units, also ignoring both arguments.
		/// </summary>
		private IList HandleIntensityUnitList(IFieldDefinition fd, int id)
		{
			return GetUnitListFor( Dimension.RainfallIntensity ); 
		}
	}
}
