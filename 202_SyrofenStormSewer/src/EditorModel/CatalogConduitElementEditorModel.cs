/*
 * Implements the editor model behind the catalog conduit table. It builds the field definitions
 * shown for each conduit, keeps some of them in step with one another, and writes edits back
 * through Commit. InitializeFieldDefinitions registers the fields, some only for certain product
 * values. It also attaches choice delegates that rebuild the allowed choices (roughness types,
 * friction methods, left and right bank stations) from the current shape and station table. The
 * material commands open a library dialog, copy coefficients from the chosen library entry into
 * bound fields, then commit. Value-set handlers on the roughness type and friction method fields
 * commit at once, with m_boolCommitting stopping a nested commit. ImportFromLibrary adds a row,
 * synchronizes it from a library reference and moves Position to it unless IsBatchImport is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel
{
	/// <summary>
	/// Editor model for catalog conduit elements.
	/// </summary>
	[
	TypeConverter( typeof( Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter ) )
	]
	public class CatalogConduitElementEditorModel : GraphicalSupportElementEditorModelBase
	{
		/// <summary>
		/// Set to true by EndEdit whenever the edit being ended changed something; nothing in this
		/// class sets it back to false, and it is exposed read-only through IsDirty.
		/// </summary>
		bool m_boolIsDirty;
		
		/// <summary>
		/// Backing store for the FrictionMethod property.
		/// </summary>
		int m_intFrictionMethod;

		/// <summary>
		/// When true, ImportFromLibrary leaves Position where it is after adding the imported row,
		/// so a run of imports does not move the current row each time.
		/// </summary>
		bool m_boolIsBatchImport;

		/// <summary>
		/// Re-entrancy flag for FieldDefinition_ValueSet; true only while that handler's Commit
		/// call is running.
		/// </summary>
		bool m_boolCommitting;

		/// <summary>
		/// Passes every argument to the base. The body then looks up the definition named
		/// IrregularChannelCollection and gives it the application model as an
		/// IDomainApplicationModel. That definition must therefore already be registered when the
		/// base constructor returns and must convert to
		/// IrregularChannelStationElevationCollectionFieldDefinitionBase; otherwise the as-cast
		/// yields null and the assignment throws a NullReferenceException.
		/// </summary>
		public CatalogConduitElementEditorModel(
			string aname,
			int elementTypeID,
			IModelingElementManager amanager,
			NumericPresentationManager anpm,
			SupportElementEventChannel achannel,
			UndoManager aundomanager,
			IApplicationModel applicationmodel)
			: base( aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel )
		{
			( FieldDefinitionNamed( "IrregularChannelCollection" ) as IrregularChannelStationElevationCollectionFieldDefinitionBase ).DomainApplicationModel = applicationmodel as IDomainApplicationModel;
		}

		#region Public
     
		/// <summary>
		/// Re-reads the element ids, clears the selection and applies the current sort filters.
		/// </summary>
		public override void ApplySortFilter()
		{
			// The id list is reloaded from the manager before the base filter runs, so the base
			// sorts and filters the elements that exist now rather than a stale list.
			InitializeElementIds();
			ElementIds = Manager.ElementIDs();
			// The selection is dropped so that no selected ids from the previous list carry over
			// into the newly filtered one.
			SelectedIds = null;
			
			base.ApplySortFilter();
		}

		/// <summary>
		/// This function explicitly changes the editor model Position property to whichever element
		/// corresponds to the passed in ID.
		/// </summary>
		/// <param name="aintID">The ID of the element that should be brought to the front.</param>
		public void SetPositionById( int aintID )
		{
			// Linear scan with no break, so if the id appears twice the later index wins. If the
			// id is absent, Position is left unchanged. Example: ElementIds [7, 12, 3] and aintID
			// 12 sets Position to 1.
			for ( int i = 0; i < ElementIds.Count; i++ )
			{
				if ( ElementIds[ i ] == aintID ) 
				{
					Position = i;
				}
			}
		}

		/// <summary>
		/// Records whether the edit being closed changed anything before the base ends it, so
		/// IsDirty reflects real changes and not merely opened edits.
		/// </summary>
		public override void EndEdit()
		{
			// The check must run before base.EndEdit, because the edit status is only meaningful
			// while the edit is still open.
			if ( IsEditStatusModified() )
			{
				m_boolIsDirty = true;
			}

			base.EndEdit();
		}

		/// <summary>
		/// Closes and re-opens all open data grid views.  This gets around an
		/// update issue when layout changes don't affect the underlying data.
		/// </summary>
		public void FullRefresh()
		{
			// Raises a reset with an empty item list, so views reload everything instead of
			// updating particular rows.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Adds a new row and fills it from a library entry. The work is bracketed by
		/// IsSynchronizing so that listeners can tell the incoming changes come from an import.
		/// </summary>
		public override void ImportFromLibrary(IEngineeringReference aengineeringreference)
		{
			// Raised first, so that the field changes made by AddNew and SynchronizeFrom all
			// happen while synchronizing.
			IsSynchronizing = true;
			// AddNew returns the row index of the new item; ElementIdAt turns that index into the
			// element id the manager uses.
			int itemAdded = AddNew();
			int elementAdded = ElementIdAt(itemAdded);

			// The as-cast gives null when the manager's element is not an ISupportElement, and the
			// call on the next line would then throw.
			ISupportElement supportElement = Manager.Element(elementAdded) as ISupportElement;

			// This line is important!  It must be the first thing done before the 
			// all other synchronization occurs on the item!
			supportElement.SynchronizeFrom(aengineeringreference);

			// We end edt, to force an undo, and commit, of the 
			// entire change because the copy of the element as a new element
			// may have changed field values for other elements because of domain 
			// element and domain field references.

			EndEdit();
			// Re-opens an edit right after committing, so the model is back in edit mode for the
			// new row as it would be after a normal AddNew.
			BeginEdit();

			// Fireing off this event isn't required - because the field value changed events
			// will trigger domain updates when the Label editor is fired, but it can't hurt.
			System.Collections.IList list = new System.Collections.ArrayList(1);
			// The list holds the row index of the added item, not its element id, because
			// ItemsAdded listeners work in row positions.
			list.Add(itemAdded);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, list));
			// Lowered only after the ItemsAdded event, so handlers of that event still see the
			// import as synchronizing.
			IsSynchronizing = false;

			// In batch mode the current row is not moved, so each import in a batch does not
			// trigger a navigation.
			if (!IsBatchImport)
			{
				// Setting -1 first makes the next assignment a real change even when Position
				// already equals itemAdded, so listeners always see the move to the new row.
				Position = -1;
				Position = itemAdded;
			}
		}

		#endregion

		#region Reporting
		/// <summary>
		/// This element type contributes no results sections; an empty collection is returned
		/// whatever ids are passed.
		/// </summary>
		public override ReportSectionCollection NewElementResultsReportSection( HmIDCollection ids )
		{
			ReportSectionCollection sectionCol = new ReportSectionCollection();
			return sectionCol;
		}


		#endregion
		
		#region Private

		/// <summary>
		/// Extends the base id-to-field lookup with an alias. "CatalogConduitShape2" maps to the
		/// same support element field as "CatalogConduitShape", so the second shape definition
		/// registered in InitializeFieldDefinitions resolves to a real field.
		/// </summary>
		public override IDictionary FieldIDToFieldMap
		{
			get
			{
				IDictionary theLookup = base.FieldIDToFieldMap;

				// The Contains check adds the alias only when it is missing, so repeated reads of
				// the property do not overwrite an entry already present.
				if ( ! theLookup.Contains( "CatalogConduitShape2" ) )
				{
					theLookup[ "CatalogConduitShape2" ] = SupportElementField( "CatalogConduitShape" );
				}

				return theLookup;
			}
		}

		/// <summary>
		/// Plain get and set over m_intFrictionMethod, with no validation and no change
		/// notification.
		/// </summary>
		public int FrictionMethod
		{
			get { return m_intFrictionMethod; }
			set { m_intFrictionMethod = value; }
		}

		/// <summary>
		/// Read by ImportFromLibrary to decide whether Position moves to the imported row; callers
		/// set it around a batch of imports.
		/// </summary>
		public bool IsBatchImport
		{
			get { return m_boolIsBatchImport; }
			set { m_boolIsBatchImport = value; }
		}
		/// <summary>
		/// Read-only view of m_boolIsDirty, which only EndEdit sets.
		/// </summary>
		public bool IsDirty
		{
			get { return m_boolIsDirty; }
		}

		#endregion

		#region Field Definition Setup

		/// <summary>
		/// New rows get an untitled label built from the localized "CatalogConduit" text; the
		/// manager is passed so that UntitledNameLibrary can take the existing elements into
		/// account.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["CatalogConduit"], Manager);
		}

		/// <summary>
		/// Builds the column list in display order. Order also matters for lookups by name: the
		/// IrregularChannelCollection definition near the end needs the CatalogConduitRoughnessType
		/// and FrictionMethodType definitions to be registered earlier. Several blocks depend on
		/// the product value in the application description, and one depends on a test unit
		/// running.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			// ElementID is added with a default of 0 and is made read-only straight after, so
			// users can see the id but never edit it.
			field = Manager.ModelingElementField("ElementID");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			(FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnly = true;

			FieldDefinitions.Add(NewLabelFieldDefinition(this));

			FieldDefinitions.Add(NewNotesFieldDefinition(this));

			// The availability flag is only added when the domain data set defines alternative
			// type 41. Its read-only state is worked out per row by AvailableReadOnly from that
			// row's shape.
			if (Manager.DomainDataSet.DomainDataSetType().AlternativeTypeExists(41))
			{
				field = SupportElementField("CatalogConduit_AvailableForDesign");
				FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
				(FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnlyDelegate = new ReadOnlyDelegate(AvailableReadOnly);
			}
			
			// Roughness type is a pick-only choice list whose entries are key/value pairs: the
			// label is shown and the integer value is stored. Its choices come from
			// AvailableRoughenssType, and a value change commits at once through
			// FieldDefinition_ValueSet.
			field = AttributeNamed( "CatalogConduitRoughnessType" );
			ChoiceDomainFieldDefinition cdfdRoughnessType = new ChoiceDomainFieldDefinition( this, field , field.Name, ( field as IEditField ).DefaultValue );
			cdfdRoughnessType.PickOnly = true;
			cdfdRoughnessType.ChoiceDisplayMember = "Key";
			cdfdRoughnessType.ChoiceValueMember = "Value";
			cdfdRoughnessType.ChoicesDelegate = new ChoicesDelegate( AvailableRoughenssType );
			cdfdRoughnessType.ValueSet += new EventHandler( FieldDefinition_ValueSet );
			FieldDefinitions.Add( cdfdRoughnessType );

			
			// The material field gets an extra edit command that runs SelectMaterial, so the user
			// can fill the material and its constant roughness coefficients from the library.
			field = AttributeNamed( "CatalogConduit_Material" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue ) );
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( Syrofen.Support.Support.TextManager.Current[ "SelectManningsN" ], new SimpleCommand( SelectMaterial ) ) );


			// The left bank station is a pick-only choice whose entries are built by
			// AvailableIrregularLeftBankStations from the station table. The definition is given
			// the field's storage unit and its numeric formatter, so stored and shown stations can
			// be converted.
			field = AttributeNamed( "IrregularChannelType_LeftBankStation" );
			ChoiceDomainFieldDefinition cdfdLeftBankStation = new StationUnitizedChoiceDomainFieldDefinition( this, field, field.Name, (field as IEditField).DefaultValue, UnitConversionManager.Current.UnitAt(  ( field as IUnitizedField ).StorageUnitIndex ), NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
			cdfdLeftBankStation.PickOnly = true;
			cdfdLeftBankStation.ChoiceDisplayMember = "Key";
			cdfdLeftBankStation.ChoiceValueMember = "Value";
			cdfdLeftBankStation.ChoicesDelegate = new ChoicesDelegate( AvailableIrregularLeftBankStations );
			FieldDefinitions.Add( cdfdLeftBankStation );

			
			// Mirrors the left bank station setup. Its choices come from
			// AvailableIrregularRightBankStations instead.
			field = AttributeNamed( "IrregularChannelType_RightBankStation" );
			ChoiceDomainFieldDefinition cdfdRightBankStation = new StationUnitizedChoiceDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, UnitConversionManager.Current.UnitAt(  ( field as IUnitizedField ).StorageUnitIndex ), NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
			cdfdRightBankStation.PickOnly = true;
			cdfdRightBankStation.ChoiceDisplayMember = "Key";
			cdfdRightBankStation.ChoiceValueMember = "Value";
			cdfdRightBankStation.ChoicesDelegate = new ChoicesDelegate( AvailableIrregularRightBankStations );
			FieldDefinitions.Add( cdfdRightBankStation );


			// FrictionMethodType is built here as a new field definition over the project's domain
			// data set, not looked up by attribute name. It is then wrapped in a pick-only
			// key/value choice fed by HandleFrictionType, and it commits on change.
			field = new FrictionMethodTypeFieldDefinition("FrictionMethodType", TextManager.Current["FrictionMethodType"], "FrictionMethodTypeCategory", 0, Project.DomainDataSet);
			FieldDefinitions.Add( new ChoiceDomainFieldDefinition(this, field, field.Name, ( field as IEditField ).DefaultValue ) );
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as ChoiceDomainFieldDefinition ).ChoiceDisplayMember = "Key";
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as ChoiceDomainFieldDefinition ).ChoiceValueMember = "Value";
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as ChoiceDomainFieldDefinition ).PickOnly = true;
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as ChoiceDomainFieldDefinition ).ChoicesDelegate = new ChoicesDelegate( HandleFrictionType );
			( FieldDefinitions[ FieldDefinitions.Count -1 ] as FieldDefinitionBase ).ValueSet += new EventHandler( FieldDefinition_ValueSet );

			// The constant and bank-channel roughness coefficients, and the roughness curve tables
			// inside this block, are only registered when the product value is not 12.
			if ( this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 12 )
			{
				// The four constant roughness coefficients are the fields SelectLibraryRoughness
				// writes into after a material is picked.
				field = AttributeNamed( "ConstantRoughnessType_ManningsN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				field = AttributeNamed( "ConstantRoughnessType_KuttersN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				field = AttributeNamed( "ConstantRoughnessType_DarcyWeisbachE" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				field = AttributeNamed( "ConstantRoughnessType_HazenWilliamsC" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );


				// Each of the twelve bank-channel coefficient fields (left, channel and right for
				// four friction methods) gets its own "EditRoughness" command. The command is tied
				// to the SelectMaterial method that writes back to that same field.
				field = AttributeNamed( "BankChannelType_LeftManningsN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialLeftManningsN ) ) );
				field = AttributeNamed( "BankChannelType_ChannelManningsN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialChannelManningsN ) ) );
				field = AttributeNamed( "BankChannelType_RightManningsN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialRightManningsN ) ) );
				field = AttributeNamed( "BankChannelType_LeftHazenWilliamsC" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialLeftHazenC ) ) );
				field = AttributeNamed( "BankChannelType_ChannelHazenWilliamsC" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialChannelHazenC ) ) );
				field = AttributeNamed( "BankChannelType_RightHazenWilliamsC" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialRightHazenC ) ) );
				field = AttributeNamed( "BankChannelType_LeftDarcyWeisbachE" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialLeftDarcyE ) ) );
				field = AttributeNamed( "BankChannelType_ChannelDarcyWeisbachE" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialChannelDarcyE ) ) );
				field = AttributeNamed( "BankChannelType_RightDarcyWeisbachE" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialRightDarcyE ) ) );
				field = AttributeNamed( "BankChannelType_LeftKuttersN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialLeftKuttersN ) ) );
				field = AttributeNamed( "BankChannelType_ChannelKuttersN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialChannelKuttersN ) ) );
				field = AttributeNamed( "BankChannelType_RightKuttersN" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ) );
				( FieldDefinitions[ FieldDefinitions.Count -1 ] as IFieldDefinition ).ExtraEditCommands.Add( new CommandItem( "EditRoughness", new SimpleCommand( SelectMaterialRightKuttersN ) ) );


				// The depth and flow roughness curve tables are added only when the product value
				// is neither 9 nor 15. The same values decide in AvailableRoughenssType whether
				// the matching roughness types are offered.
				if ( this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 9 && this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 15 )
				{
					field = AttributeNamed( "RoughnessDepthCurve" );
					// Each curve is shown as a nested table whose editor model type is passed in,
					// so the grid can open it as a collection.
					FieldDefinitions.Add( new CollectionDomainFieldDefinition( field.Name, typeof( RoughnessDepthCurveTableEditorModel ), this, NumericPresentationManager, field, field.Name, ( field as IEditField ).DefaultValue ) );
					field = AttributeNamed( "RoughnessFlowCurve" );
					FieldDefinitions.Add( new CollectionDomainFieldDefinition( field.Name, typeof( RoughnessFlowCurveTableEditorModel ), this, NumericPresentationManager, field, field.Name, ( field as IEditField ).DefaultValue ) );

					// The curve row counts are exposed as plain fields, with default 0, only while
					// a test unit is running.
					if ( TestUnitPermission.IsTestUnitRunning() )
					{
						IField countfield = ( ( ISupportElementManager ) Manager ).SupportElementField( "RoughnessDepthCurveCount" );
						FieldDefinitions.Add( new DomainFieldDefinition( this, countfield, countfield.Name, 0 ) );
						countfield = ( ( ISupportElementManager ) Manager ).SupportElementField( "RoughnessFlowCurveCount" );
						FieldDefinitions.Add( new DomainFieldDefinition( this, countfield, countfield.Name, 0 ) );
					}
				}
			}

			// The shape attribute gets two definitions. The first comes from the enumerated-field
			// factory and is the one users edit; the second, named "CatalogConduitShape2", is an
			// enumerated choice over the same attribute.
			field = AttributeNamed( "CatalogConduitShape" );
			IChoiceFieldDefinition cfdCatalogConduitShape = ChoiceFieldDefinitionFactory.New( field.Name, this, (IEnumeratedField)field);
			FieldDefinitions.Add(cfdCatalogConduitShape);

			( FieldDefinitions[ FieldDefinitions.Count -1 ] as FieldDefinitionBase ).ValueSet += new EventHandler( CatalogConduitElementEditorModel_CatalogConduitShape_ValueSet );
			FieldDefinitions.Add( new EnumeratedChoiceDomainFieldDefinition( this, field, field.Name + "2", ( field as IEditField ).DefaultValue, typeof( CatalogConduitShapeEnum ), "catalogconduitshape" ) );
				
			// Shape dimensions (rise, span, diameter, trapezoid widths and slopes, and other
			// section parameters) are all unitized fields with the formatter named by their field
			// type.
			IField fieldShape = null;
			fieldShape = AttributeNamed( "CatalogConduitRise" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "CatalogConduitSpan" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "CatalogConduitDiameter" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "TrapezoidalChannelType_BottomWidth" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "TrapezoidalChannelType_RightSideSlope" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "TrapezoidalChannelType_LeftSideSlope" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "RectRoundChannelType_RectBottomRadius" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "RectTriangleChannelType_RectTriangleTriangleHeight" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
			fieldShape = AttributeNamed( "PowerChannelType_PowerExponenet" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );

			// The closed irregular section is edited as a nested elevation and width table.
			field = AttributeNamed( "ElevationWidthCurve" );
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( field.Name, typeof( IrregularClosedSectionTableEditorModel ), this, NumericPresentationManager, field, field.Name, ( field as IEditField ).DefaultValue ) );

			field = AttributeNamed( "IrregularChannelCollection" );
			// Both definitions looked up here must already be in FieldDefinitions, which is why
			// roughness type and friction method are added earlier in this method. They are handed
			// to the irregular channel collection definition along with the application model.
			IBindingFieldDefinition selectField = FieldDefinitionNamed( "CatalogConduitRoughnessType" ) as IBindingFieldDefinition;
			IBindingFieldDefinition selectField2 = FieldDefinitionNamed( "FrictionMethodType" ) as IBindingFieldDefinition;
			CatalogConduitIrregularChannelCollectionFieldDefinition cfdeIrregularClosedSection= new CatalogConduitIrregularChannelCollectionFieldDefinition( field.Name, typeof( CatalogConduitIrregularChannelCollectionTableEditorModel ),
				this, ApplicationModel as IDomainApplicationModel, NumericPresentationManager, field, field.Name, selectField, selectField2, new CollectionEventArgs( ApplicationModel ) );
			FieldDefinitions.Add(cfdeIrregularClosedSection);

			// The open channel weighting method is an enumerated choice built by the same factory
			// as the shape.
			field = AttributeNamed( "OpenChannelWeightingMethod" );
			IChoiceFieldDefinition cfdOpenChannelWeightingMethod = ChoiceFieldDefinitionFactory.New( field.Name, this, (IEnumeratedField)field);
			FieldDefinitions.Add(cfdOpenChannelWeightingMethod);

			
			// Pipe arch and box dimensions are registered only when the product value is not 12,
			// the same condition as the roughness block above.
			if ( this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 12 )
			{
				fieldShape = AttributeNamed( "PipeArchType_FullArea" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "PipeArchType_BottomRadius" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "PipeArchType_BottomDistance" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "PipeArchType_CornerRadius" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "PipeArchType_TopRadius" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "BoxPipeType_BoxRise" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
				
				fieldShape = AttributeNamed( "BoxPipeType_BoxSpan" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldShape, fieldShape.Name, ( fieldShape as IEditField ).DefaultValue, NumericPresentationManager[ ( fieldShape as IDomainField ).FieldType.NumericFormatterName ] ) );
			}
		}
		#endregion

		#region Select Material Structure Methods

		/// <summary>
		/// Opens the material library dialog limited to the Manning's coefficient library tree. On
		/// OK with a selection, it copies that entry's Manning's coefficient into
		/// BankChannelType_LeftManningsN and commits. Every SelectMaterial method below follows
		/// this pattern and differs only in the target field and library field.
		/// </summary>
		protected void SelectMaterialLeftManningsN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			// Cancelling, or confirming with nothing selected, leaves the field unchanged and
			// skips Commit; the form is disposed in both cases.
			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				// The chosen element is read as an engineering reference, and its library fields
				// are read by the reference's own Id.
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;

				binding = BindingFieldDefinitionNamed( "BankChannelType_LeftManningsN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
				binding.Value = field.GetValue( material.Id );

				// Commit writes the new value to the element straight away instead of leaving it
				// in an open edit.
				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Kutter's n coefficient into the left bank Kutter's n field.
		/// </summary>
		protected void SelectMaterialLeftKuttersN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_LeftKuttersN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's roughness height into the left bank Darcy-Weisbach e field.
		/// </summary>
		protected void SelectMaterialLeftDarcyE()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_LeftDarcyWeisbachE" );
				IField field = material.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Hazen-Williams C coefficient into the left bank Hazen-Williams C
		/// field.
		/// </summary>
		protected void SelectMaterialLeftHazenC()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_LeftHazenWilliamsC" );
				IField field = material.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Manning's coefficient into the main channel Manning's n field.
		/// </summary>
		protected void SelectMaterialChannelManningsN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_ChannelManningsN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Kutter's n coefficient into the main channel Kutter's n field.
		/// </summary>
		protected void SelectMaterialChannelKuttersN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_ChannelKuttersN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's roughness height into the main channel Darcy-Weisbach e field.
		/// </summary>
		protected void SelectMaterialChannelDarcyE()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_ChannelDarcyWeisbachE" );
				IField field = material.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Hazen-Williams C coefficient into the main channel Hazen-Williams C
		/// field.
		/// </summary>
		protected void SelectMaterialChannelHazenC()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "BankChannelType_ChannelHazenWilliamsC" );
				IField field = material.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				

			ellf.Dispose();
		}


		/// <summary>
		/// Copies the library's Manning's coefficient into the right bank Manning's n field.
		/// </summary>
		protected void SelectMaterialRightManningsN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;

				binding = BindingFieldDefinitionNamed( "BankChannelType_RightManningsN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Kutter's n coefficient into the right bank Kutter's n field.
		/// </summary>
		protected void SelectMaterialRightKuttersN()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;

				binding = BindingFieldDefinitionNamed( "BankChannelType_RightKuttersN" );
				IField field = material.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's roughness height into the right bank Darcy-Weisbach e field.
		/// </summary>
		protected void SelectMaterialRightDarcyE()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;

				binding = BindingFieldDefinitionNamed( "BankChannelType_RightDarcyWeisbachE" );
				IField field = material.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				
			ellf.Dispose();
		}

		/// <summary>
		/// Copies the library's Hazen-Williams C coefficient into the right bank Hazen-Williams C
		/// field.
		/// </summary>
		protected void SelectMaterialRightHazenC()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;

				binding = BindingFieldDefinitionNamed( "BankChannelType_RightHazenWilliamsC" );
				IField field = material.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
				binding.Value = field.GetValue( material.Id );

				Commit();
			}				

			ellf.Dispose();
		}
		#endregion
			
		#region Editor Permission Properties

		/// <summary>
		/// Rows of this table can always be edited, added and removed; none of the three
		/// permissions depends on the element or the product.
		/// </summary>
		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}
		#endregion
		#region Open Channel Methods

		/// <summary>
		/// Shows the material library dialog centred on its parent. On OK with a selection, it
		/// writes the entry's label into CatalogConduit_Material and its four coefficients into the
		/// constant roughness fields, then commits once for all five values.
		/// </summary>
		private void SelectLibraryRoughness()
		{
			EngineeringLibrariesForm ellf = new StormSewerEngineeringLibrariesForm( ApplicationModel, true,"MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ManningsCoefficientTypeLibrary }, false );
			ellf.StartPosition = FormStartPosition.CenterParent;
			FormLibrary.ShowDialog( ellf, ApplicationModel.UserInterface.OwnerWindow, false);

			// fieldname and libraryname are reused for each pair in turn, so each block below
			// pairs one editor field with the library field it is filled from.
			string fieldname = string.Empty;
			string libraryname = string.Empty;

			if ( ellf.DialogResult == DialogResult.OK && ellf.SelectedEngineeringElement != null )
			{ 
				IEngineeringReference material = ellf.SelectedEngineeringElement as IEngineeringReference;
				IBindingFieldDefinition binding;
					

				binding = BindingFieldDefinitionNamed( "CatalogConduit_Material" );
				// The material column stores the library entry's label, not its id.
				IField field = material.EngineeringReferenceField("Label");
				binding.Value = field.GetValue( material.Id );

				// The four constant roughness definitions filled from here are registered only
				// when the product value is not 12.
				fieldname = "ConstantRoughnessType_ManningsN";
				libraryname = "MaterialLibraryManningsCoefficient";

				binding = BindingFieldDefinitionNamed( fieldname );
				field = material.EngineeringReferenceField(libraryname);
				binding.Value = field.GetValue( material.Id );

				fieldname = "ConstantRoughnessType_KuttersN";
				libraryname = "MaterialLibraryKuttersNCoefficient";

				binding = BindingFieldDefinitionNamed( fieldname );
				field = material.EngineeringReferenceField(libraryname);
				binding.Value = field.GetValue( material.Id );

				fieldname = "ConstantRoughnessType_DarcyWeisbachE";
				libraryname = "MaterialLibraryRoughnessHeight";

				binding = BindingFieldDefinitionNamed( fieldname );
				field = material.EngineeringReferenceField(libraryname);
				binding.Value = field.GetValue( material.Id );

				fieldname = "ConstantRoughnessType_HazenWilliamsC";
				libraryname = "MaterialLibraryHazenWilliamsCCoefficient";

				binding = BindingFieldDefinitionNamed( fieldname );
				field = material.EngineeringReferenceField(libraryname);
				binding.Value = field.GetValue( material.Id );

				// A single Commit after all five bindings are set writes them together, instead of
				// one commit per value.
				Commit();
			}
			ellf.Dispose();
		}

		/// <summary>
		/// Commits any pending change on the current row first, so that edits made before the
		/// command are written before the library values are bound and committed again.
		/// </summary>
		private void SelectMaterial()
		{
			Commit();
			SelectLibraryRoughness();
		}
		#endregion

		#region FieldDefinition Functions

		/// <summary>
		/// Lazy cache behind RoughnessTypeToLabelMap; null until the first read.
		/// </summary>
		Dictionary< CatalogConduit_ConduitRoughnessType, string> m_dicRoughnessTypeToLabelMap;

		/// <summary>
		/// Built once, on first access, with one localized label for each of the five roughness
		/// types. The labels are fixed at that point, and AvailableRoughenssType indexes the map
		/// with only these five keys.
		/// </summary>
		private Dictionary< CatalogConduit_ConduitRoughnessType, string > RoughnessTypeToLabelMap
		{
			get
			{
				if ( m_dicRoughnessTypeToLabelMap == null )
				{
					m_dicRoughnessTypeToLabelMap = new Dictionary<CatalogConduit_ConduitRoughnessType, string>( 5 );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.BankChannelRoughness, TextManager.Current[ "catalogconduitroughnesstype_bankchannelroughness" ] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.ConstantRoughness, TextManager.Current[ "catalogconduitroughnesstype_constantroughness" ] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.HorizontalSegment, TextManager.Current[ "catalogconduitroughnesstype_horizontalsegment" ] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.RoughnessDepth, TextManager.Current[ "catalogconduitroughnesstype_roughnessdepth" ] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.RoughnessFlow, TextManager.Current[ "catalogconduitroughnesstype_roughnessflow" ] );
				}

				return m_dicRoughnessTypeToLabelMap;
			}
		}

		/// <summary>
		/// Returns the same four friction method choices every time, whatever definition or row is
		/// passed. Stored values are 0 Manning's n, 1 Hazen-Williams C, 2 Darcy-Weisbach e and 3
		/// Kutter's n; the list's initial capacity of 2 simply grows.
		/// </summary>
		protected virtual IList HandleFrictionType(IFieldDefinition fd, int index)
		{
			IList al = new ArrayList( 2 );

			al.Add(new DictionaryEntryEx(TextManager.Current["FrictionMethodType_ManningsN"], 0));
			al.Add(new DictionaryEntryEx(TextManager.Current["FrictionMethodType_HazenWilliamsC"], 1));
			al.Add(new DictionaryEntryEx(TextManager.Current["FrictionMethodType_DarcyWeisbachE"], 2));
			al.Add(new DictionaryEntryEx(TextManager.Current["FrictionMethodType_KuttersN"], 3));

			return al;
		}

		/// <summary>
		/// Read-only delegate for the availability flag. It reads the given row's shape through the
		/// CatalogConduitShape definition and makes the flag read-only for six shapes (elliptical,
		/// circular, horseshoe, semicircular, egg and irregular channel); every other shape leaves
		/// it editable.
		/// </summary>
		private bool AvailableReadOnly( IFieldDefinition fd, int id )
		{
			IDomainFieldDefinition definition_shapeEnum = ( IDomainFieldDefinition ) FieldDefinitionNamed( "CatalogConduitShape" );
			CatalogConduitShapeEnum shape = ( CatalogConduitShapeEnum ) definition_shapeEnum.GetValue( id );

			if ( 
				shape == CatalogConduitShapeEnum.EllipticalPipe ||
				shape == CatalogConduitShapeEnum.CircularPipe ||
				shape == CatalogConduitShapeEnum.HorseshoePipe ||
				shape == CatalogConduitShapeEnum.SemiCircularPipe ||
				shape == CatalogConduitShapeEnum.EggPipe ||
				shape == CatalogConduitShapeEnum.IrregularChannel
				)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the left bank station choices from the station column of the irregular channel
		/// table now bound to the row. The choices are stations strictly below the bank value held
		/// in leftbankstation_d, or every station when that value is 0.
		/// </summary>
		private IList AvailableIrregularLeftBankStations( IFieldDefinition fieldDefinition, int elementId )
		{
			IList listAvailableIrregularLeftBankStations = new ArrayList();

			SelectableCollectionElementTableEditorModelBase selectableCollection_stationElevation = ( SelectableCollectionElementTableEditorModelBase ) ( FieldDefinitionNamed( "IrregularChannelCollection" ) as IBindingFieldDefinition ).Value;
			// The station field is set to work in the formatter's display unit, so the values read
			// below come back in the unit the user sees.
			ICollectionFieldListManager collectionFieldListManager_stationElevation = selectableCollection_stationElevation.CollectionFieldListManager;
			IUnitizedField unitizedField_stationOnStationElevation = ( IUnitizedField ) collectionFieldListManager_stationElevation.Field( "IrregularChannelCollection_Station" );
			NumericFormatter numericFormatter_stationOnStationElevation = NumericPresentationManager[ ( ( IDomainField ) unitizedField_stationOnStationElevation ).FieldType.NumericFormatterName ];
			
			unitizedField_stationOnStationElevation.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor( numericFormatter_stationOnStationElevation.DisplayUnit );
			Unit workingUnitStation = UnitConversionManager.Current.UnitAt( unitizedField_stationOnStationElevation.StorageUnitIndex );
			
			IBindingFieldDefinition bindingFieldDefinition_rightBankStation = ( IBindingFieldDefinition ) FieldDefinitionNamed( "IrregularChannelType_RightBankStation" );
			IBindingFieldDefinition bindingFieldDefinition_leftBankStation = ( IBindingFieldDefinition ) FieldDefinitionNamed( "IrregularChannelType_LeftBankStation" );
			IEditField editField_rightBankStation = ( IEditField ) ( ( DomainFieldDefinition ) bindingFieldDefinition_rightBankStation ).GetAttribute();
			IEditField editField_leftBankStation = ( IEditField ) ( ( DomainFieldDefinition ) bindingFieldDefinition_leftBankStation ).GetAttribute();
			// Each bank station is parsed from its field's value as a string, and the field's
			// default value is used when parsing fails. Each local is always reset together with
			// the field it was parsed from.
			double rightbankstation_d = StringLibrary.ParseDoubleAny( editField_leftBankStation.GetValue( elementId ).ToString(), ( double ) editField_leftBankStation.DefaultValue );
			double leftbankstation_d = StringLibrary.ParseDoubleAny( editField_rightBankStation.GetValue( elementId ).ToString(), ( double ) editField_rightBankStation.DefaultValue );
			
			IDictionary stationValues = unitizedField_stationOnStationElevation.GetValues();
			
			// With an empty station table, no field is touched and an empty list is returned.
			if ( stationValues.Count > 0 )
			{
				ArrayList stations = new ArrayList( stationValues.Count );
				bool leftBankStationFound = false;
				bool rightBankStationFound = false;
				for ( int index = 0; index < stationValues.Count; index++ )
				{
					double station = ( double ) unitizedField_stationOnStationElevation.GetValue( index );
					if ( !leftBankStationFound )
					{
						// Stations are matched by exact double equality; once a match is found,
						// the flag stays true for the rest of the loop.
						leftBankStationFound = station == leftbankstation_d;
					}
					if ( !rightBankStationFound )
					{
						rightBankStationFound = station == rightbankstation_d;
					}
					stations.Add( station );
				}
				// A bank value that matches no station is reset to 0, both in the local and in the
				// field it came from, so a choice delegate call can change stored data. Example:
				// stations 0, 10, 25, 40 and a value of 30 resets it to 0.
				if ( !leftBankStationFound )
				{
					leftbankstation_d = 0.0;
					editField_rightBankStation.SetValue( elementId, 0.0 );
				}
				if ( !rightBankStationFound )
				{
					rightbankstation_d = 0.0;
					editField_leftBankStation.SetValue( elementId, 0.0 );
				}
				stations.Sort();
				foreach ( double station in stations )
				{
					// With stations 0, 10, 25, 40 and leftbankstation_d 25, the list holds 0 and
					// 10. If it was reset to 0, all four stations are listed.
					if ( station < leftbankstation_d || leftbankstation_d == 0.0 )
					{
						string str = numericFormatter_stationOnStationElevation.StringFromDoubleUnit( station, numericFormatter_stationOnStationElevation.DisplayUnit );
						// Each entry shows the formatted station followed by a space and the
						// display unit label. The stored value is the formatted number alone,
						// marked as a key-type string entry.
						listAvailableIrregularLeftBankStations.Add( new DictionaryEntryEx( str + " " + numericFormatter_stationOnStationElevation.DisplayUnit.Label, numericFormatter_stationOnStationElevation.StringFromDoubleUnit( station, numericFormatter_stationOnStationElevation.DisplayUnit ), DictionaryEntryExStringType.Key ) );
					}
				}
			}
			return listAvailableIrregularLeftBankStations;
		}

		/// <summary>
		/// Builds the roughness type choices for the row's shape and may rewrite the current
		/// roughness type when it no longer fits. The shape is read through the binding's Value
		/// rather than by elementId.
		/// </summary>
		private IList AvailableRoughenssType( IFieldDefinition fieldDefinition, int elementId )
		{
			IList roughnessList = new ArrayList( 3 );

			IBindingFieldDefinition roughnessType = BindingFieldDefinitionNamed( "CatalogConduitRoughnessType" );
			
			object shapeValue = BindingFieldDefinitionNamed( "CatalogConduitShape" ).Value;
			// A missing shape value is treated as an elliptical pipe, so the non-irregular branch
			// below handles it.
			if ( shapeValue == null )
			{
				shapeValue = CatalogConduitShapeEnum.EllipticalPipe;
			}

			// Irregular channels always offer bank-channel, constant and horizontal-segment
			// roughness.
			if ( ( CatalogConduitShapeEnum ) shapeValue == CatalogConduitShapeEnum.IrregularChannel )
			{
				roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.BankChannelRoughness ], ( int ) CatalogConduit_ConduitRoughnessType.BankChannelRoughness ) );
				roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.ConstantRoughness ], ( int ) CatalogConduit_ConduitRoughnessType.ConstantRoughness ) );
				roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.HorizontalSegment ], ( int ) CatalogConduit_ConduitRoughnessType.HorizontalSegment ) );
			
				// Depth and flow roughness are offered in full when the product value is neither 9
				// nor 15, the same condition under which their curve tables are registered.
				if ( this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 9 &&
					this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != 15 )
				{
					roughnessList.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessDepth], ( int ) CatalogConduit_ConduitRoughnessType.RoughnessDepth));
					roughnessList.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessFlow], ( int ) CatalogConduit_ConduitRoughnessType.RoughnessFlow));
				}
				else if ( roughnessType.Value != null && ( CatalogConduit_ConduitRoughnessType ) roughnessType.Value == CatalogConduit_ConduitRoughnessType.RoughnessDepth )
				{
					roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.RoughnessDepth ], ( int ) CatalogConduit_ConduitRoughnessType.RoughnessDepth ) );
				}
				else if ( roughnessType.Value != null && ( CatalogConduit_ConduitRoughnessType ) roughnessType.Value == CatalogConduit_ConduitRoughnessType.RoughnessFlow )
				{
					roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.RoughnessFlow ], ( int ) CatalogConduit_ConduitRoughnessType.RoughnessFlow ) );
				}

				// Any current value outside the five known roughness types is replaced with
				// constant roughness. The value is assigned as an int, the same form the choice
				// list stores.
				if ( roughnessType.Value != null
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.BankChannelRoughness
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.ConstantRoughness
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.HorizontalSegment
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.RoughnessDepth
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.RoughnessFlow )
				{
					roughnessType.Value = ( int ) CatalogConduit_ConduitRoughnessType.ConstantRoughness;
				}
			}
			else
			{
				// Non-irregular shapes offer only constant roughness. A current depth or flow
				// roughness is kept without being listed, and any other value, such as
				// bank-channel, is reset to constant.
				roughnessList.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[ CatalogConduit_ConduitRoughnessType.ConstantRoughness ], ( int ) CatalogConduit_ConduitRoughnessType.ConstantRoughness ) );

				if ( roughnessType.Value != null
					&&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.ConstantRoughness &&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.RoughnessDepth &&
					( CatalogConduit_ConduitRoughnessType ) roughnessType.Value != CatalogConduit_ConduitRoughnessType.RoughnessFlow )
				{
					roughnessType.Value = ( int ) CatalogConduit_ConduitRoughnessType.ConstantRoughness;
				}

			}
			return roughnessList;
			
		}

		/// <summary>
		/// Builds the right bank station choices from the same table and in the same way as the
		/// left bank list, including resetting unmatched bank values to 0. The difference is the
		/// filter: it keeps stations strictly above the value in rightbankstation_d.
		/// </summary>
		private IList AvailableIrregularRightBankStations( IFieldDefinition fieldDefinition, int elementId )
		{
			IList listAvailableIrregularRightBankStations = new ArrayList();

			SelectableCollectionElementTableEditorModelBase selectableCollection_stationElevation = ( SelectableCollectionElementTableEditorModelBase ) ( FieldDefinitionNamed( "IrregularChannelCollection" ) as IBindingFieldDefinition ).Value;
			ICollectionFieldListManager collectionFieldListManager_stationElevation = selectableCollection_stationElevation.CollectionFieldListManager;
			IUnitizedField unitizedField_stationOnStationElevation = ( IUnitizedField ) collectionFieldListManager_stationElevation.Field( "IrregularChannelCollection_Station" );
			NumericFormatter numericFormatter_stationOnStationElevation = NumericPresentationManager[ ( ( IDomainField ) unitizedField_stationOnStationElevation ).FieldType.NumericFormatterName ];
			
			unitizedField_stationOnStationElevation.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor( numericFormatter_stationOnStationElevation.DisplayUnit );
			Unit workingUnitStation = UnitConversionManager.Current.UnitAt( unitizedField_stationOnStationElevation.StorageUnitIndex );
			
			IBindingFieldDefinition bindingFieldDefinition_rightBankStation = ( IBindingFieldDefinition ) FieldDefinitionNamed( "IrregularChannelType_RightBankStation" );
			IBindingFieldDefinition bindingFieldDefinition_leftBankStation = ( IBindingFieldDefinition ) FieldDefinitionNamed( "IrregularChannelType_LeftBankStation" );
			IEditField editField_rightBankStation = ( IEditField ) ( ( DomainFieldDefinition ) bindingFieldDefinition_rightBankStation ).GetAttribute();
			IEditField editField_leftBankStation = ( IEditField ) ( ( DomainFieldDefinition ) bindingFieldDefinition_leftBankStation ).GetAttribute();
			// As in the left bank method, each local is reset together with the field it was
			// parsed from.
			double rightbankstation_d = StringLibrary.ParseDoubleAny( editField_leftBankStation.GetValue( elementId ).ToString(), ( double ) editField_leftBankStation.DefaultValue );
			double leftbankstation_d = StringLibrary.ParseDoubleAny( editField_rightBankStation.GetValue( elementId ).ToString(), ( double ) editField_rightBankStation.DefaultValue );
			
			IDictionary stationValues = unitizedField_stationOnStationElevation.GetValues();
			
			if ( stationValues.Count > 0 )
			{
				ArrayList stations = new ArrayList( stationValues.Count );
				bool leftBankStationFound = false;
				bool rightBankStationFound = false;
				for ( int index = 0; index < stationValues.Count; index++ )
				{
					double station = ( double ) unitizedField_stationOnStationElevation.GetValue( index );
					if ( !leftBankStationFound )
					{
						leftBankStationFound = station == leftbankstation_d;
					}
					if ( !rightBankStationFound )
					{
						rightBankStationFound = station == rightbankstation_d;
					}
					stations.Add( station );
				}
				if ( !leftBankStationFound )
				{
					leftbankstation_d = 0.0;
					editField_rightBankStation.SetValue( elementId, 0.0 );
				}
				if ( !rightBankStationFound )
				{
					rightbankstation_d = 0.0;
					editField_leftBankStation.SetValue( elementId, 0.0 );
				}
				stations.Sort();
				foreach ( double station in stations )
				{
					// With stations 0, 10, 25, 40 and rightbankstation_d 10, the list holds 25 and
					// 40. After a reset to 0 it holds 10, 25 and 40, because a station of exactly
					// 0 fails the strict comparison.
					if ( station > rightbankstation_d )
					{
						string str = numericFormatter_stationOnStationElevation.StringFromDoubleUnit( station, numericFormatter_stationOnStationElevation.DisplayUnit );
						listAvailableIrregularRightBankStations.Add( new DictionaryEntryEx( str + " " + numericFormatter_stationOnStationElevation.DisplayUnit.Label, numericFormatter_stationOnStationElevation.StringFromDoubleUnit( station, numericFormatter_stationOnStationElevation.DisplayUnit ), DictionaryEntryExStringType.Key ) );
					}
				}
			}
			return listAvailableIrregularRightBankStations;
		}

		/// <summary>
		/// Copies the edited shape into the "CatalogConduitShape2" definition so the two columns
		/// over the same attribute stay equal.
		/// </summary>
		private void CatalogConduitElementEditorModel_CatalogConduitShape_ValueSet(object sender, EventArgs e)
		{
			IBindingFieldDefinition field1 = FieldDefinitionNamed("CatalogConduitShape") as IBindingFieldDefinition;
			IBindingFieldDefinition field2 = FieldDefinitionNamed("CatalogConduitShape2") as IBindingFieldDefinition;
			
			field2.Value = field1.Value;
		}

		private void CatalogConduitElementEditorModel_ValueSet(object sender, EventArgs e)
		{
			// Returns at once when the IrregularChannelCollection definition has not been
			// registered, so the casts below only run once it exists.
			if ( FieldDefinitionNamed( "IrregularChannelCollection" ) == null )
			{
				return;
			}

			CatalogConduitIrregularChannelCollectionFieldDefinition sfd = (CatalogConduitIrregularChannelCollectionFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection");
			CatalogConduitIrregularChannelCollectionTableEditorModel teb = (CatalogConduitIrregularChannelCollectionTableEditorModel)sfd.TableEditorModel;

			object item = BindingFieldDefinitionNamed("CatalogConduitRoughnessType").Value;
		}

		#endregion

		/// <summary>
		/// Commits right after a roughness type or friction method value is set, so choices that
		/// depend on it see the stored value.
		/// </summary>
		private void FieldDefinition_ValueSet(object sender, EventArgs e)
		{
			// If Commit itself raises another value set, the flag is already true and that nested
			// call returns without committing again.
			if (m_boolCommitting == false)
			{
				m_boolCommitting = true;

				try
				{
					Commit();
				}
				finally
				{
					// Reset in finally, so a Commit that throws does not leave later value sets
					// unable to commit.
					m_boolCommitting = false;
				}
			}
		}
	}
}
