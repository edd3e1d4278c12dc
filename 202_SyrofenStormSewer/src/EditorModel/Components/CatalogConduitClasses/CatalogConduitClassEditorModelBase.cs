/*
 * Backs the tabular and property editing of catalog conduit class elements. It registers the
 * editable field definitions (general data, roughness, cross-section dimensions, irregular-channel
 * stations and class sizes), builds choice lists from the current element's values, and copies
 * coefficients picked from the material library into roughness fields. InitializeFieldDefinitions
 * wires up delegates and event handlers that the field-definition machinery calls back later, and
 * those callbacks find other definitions by name, so every name a callback uses must match a name
 * registered there. Edits reach storage through Commit, which is called by the library-selection
 * commands and by the ValueSet handler; that handler uses m_boolCommitting so a commit cannot
 * re-enter itself. ImportFromLibrary creates an element from a library reference and, unless
 * IsBatchImport is set, moves the current position to it, while EndEdit records in m_boolIsDirty
 * whether any edit changed something.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.EditorModel.Domain;

using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Support.Support;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;
using Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.Adapting;


namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
	/// <summary>
	/// Editor model for catalog conduit classes that also implements IReportEditorModelEx, for
	/// which it supplies no result sections. Many members override the graphical support-element
	/// base, which owns the element id list, the current Position and the begin/end edit cycle used
	/// throughout this class.
	/// </summary>
	[TypeConverter( typeof( ElementEditorModelTypeConverter ) )]
	public class CatalogConduitClassEditorModelBase : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{
		#region Fields

		/// <summary>
		/// Set to true in EndEdit when the edit being closed modified something. Nothing in this
		/// class sets it back to false, so once true it stays true for the life of the instance.
		/// </summary>
		private bool m_boolIsDirty = false;
		/// <summary>
		/// Backing store for FrictionMethod. The default 0 matches the value that
		/// HandleFrictionType pairs with its Manning's N label.
		/// </summary>
		private int m_intFrictionMethod = 0; // Defaults to Manning's N equation

		/// <summary>
		/// When true, ImportFromLibrary leaves Position alone after adding an element, so a run of
		/// imports does not move the current row once per import.
		/// </summary>
		private bool m_boolIsBatchImport = false;
		/// <summary>
		/// Re-entrancy guard for FieldDefinition_ValueSet. It is true only while that handler's
		/// Commit call is running.
		/// </summary>
		private bool m_boolCommitting = false;

		/// <summary>
		/// Filled lazily by RoughnessTypeToLabelMap on first access and null until then.
		/// </summary>
		private Dictionary<CatalogConduit_ConduitRoughnessType, string> m_dicRoughnessTypeToLabelMap;

		#endregion

        #region Constructor

		/// <summary>
		/// The base constructor runs first, and afterwards the IrregularChannelCollection
		/// definition must already be registered. The lookup result is cast and used directly, so a
		/// missing definition makes the assignment throw. The application model passed in is cast
		/// to IDomainApplicationModel, so the object supplied must implement that interface.
		/// </summary>
		public CatalogConduitClassEditorModelBase( string aname, int elementTypeID, IModelingElementManager amanager, 
			NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager,
            IApplicationModel applicationmodel )
            : base( aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel )
		{
			( (IrregularChannelStationElevationCollectionFieldDefinitionBase)FieldDefinitionNamed( "IrregularChannelCollection" ) ).DomainApplicationModel = (IDomainApplicationModel)applicationmodel;
		}

		#endregion

		#region Method - Dispose

		/// <summary>
		/// Holds no resources of its own, so disposal is left entirely to the base class.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#region Method - ApplySortFilter

		/// <summary>
		/// Rebuilds the row list from every element id the manager holds, taking the rows as the
		/// manager lists them rather than narrowing them here. The selection is cleared because
		/// previously selected ids may be gone or may now sit at other positions. The base
		/// implementation then runs against the refreshed list, so ElementIds must be replaced
		/// before the base call.
		/// </summary>
		public override void ApplySortFilter()
		{
			InitializeElementIds();

			ElementIds = Manager.ElementIDs();
			SelectedIds = null;

            base.ApplySortFilter();
		}

        #endregion

        #region Method - SetPositionById

        /// <summary>
		/// Set the property EditorModel.Position according to element Id. Use this function when you need to sychronize
		/// C# object with other graphical representations like grids.
		/// </summary>
		/// <param name="aintID">The Id of the element which be to set as current element</param>
		public void SetPositionById( int aintID )
		{
			// Linear scan over ElementIds with no early exit. If the id appears more than once,
			// the last matching index wins; if it is absent, Position keeps its old value.
			for( int i = 0; i < ElementIds.Count; i++ )
			{
				if( ElementIds[i] == aintID )
				{
					Position = i;
				}
			}
		}

        #endregion

        #region Method - EndEdit
		/// <summary>
		/// The modification check runs before base.EndEdit so it sees the edit that is being
		/// closed. Only a modifying edit sets the dirty flag, and a later unmodified edit does not
		/// clear it.
		/// </summary>
		public override void EndEdit()
		{			
			if (IsEditStatusModified())
			{
				m_boolIsDirty = true;
			}
			base.EndEdit();
		}
		#endregion

        #region Method - FullRefresh

		public void FullRefresh()
		{
			// Raises a reset with an empty item list, which tells listeners to reload every row
			// rather than particular positions.
			OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
		}

        #endregion

        #region Method - ImportFromLibrary

		/// <summary>
		/// Adds one element and fills it from the library reference. The order matters: the row is
		/// created, its element is filled through SynchronizeFrom, the edit is closed and reopened,
		/// and listeners are told the row changed. Only then is the synchronizing flag cleared and
		/// Position moved.
		/// </summary>
		public override void ImportFromLibrary( IEngineeringReference aengineeringreference )
		{
            // Stays raised for the whole import and is lowered again after the change
            // notification.
            IsSynchronizing = true;

			// AddNew returns the row position of the new element, and ElementIdAt maps that
			// position to the element id the manager uses.
			int intPosition = AddNew();
			int intElementId = ElementIdAt( intPosition );

			ISupportElement soupelement = (ISupportElement)Manager.Element( intElementId );
			// Copies the library reference's values into the new element through the
			// support-element interface.
			soupelement.SynchronizeFrom( aengineeringreference );

			// Closing the edit commits the new row and lets EndEdit update the dirty flag.
			// BeginEdit then reopens an edit so the model returns to its editing state.
			EndEdit();
			BeginEdit();

			// The change notification names only the new row's position, as a single-item list.
			IList alist = new ArrayList( 1 );
			alist.Add( intPosition );
			OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsModified, alist ) );

            IsSynchronizing = false;

            if (!IsBatchImport)
            {
                // Setting -1 first makes the next assignment a real change even when intPosition
                // was already the current position, so position-change handling runs for the
                // imported row. This step is skipped during batch imports.
                Position = -1;
                Position = intPosition;
            }
		}

        #endregion

        #region Method - NewElementResultsReportSection

		/// <summary>
		/// Catalog conduit classes have no results to report, so the ids are ignored and an empty
		/// section collection is returned on every call.
		/// </summary>
		public override ReportSectionCollection NewElementResultsReportSection( HmIDCollection ids )
		{
			return new ReportSectionCollection();
		}

        #endregion

        #region Overrides

        #region Properties

        /// <summary>
        /// Extends the base map with the key CatalogConduitShape2, which points at the same
        /// underlying CatalogConduitShape field. This alias matches the name of the second shape
        /// definition, which is the field name plus "2". Because of the Contains check, the entry
        /// is written only once, and any existing entry under that key is kept.
        /// </summary>
        public override IDictionary FieldIDToFieldMap
        {
            get
            {
                IDictionary idictionaryResult = base.FieldIDToFieldMap;

                if( !idictionaryResult.Contains( "CatalogConduitShape2" ) )
                {
                    idictionaryResult["CatalogConduitShape2"] = SupportElementField( "CatalogConduitShape" );
                }

                return idictionaryResult;
            }
        }

        /// <summary>
        /// Get or set the friction method. 
        /// </summary>
        public int FrictionMethod
        {
            // Plain storage with no range check. HandleFrictionType offers the values 0 to 3.
            get { return m_intFrictionMethod; }
            set { m_intFrictionMethod = value; }
        }

        /// <summary>
        /// Get or set if Import in batch. 
        /// </summary>
        public bool IsBatchImport
        {
            // Set by callers around a series of ImportFromLibrary calls. It only decides whether
            // each import moves Position.
            get { return m_boolIsBatchImport; }
            set { m_boolIsBatchImport = value; }
        }

        /// <summary>
        /// Read-only view of the flag set in EndEdit.
        /// </summary>
        public bool IsDirty
        {
            get { return m_boolIsDirty; }
        }

        #endregion
				
		#region Method - NextElementLabel
		/// <summary>
		/// Builds the label for a new element from the localized "CatalogConduit" text together
		/// with the element manager.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel( TextManager.Current["CatalogConduit"], Manager );
		}
		#endregion

		#region Method - InitializeFieldDefinitions

		/// <summary>
		/// Registers the field definitions in a fixed order that the code depends on. The
		/// irregular-channel collection definition looks up CatalogConduitRoughnessType and
		/// FrictionMethodType by name, so both must be added before it. The constructor then needs
		/// IrregularChannelCollection to exist. Several groups are added only under conditions
		/// (dataset alternative type, product type, test-unit mode), so the set of definitions can
		/// differ between runs, and lookups by name elsewhere can meet absent definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			#region General Category

            IField fieldLocal;
			// The element id is shown as a read-only field with default 0. The cast on the last
			// added entry sets ReadOnly on that definition.
			IField field = Manager.ModelingElementField( "ElementID" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 0 ) );
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			FieldDefinitions.Add( NewLabelFieldDefinition( this ) );
			FieldDefinitions.Add( NewNotesFieldDefinition( this ) );

			// Available-for-design is registered only when the dataset type reports alternative
			// type 41. Its read-only state is decided per element by AvailableReadOnly, based on
			// the element's shape.
			if( Manager.DomainDataSet.DomainDataSetType().AlternativeTypeExists( 41 ) )
			{
				fieldLocal = SupportElementField( "CatalogConduit_AvailableForDesign" );
				FieldDefinitions.Add( new DomainFieldDefinition( this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue ) );	
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate( this.AvailableReadOnly );
			}

			// Roughness type is a pick-only choice. Its choices come from AvailableRoughenssType
			// each time they are requested, and any value that is set commits through
			// FieldDefinition_ValueSet.
			fieldLocal = AttributeNamed( "CatalogConduitRoughnessType" );
			ChoiceDomainFieldDefinition itemChoiceLocal = new ChoiceDomainFieldDefinition( this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue );
			itemChoiceLocal.PickOnly = true;
			// The choice delegates return DictionaryEntryEx items: Key is the text shown and Value
			// is what gets stored.
			itemChoiceLocal.ChoiceDisplayMember = "Key";
			itemChoiceLocal.ChoiceValueMember = "Value";
			itemChoiceLocal.ChoicesDelegate = new ChoicesDelegate( this.AvailableRoughenssType );
			itemChoiceLocal.ValueSet += new EventHandler( this.FieldDefinition_ValueSet );
			FieldDefinitions.Add( itemChoiceLocal );
			
			// The material field gets an extra command, labelled with the localized
			// SelectManningsN text, that runs SelectMaterial.
			fieldLocal = AttributeNamed( "CatalogConduit_Material" );
			FieldDefinitions.Add( new DomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue ) );
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ExtraEditCommands.Add( new CommandItem( TextManager.Current["SelectManningsN"], new SimpleCommand( new CommandDelegate( this.SelectMaterial ) ) ) );

            #region Irregular Channel

			// Bank stations are unitized choices built from the field's storage unit and its
			// numeric formatter. The left bank's list comes from
			// AvailableIrregularLeftBankStations and the right bank's from
			// AvailableIrregularRightBankStations.
			fieldLocal = AttributeNamed( "IrregularChannelType_LeftBankStation" );
			itemChoiceLocal = new StationUnitizedChoiceDomainFieldDefinition( this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue, 
                UnitConversionManager.Current.UnitAt( ((IUnitizedField)fieldLocal).StorageUnitIndex ), NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName] );
			itemChoiceLocal.PickOnly = true;
			itemChoiceLocal.ChoiceDisplayMember = "Key";
			itemChoiceLocal.ChoiceValueMember = "Value";
			itemChoiceLocal.ChoicesDelegate = new ChoicesDelegate( this.AvailableIrregularLeftBankStations );
			FieldDefinitions.Add( itemChoiceLocal );

			fieldLocal = AttributeNamed( "IrregularChannelType_RightBankStation" );
			itemChoiceLocal = new StationUnitizedChoiceDomainFieldDefinition( this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue, 
                UnitConversionManager.Current.UnitAt( ((IUnitizedField)fieldLocal).StorageUnitIndex ), NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName] );
			itemChoiceLocal.PickOnly = true;
			itemChoiceLocal.ChoiceDisplayMember = "Key";
			itemChoiceLocal.ChoiceValueMember = "Value";
			itemChoiceLocal.ChoicesDelegate = new ChoicesDelegate( this.AvailableIrregularRightBankStations );
			FieldDefinitions.Add( itemChoiceLocal );
             #endregion

			#endregion
			
			#region Manning's N
			// Friction method uses a field definition built here rather than one looked up on the
			// element, with default 0. Its four choices come from HandleFrictionType, and setting
			// a value commits through FieldDefinition_ValueSet.
			fieldLocal = new FrictionMethodTypeFieldDefinition( "FrictionMethodType", TextManager.Current["FrictionMethodType"],
				"FrictionMethodTypeCategory", 0, Project.DomainDataSet );
			FieldDefinitions.Add( new ChoiceDomainFieldDefinition( this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue ) );
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = new ChoicesDelegate( this.HandleFrictionType );
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ValueSet += new EventHandler( this.FieldDefinition_ValueSet );

            // The constant-roughness values, the per-bank roughness values and the roughness curve
            // tables are registered for every product type except the one excluded here.
            if (Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProductType.Pond_Pak_5i)
            {
                // One constant value per friction method: Manning's N, Kutter's N, Darcy-Weisbach
                // e and Hazen-Williams C.
                fieldLocal = AttributeNamed("ConstantRoughnessType_ManningsN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));

                fieldLocal = AttributeNamed("ConstantRoughnessType_KuttersN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));

                fieldLocal = AttributeNamed("ConstantRoughnessType_DarcyWeisbachE");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));

                fieldLocal = AttributeNamed("ConstantRoughnessType_HazenWilliamsC");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));

                // Twelve bank-channel fields follow: left bank, main channel and right bank for
                // each of the four friction methods. Each gets an EditRoughness command that runs
                // the matching SelectMaterial method, which copies one library coefficient into
                // that field only.
                fieldLocal = AttributeNamed("BankChannelType_LeftManningsN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialLeftManningsN))));

                fieldLocal = AttributeNamed("BankChannelType_ChannelManningsN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialChannelManningsN))));

                fieldLocal = AttributeNamed("BankChannelType_RightManningsN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialRightManningsN))));

                fieldLocal = AttributeNamed("BankChannelType_LeftHazenWilliamsC");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialLeftHazenC))));

                fieldLocal = AttributeNamed("BankChannelType_ChannelHazenWilliamsC");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialChannelHazenC))));

                fieldLocal = AttributeNamed("BankChannelType_RightHazenWilliamsC");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialRightHazenC))));

                fieldLocal = AttributeNamed("BankChannelType_LeftDarcyWeisbachE");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialLeftDarcyE))));

                fieldLocal = AttributeNamed("BankChannelType_ChannelDarcyWeisbachE");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialChannelDarcyE))));

                fieldLocal = AttributeNamed("BankChannelType_RightDarcyWeisbachE");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialRightDarcyE))));

                fieldLocal = AttributeNamed("BankChannelType_LeftKuttersN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialLeftKuttersN))));

                fieldLocal = AttributeNamed("BankChannelType_ChannelKuttersN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialChannelKuttersN))));

                fieldLocal = AttributeNamed("BankChannelType_RightKuttersN");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldLocal, fieldLocal.Name, ((IEditField)fieldLocal).DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldLocal).FieldType.NumericFormatterName]));
                ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditRoughness", new SimpleCommand(new CommandDelegate(this.SelectMaterialRightKuttersN))));

                // Depth-based and flow-based roughness curves are edited as nested tables, each
                // with its own table editor model type.
                fieldLocal = AttributeNamed("RoughnessDepthCurve");
                FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldLocal.Name, typeof(RoughnessDepthCurveTableEditorModel), this, this.NumericPresentationManager,
                    fieldLocal, fieldLocal.Name, (fieldLocal as IEditField).DefaultValue));

                fieldLocal = AttributeNamed("RoughnessFlowCurve");
                FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldLocal.Name, typeof(RoughnessFlowCurveTableEditorModel), this, this.NumericPresentationManager,
                    fieldLocal, fieldLocal.Name, (fieldLocal as IEditField).DefaultValue));

                //for runtime data access
                if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                {
                    // Only while a test unit is running, the row counts of the two curves are
                    // exposed as extra fields with default 0.
                    IField counter = ((ISupportElementManager)Manager).SupportElementField("RoughnessDepthCurveCount");
                    FieldDefinitions.Add(new DomainFieldDefinition(this, counter, counter.Name, 0));

                    counter = ((ISupportElementManager)Manager).SupportElementField("RoughnessFlowCurveCount");
                    FieldDefinitions.Add(new DomainFieldDefinition(this, counter, counter.Name, 0));
                }
            }
			#endregion

			#region Closed Conduit Section
			
			// Shape is registered twice over the same attribute: once through the choice factory
			// under the field's own name, and once as an enumerated choice under that name plus
			// "2". The ValueSet handler on the first copies its value into the second, so both
			// show the same shape.
			fieldLocal = AttributeNamed( "CatalogConduitShape" );
			IChoiceFieldDefinition shapefield = ChoiceFieldDefinitionFactory.New( fieldLocal.Name, this, (IEnumeratedField)fieldLocal );
			FieldDefinitions.Add( shapefield );
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler( CatalogConduitElementEditorModel_CatalogConduitShape_ValueSet );

			// The second shape definition takes its values from CatalogConduitShapeEnum, and its
			// name matches the alias key that FieldIDToFieldMap adds.
			FieldDefinitions.Add( new EnumeratedChoiceDomainFieldDefinition( this, fieldLocal, fieldLocal.Name + "2", ((IEditField)fieldLocal).DefaultValue,
				typeof( CatalogConduitShapeEnum ), "catalogconduitshape") );

			// Box
			IEditField fieldl = null;
			// Dimension fields follow, one unitized definition per shape parameter, each formatted
			// with the numeric formatter named by its field type.
			fieldl = AttributeNamed( "CatalogConduitRise" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );
			
			fieldl = AttributeNamed( "CatalogConduitSpan" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			// Circular
			fieldl = AttributeNamed( "CatalogConduitDiameter" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			// Trapezoidal
			fieldl = AttributeNamed( "TrapezoidalChannelType_BottomWidth" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			fieldl = AttributeNamed( "TrapezoidalChannelType_RightSideSlope" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			fieldl = AttributeNamed( "TrapezoidalChannelType_LeftSideSlope" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );
			
			// RectBottomRadius
			fieldl = AttributeNamed( "RectRoundChannelType_RectBottomRadius" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			// Rect-Triangle
			fieldl = AttributeNamed( "RectTriangleChannelType_RectTriangleTriangleHeight" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );

			// Power Channel
			fieldl = AttributeNamed( "PowerChannelType_PowerExponenet" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fieldl, fieldl.Name, fieldl.DefaultValue,
				NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName] ) );
					
			// Irregular
			fieldLocal = AttributeNamed( "ElevationWidthCurve" );
			// The irregular closed section is edited as an elevation-width table.
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( fieldLocal.Name, typeof( IrregularClosedSectionTableEditorModel ), this, 
				this.NumericPresentationManager, fieldLocal, fieldLocal.Name, (fieldLocal as IEditField).DefaultValue ) );
			
			#region Irregular Channel

			// The irregular-channel station table receives the roughness-type and friction-method
			// definitions found just above, so it can read those settings. Both lookups rely on
			// those definitions having been added earlier in this method.
			fieldLocal = AttributeNamed( "IrregularChannelCollection" );
			IBindingFieldDefinition roughnessTypeFieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( "CatalogConduitRoughnessType" );
			IBindingFieldDefinition frictionMethodFieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( "FrictionMethodType" );
			CatalogConduitIrregularChannelCollectionFieldDefinition irregularChannelStationElevationFieldDefinition = 
				new CatalogConduitIrregularChannelCollectionFieldDefinition( fieldLocal.Name, typeof( CatalogConduitIrregularChannelCollectionTableEditorModel ),
				this, (IDomainApplicationModel)this.ApplicationModel, this.NumericPresentationManager, fieldLocal, fieldLocal.Name, roughnessTypeFieldDefinition, frictionMethodFieldDefinition,
				new CollectionEventArgs( this.ApplicationModel ) );
			FieldDefinitions.Add( irregularChannelStationElevationFieldDefinition );		
		
			#endregion
			
			// Weighting method is an enumerated choice built by the factory.
			fieldLocal = AttributeNamed("OpenChannelWeightingMethod");
			IChoiceFieldDefinition itemChoiceLocal2 = ChoiceFieldDefinitionFactory.New(fieldLocal.Name, this, (IEnumeratedField)fieldLocal );
			FieldDefinitions.Add(itemChoiceLocal2);
			#endregion

			if (Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProductType.Pond_Pak_5i)
            {
                // Pipe-arch and box-pipe dimensions use the same product-type condition as the
                // roughness fields.
                fieldl = AttributeNamed("PipeArchType_FullArea");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("PipeArchType_BottomRadius");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("PipeArchType_BottomDistance");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("PipeArchType_CornerRadius");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("PipeArchType_TopRadius");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("BoxPipeType_BoxRise");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));

                fieldl = AttributeNamed("BoxPipeType_BoxSpan");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldl, fieldl.Name, fieldl.DefaultValue,
                    NumericPresentationManager[((IDomainField)fieldl).FieldType.NumericFormatterName]));
            }

			#region Class Size
			
			// The class-size table gets arguments holding the application model and a delegate
			// that reads ElementId when invoked. The table therefore follows whichever element is
			// current at that moment, not the one that was current at registration.
			fieldLocal = SupportElementField( "ClassSizeCollection" );
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( fieldLocal.Name, typeof( ClassSizeCollectionEditorModel ), this,
				this.NumericPresentationManager, fieldLocal, new ClassSizeCollectionArguments( Project.ProjectManager.ApplicationModel, new ElementIdDelegate( () => ElementId ) ) ) );	
			#endregion
		}
		#endregion

		/// <summary>
		/// Opens the material library modally, filtered to materials. On OK with a selected item,
		/// it copies that material's Manning's coefficient into the left-bank Manning's N field and
		/// commits. On cancel or with no selection nothing is written, and the form is disposed in
		/// both cases. The SelectMaterial methods below repeat this pattern, each with its own
		/// target field and library field.
		/// </summary>
		protected void SelectMaterialLeftManningsN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 // The selected element is treated as an engineering reference, and its Id is the
				 // key used to read the library field value.
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_LeftManningsN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryManningsCoefficient" );
				// Setting Value on the binding definition changes the element being edited, and
				// Commit then stores the change.
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Kutter's N coefficient into the left-bank Kutter's N
		/// field.
		/// </summary>
		protected void SelectMaterialLeftKuttersN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_LeftKuttersN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryKuttersNCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow. For Darcy-Weisbach e, the library roughness height is written to the
		/// left-bank field.
		/// </summary>
		protected void SelectMaterialLeftDarcyE()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_LeftDarcyWeisbachE" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryRoughnessHeight" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Hazen-Williams C coefficient into the left-bank field.
		/// </summary>
		protected void SelectMaterialLeftHazenC()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_LeftHazenWilliamsC" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryHazenWilliamsCCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}
		
		/// <summary>
		/// Same flow, writing the library Manning's coefficient into the main-channel field.
		/// </summary>
		protected void SelectMaterialChannelManningsN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;

				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_ChannelManningsN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryManningsCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Kutter's N coefficient into the main-channel field.
		/// </summary>
		protected void SelectMaterialChannelKuttersN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;

				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_ChannelKuttersN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryKuttersNCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library roughness height into the main-channel Darcy-Weisbach e
		/// field.
		/// </summary>
		protected void SelectMaterialChannelDarcyE()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;

				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_ChannelDarcyWeisbachE" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryRoughnessHeight" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Hazen-Williams C coefficient into the main-channel field.
		/// </summary>
		protected void SelectMaterialChannelHazenC()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_ChannelHazenWilliamsC" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryHazenWilliamsCCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Manning's coefficient into the right-bank field.
		/// </summary>
		protected void SelectMaterialRightManningsN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_RightManningsN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryManningsCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Kutter's N coefficient into the right-bank field.
		/// </summary>
		protected void SelectMaterialRightKuttersN()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_RightKuttersN" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryKuttersNCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library roughness height into the right-bank Darcy-Weisbach e
		/// field.
		/// </summary>
		protected void SelectMaterialRightDarcyE()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_RightDarcyWeisbachE" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryRoughnessHeight" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		/// <summary>
		/// Same flow, writing the library Hazen-Williams C coefficient into the right-bank field.
		/// </summary>
		protected void SelectMaterialRightHazenC()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{
				 IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "BankChannelType_RightHazenWilliamsC" ); 
				IField libraryField = ireNew.EngineeringReferenceField( "MaterialLibraryHazenWilliamsCCoefficient" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}

		#region Override Commands
		#region Property - AllowEdit
		/// <summary>
		/// Editing is always allowed, whatever the element or its state.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Property - AllowNew
		/// <summary>
		/// Adding elements is always allowed.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Property - AllowRemove
		/// <summary>
		/// Removing elements is always allowed.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		#endregion
		#endregion


		#region Method - SelectLibraryRoughness
		/// <summary>
		/// Runs the material selection behind the material field's command. On OK with a selection,
		/// it writes the material's label to CatalogConduit_Material. For non-irregular shapes it
		/// asks whether to update the size roughness values. For an irregular shape, or a Yes
		/// answer, it copies the four library coefficients into the constant roughness fields, and
		/// a Yes also pushes them into the class-size table. It then commits. Cancel writes nothing
		/// and does not commit, and the form is disposed either way.
		/// </summary>
		private void SelectLibraryRoughness()
		{
			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm( ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Material }, false );
			// Only this dialog is set to open centered on its parent.
			engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
			FormLibrary.ShowDialog( engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false );
			// These names hold the current target field and library field for each copy step and
			// are reassigned before each use.
			string strSelectedFieldName = string.Empty;
			string strSelectedLibFieldName = string.Empty;

			if( engineeringLibrariesForm.DialogResult == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null )
			{	
				IEngineeringReference ireNew = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
					
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed( "CatalogConduit_Material" );
				// The library's Label field becomes the material name.
				IField libraryField = ireNew.EngineeringReferenceField( "Label" );
				fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
				
				IDomainFieldDefinition definition = FieldDefinitionNamed( "CatalogConduitShape" ) as IDomainFieldDefinition;
				// The shape is read from the stored value of the current element and cast to the
				// shape enum.
				CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)definition.GetValue( ElementId );
				// Defaults to No, so an irregular shape, whose user is never asked, still gets the
				// constant values but skips the class-size update.
				DialogResult updateValueResult = DialogResult.No;
				if ( shape != CatalogConduitShapeEnum.Irregular )
				{
					updateValueResult = MessageBoxLibrary.ShowQuestion( ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["CatalogConduitUpdateSizeRoughnessValues"],
						TextManager.Current["CatalogConduitUpdateSizeRoughnessValuesCaption"] );
				}

				if( shape == CatalogConduitShapeEnum.Irregular || updateValueResult == DialogResult.Yes )
				{
					strSelectedFieldName = "ConstantRoughnessType_ManningsN";
					fieldDefinition = BindingFieldDefinitionNamed( strSelectedFieldName );
					strSelectedLibFieldName = "MaterialLibraryManningsCoefficient";
					libraryField = ireNew.EngineeringReferenceField( strSelectedLibFieldName );
					fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
					// Each coefficient is read a second time and unboxed to double for the
					// class-size update. The unboxing requires the library field to hold a double.
					double dblManningsN = (double)libraryField.GetValue( ireNew.Id );
					
					strSelectedFieldName = "ConstantRoughnessType_KuttersN";
					fieldDefinition = BindingFieldDefinitionNamed( strSelectedFieldName );
					strSelectedLibFieldName = "MaterialLibraryKuttersNCoefficient";
					libraryField = ireNew.EngineeringReferenceField( strSelectedLibFieldName );
					fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
					double dblKuttersN = (double)libraryField.GetValue( ireNew.Id );
					
					strSelectedFieldName = "ConstantRoughnessType_DarcyWeisbachE";
					fieldDefinition = BindingFieldDefinitionNamed( strSelectedFieldName );
					strSelectedLibFieldName = "MaterialLibraryRoughnessHeight";
					libraryField = ireNew.EngineeringReferenceField( strSelectedLibFieldName );
					fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
					double dblDarcyWeisbachE = (double)libraryField.GetValue( ireNew.Id );
					
					strSelectedFieldName = "ConstantRoughnessType_HazenWilliamsC";
					fieldDefinition = BindingFieldDefinitionNamed( strSelectedFieldName );
					strSelectedLibFieldName = "MaterialLibraryHazenWilliamsCCoefficient";
					libraryField = ireNew.EngineeringReferenceField( strSelectedLibFieldName );
					fieldDefinition.Value = libraryField.GetValue( ireNew.Id );
					double dblHazenC = (double)libraryField.GetValue( ireNew.Id );

					//Update the class size collection
					if ( updateValueResult == DialogResult.Yes )
					{
						IDomainFieldDefinition classOpeningDefinition = FieldDefinitionNamed( "ClassSizeCollection" ) as IDomainFieldDefinition;
						// The field value is the class-size editor model itself. UpdateRoughnesses
						// receives the four coefficients in the order Manning's N, Kutter's N,
						// Darcy-Weisbach e, Hazen-Williams C.
						ClassSizeCollectionEditorModel messages = (ClassSizeCollectionEditorModel)classOpeningDefinition.GetValue( ElementId );
						messages.UpdateRoughnesses( dblManningsN, dblKuttersN, dblDarcyWeisbachE, dblHazenC );
						try
						{
							// The table's pending edit is closed before the model is written back
							// to the element. The finally block reopens editing even if SetValue
							// throws, so the table is left in its editing state.
							messages.EndEdit();
							classOpeningDefinition.SetValue( ElementId, messages );
						}
						finally
						{
							messages.BeginEdit();
						}

					}

				}

				// A single commit covers the label and whichever roughness values were written.
				Commit();
			}

			engineeringLibrariesForm.Dispose();
		}
		#endregion

        #region Eventhandler - SelectMaterial
		/// <summary>
		/// Commits first so pending edits are stored before the dialog opens and before library
		/// values overwrite the fields.
		/// </summary>
		private void SelectMaterial()
		{
			Commit();
			SelectLibraryRoughness();
		}
		#endregion

		#region Choice Data
		/// <summary>
		/// Maps each of the five roughness types to its localized label. The labels are resolved on
		/// first read and reused afterwards.
		/// </summary>
		private Dictionary<CatalogConduit_ConduitRoughnessType, string> RoughnessTypeToLabelMap
		{
			get
			{
				if ( m_dicRoughnessTypeToLabelMap == null )
				{
					m_dicRoughnessTypeToLabelMap = new Dictionary<CatalogConduit_ConduitRoughnessType, string>( 5 );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.BankChannelRoughness, TextManager.Current["catalogconduitroughnesstype_bankchannelroughness"] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.ConstantRoughness, TextManager.Current["catalogconduitroughnesstype_constantroughness"] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.HorizontalSegment, TextManager.Current["catalogconduitroughnesstype_horizontalsegment"] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.RoughnessDepth, TextManager.Current["catalogconduitroughnesstype_roughnessdepth"] );
					m_dicRoughnessTypeToLabelMap.Add( CatalogConduit_ConduitRoughnessType.RoughnessFlow, TextManager.Current["catalogconduitroughnesstype_roughnessflow"] );
				}
				return m_dicRoughnessTypeToLabelMap;
			}
		}

		#region Method - HandleFrictionType
		/// <summary>
		/// Ignores both arguments and returns the same four entries on each call, each labelled
		/// with localized text. The values are 0 for Manning's N, 1 for Hazen-Williams C, 2 for
		/// Darcy-Weisbach e and 3 for Kutter's N. The method is virtual, so derived editor models
		/// can change the list.
		/// </summary>
		protected virtual IList HandleFrictionType( IFieldDefinition fd, int index )
		{
			IList alist = new ArrayList( 2 );
			alist.Add( new DictionaryEntryEx( TextManager.Current["FrictionMethodType_ManningsN"], 0 ) );
			alist.Add( new DictionaryEntryEx( TextManager.Current["FrictionMethodType_HazenWilliamsC"], 1 ) );
			alist.Add( new DictionaryEntryEx( TextManager.Current["FrictionMethodType_DarcyWeisbachE"], 2 ) );
			alist.Add( new DictionaryEntryEx( TextManager.Current["FrictionMethodType_KuttersN"], 3 ) );
			return alist;
		}
		#endregion

		#region Method - AvailableReadOnly
		/// <summary>
		/// Decides from the stored shape whether Available-for-design is read-only for an element.
		/// Box, Irregular, and any shape whose numeric value is from 6 to 11 inclusive return true;
		/// every other shape returns false. For example, a shape value of 8 is read-only and 12 is
		/// not.
		/// </summary>
		private bool AvailableReadOnly( IFieldDefinition fd, int id )
		{
			IDomainFieldDefinition shapeFieldDefinition = FieldDefinitionNamed( "CatalogConduitShape" ) as IDomainFieldDefinition;
			CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)shapeFieldDefinition.GetValue( id );

			if ( shape == CatalogConduitShapeEnum.Box || ( (int)shape >= 6 && (int)shape <= 11 )
				|| shape == CatalogConduitShapeEnum.Irregular )
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Method - AvailableIrregularLeftBankStations
		/// <summary>
		/// Builds the left-bank station choices for one element and, as a side effect, may clear
		/// its bank stations. It reads every station in the irregular-channel table and checks
		/// whether the stored left and right bank values occur among them. Any bank value that does
		/// not occur is set to 0. It then offers each sorted station below the right bank, or every
		/// station when the right bank is 0. Example: stations 40, 0, 25, 10 with left 10 and right
		/// 40 give 0, 10, 25. With right 35, which is not a station, right becomes 0 and all four
		/// stations are offered.
		/// </summary>
		private IList AvailableIrregularLeftBankStations( IFieldDefinition fieldDefinition, int elementId )
		{
			IList alist = new ArrayList();

			SelectableCollectionElementTableEditorModelBase irregularChannelConveyanceStations =
				(SelectableCollectionElementTableEditorModelBase)( (IBindingFieldDefinition)FieldDefinitionNamed( "IrregularChannelCollection" ) ).Value;

			ICollectionFieldListManager cflm = irregularChannelConveyanceStations.CollectionFieldListManager;
			IUnitizedField station_field = (IUnitizedField)cflm.Field( "IrregularChannelCollection_Station" );
			NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)station_field).FieldType.NumericFormatterName];

			//Adjust the working unit of the station collection fields to the display unit.
			station_field.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor( numericFormatter.DisplayUnit );
			
			IBindingFieldDefinition rightField = (IBindingFieldDefinition)FieldDefinitionNamed( "IrregularChannelType_RightBankStation" );
			IBindingFieldDefinition leftField = (IBindingFieldDefinition)FieldDefinitionNamed( "IrregularChannelType_LeftBankStation" );

			IEditField rightEditfield = (IEditField)((DomainFieldDefinition)rightField).GetAttribute();
			IEditField leftEditfield = (IEditField)((DomainFieldDefinition)leftField).GetAttribute();

			// Bank values are read as text and parsed. Text that does not parse falls back to the
			// field's default value, which must be a double for the cast to succeed.
			double fltLeftStation = StringLibrary.ParseDoubleAny( leftEditfield.GetValue( elementId ).ToString(), (double)leftEditfield.DefaultValue );
			double fltRightStation = StringLibrary.ParseDoubleAny( rightEditfield.GetValue( elementId ).ToString(), (double)rightEditfield.DefaultValue );

			IDictionary mdic = station_field.GetValues();
			// With no stations, the list stays empty and the bank values are left unchanged.
			if( mdic.Count > 0 )
			{
				ArrayList vr = new ArrayList( mdic.Count );

				bool needDataMigration = false;
				bool needReset = false;
				// Values are read by index 0 through Count-1 rather than by enumerating the
				// dictionary's keys.
				for ( int i = 0; i < mdic.Count; i++)
				{
					double stationNumber = (double)station_field.GetValue( i );
					if( !needDataMigration )
					{
						// Uses exact equality: a bank value counts as present only if some station
						// matches it exactly. Once found, the flag stays true for the rest of the
						// loop.
						needDataMigration = stationNumber == fltRightStation;
					}

					if ( !needReset )
					{
						needReset = stationNumber == fltLeftStation;
					}

					vr.Add(stationNumber);
				}

				// A right bank that matches no station is reset to 0, both locally and on the
				// element.
				if ( !needDataMigration )
				{
					fltRightStation = 0.0;
					rightEditfield.SetValue( elementId, 0.0 );
				}

				if ( !needReset )
				{
					fltLeftStation = 0.0;
					leftEditfield.SetValue( elementId, 0.0 );
				}

				// Stations are sorted ascending so the choices appear in station order, whatever
				// order the table holds them in.
				vr.Sort();
				foreach( double od in vr )
				{
					// Only stations strictly below the right bank are kept, so the right bank's
					// own station is never offered as a left bank. A right bank of 0 removes the
					// limit.
					if( od < fltRightStation || fltRightStation == 0.0 )
					{
						// The displayed key joins the formatted value, a space and the display
						// unit label. The stored value is the formatted number string alone.
						string unitlabel = numericFormatter.StringFromDoubleUnit( od , numericFormatter.DisplayUnit );
						alist.Add( new DictionaryEntryEx( unitlabel + " " + numericFormatter.DisplayUnit.Label, 
							numericFormatter.StringFromDoubleUnit( od, numericFormatter.DisplayUnit ) ) );
					}
				}
			}
			return alist;
		}
		#endregion

		#region Method - AvailableRoughenssType
		/// <summary>
		/// Builds the roughness-type choices from the current shape. As a side effect, it may reset
		/// the stored roughness type to ConstantRoughness when the current value does not fit the
		/// shape. A null shape is treated as Circular, that is, as non-irregular.
		/// </summary>
		private IList AvailableRoughenssType( IFieldDefinition fieldDefinition, int elementId )
		{
			IList alist = new ArrayList( 3 );

            //Get rough for irregular
			IBindingFieldDefinition rFieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( "CatalogConduitRoughnessType" );
			object sobject = ((IBindingFieldDefinition)FieldDefinitionNamed( "CatalogConduitShape" )).Value;
            if( sobject == null )
            {
                sobject = CatalogConduitShapeEnum.Circular;
            }

            // Irregular shapes always offer bank-channel, constant and horizontal-segment
            // roughness.
            if( (int)sobject == (int)CatalogConduitShapeEnum.Irregular )
            {
                alist.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.BankChannelRoughness], (int)CatalogConduit_ConduitRoughnessType.BankChannelRoughness ) );
                alist.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.ConstantRoughness], (int)CatalogConduit_ConduitRoughnessType.ConstantRoughness ) );
                alist.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.HorizontalSegment], (int)CatalogConduit_ConduitRoughnessType.HorizontalSegment ) );
                // For product types other than the two named here, depth and flow curves are also
                // offered. For those two, depth or flow is listed only if it is already the stored
                // value, so an existing choice remains displayable but cannot be newly chosen.
                if (Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProductType.Hammer 
                    && Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProductType.StormSewer)
                {
                    alist.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessDepth], (int)CatalogConduit_ConduitRoughnessType.RoughnessDepth));
                    alist.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessFlow], (int)CatalogConduit_ConduitRoughnessType.RoughnessFlow));
                }
                else if (rFieldDefinition.Value != null && (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) == CatalogConduit_ConduitRoughnessType.RoughnessDepth)
                {
                    alist.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessDepth], (int)CatalogConduit_ConduitRoughnessType.RoughnessDepth));
                }
                else if (rFieldDefinition.Value != null && (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) == CatalogConduit_ConduitRoughnessType.RoughnessFlow)
                {
                    alist.Add(new DictionaryEntryEx(RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.RoughnessFlow], (int)CatalogConduit_ConduitRoughnessType.RoughnessFlow));
                }

                //Reset the value to avoid crash
                if ( rFieldDefinition.Value != null &&
					( (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.BankChannelRoughness
					&& (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.ConstantRoughness
					&& (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.HorizontalSegment
					&& (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.RoughnessDepth
					&& (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.RoughnessFlow ) )
				{
					rFieldDefinition.Value = (int)CatalogConduit_ConduitRoughnessType.ConstantRoughness;
				}
            }
            else
            {
                // Non-irregular shapes list only constant roughness. A stored depth or flow value
                // is kept even though it is not listed. Any other value, such as
                // BankChannelRoughness left over from an irregular shape, is reset to
                // ConstantRoughness.
                alist.Add( new DictionaryEntryEx( RoughnessTypeToLabelMap[CatalogConduit_ConduitRoughnessType.ConstantRoughness], (int)CatalogConduit_ConduitRoughnessType.ConstantRoughness ) );
                if (rFieldDefinition.Value != null && (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.ConstantRoughness 
                    && (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.RoughnessDepth 
                    && (CatalogConduit_ConduitRoughnessType)(rFieldDefinition.Value) != CatalogConduit_ConduitRoughnessType.RoughnessFlow)
                {
                    rFieldDefinition.Value = (int)CatalogConduit_ConduitRoughnessType.ConstantRoughness;
                }
            }

			return alist;
		}
		#endregion

        #region Method - AvailableIrregularRightBankStations
        /// <summary>
        /// Mirrors the left-bank builder: it reads the same table, makes the same bank checks and
        /// resets to 0, but offers each sorted station strictly above the left bank. Example:
        /// stations 0, 10, 25, 40 with left 10 give 25 and 40. A left bank of 0, whether stored or
        /// reset, offers every station above 0, so station 0 itself is never listed.
        /// </summary>
        private IList AvailableIrregularRightBankStations(IFieldDefinition fieldDefinition, int elementId)
        {
            IList alist = new ArrayList();

            SelectableCollectionElementTableEditorModelBase irregularChannelConveyanceStations =
                (SelectableCollectionElementTableEditorModelBase)((IBindingFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection")).Value;

            ICollectionFieldListManager cflm = irregularChannelConveyanceStations.CollectionFieldListManager;
            IUnitizedField station_field = (IUnitizedField)cflm.Field("IrregularChannelCollection_Station");
            NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)station_field).FieldType.NumericFormatterName];

            //Adjust the working unit of the station collection fields to the display unit.
            station_field.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(numericFormatter.DisplayUnit);

			IBindingFieldDefinition rightField = (IBindingFieldDefinition)FieldDefinitionNamed( "IrregularChannelType_RightBankStation" );
			IBindingFieldDefinition leftField = (IBindingFieldDefinition)FieldDefinitionNamed( "IrregularChannelType_LeftBankStation" );

			IEditField rightEditfield = (IEditField)((DomainFieldDefinition)rightField).GetAttribute();
			IEditField leftEditfield = (IEditField)((DomainFieldDefinition)leftField).GetAttribute();

			// Same parse with fallback to the field default.
			double fltLeftStation = StringLibrary.ParseDoubleAny( leftEditfield.GetValue( elementId ).ToString(), (double)leftEditfield.DefaultValue );
			double fltRightStation = StringLibrary.ParseDoubleAny( rightEditfield.GetValue( elementId ).ToString(), (double)rightEditfield.DefaultValue );

			IDictionary mdic = station_field.GetValues();
            if (mdic.Count > 0)
            {
                ArrayList vr = new ArrayList(mdic.Count);

				bool needDataMigration = false;
				bool needReset = false;
				for ( int i = 0; i < mdic.Count; i++)
				{
					double stationNumber = (double)station_field.GetValue( i );
					if( !needDataMigration )
					{
						needDataMigration = stationNumber == fltRightStation;
					}

					if ( !needReset )
					{
						needReset = stationNumber == fltLeftStation;
					}

					vr.Add(stationNumber);
				}

				// The resets happen here too, so opening either station list can change both
				// stored bank values.
				if ( !needDataMigration )
				{
					fltRightStation = 0.0;
					rightEditfield.SetValue( elementId, 0.0 );
				}

				if ( !needReset )
				{
					fltLeftStation = 0.0;
					leftEditfield.SetValue( elementId, 0.0 );
				}

                vr.Sort();
                foreach (double od in vr)
                {
                    // Unlike the left-bank builder, there is no special case for a bank value of
                    // 0.
                    if (od > fltLeftStation)
                    {
                        string unitlabel = numericFormatter.StringFromDoubleUnit(od, numericFormatter.DisplayUnit);
                        alist.Add(new DictionaryEntryEx(unitlabel + " " + numericFormatter.DisplayUnit.Label,
                            numericFormatter.StringFromDoubleUnit(od , numericFormatter.DisplayUnit)));
                    }
                }
            }
            return alist;
        }
		#endregion

		#endregion

		#region Event Handlers
		/// <summary>
		/// Keeps the "2" shape definition in step with the primary one by copying the value each
		/// time the primary is set.
		/// </summary>
		private void CatalogConduitElementEditorModel_CatalogConduitShape_ValueSet( object sender, EventArgs e )
		{
			IBindingFieldDefinition srcefd = (IBindingFieldDefinition)FieldDefinitionNamed( "CatalogConduitShape" );
			IBindingFieldDefinition dstefd = (IBindingFieldDefinition)FieldDefinitionNamed( "CatalogConduitShape2" );

			dstefd.Value = srcefd.Value;
		}

		private void CatalogConduitElementEditorModel_ValueSet( object sender, EventArgs e )
		{
			if( FieldDefinitionNamed( "IrregularChannelCollection" ) == null )
				return;
			
			CatalogConduitIrregularChannelCollectionFieldDefinition irregularChannelConveyanceFieldDefinition =
				(CatalogConduitIrregularChannelCollectionFieldDefinition)FieldDefinitionNamed( "IrregularChannelCollection" );

			CatalogConduitIrregularChannelCollectionTableEditorModel irregularConveyanceModel =
				(CatalogConduitIrregularChannelCollectionTableEditorModel)irregularChannelConveyanceFieldDefinition.TableEditorModel;

			IBindingFieldDefinition roughnessTypeFieldDefinition = BindingFieldDefinitionNamed( "CatalogConduitRoughnessType" );
			
			object oldValue = roughnessTypeFieldDefinition.Value;
		}

		/// <summary>
		/// Commits after roughness type or friction method is set. Commit can set values that raise
		/// ValueSet again, and the flag turns those nested calls into no-ops. The finally block
		/// clears the flag even if Commit throws, so later changes still commit.
		/// </summary>
		private void FieldDefinition_ValueSet( object sender, EventArgs e )
		{
			if( !m_boolCommitting )
			{
				m_boolCommitting = true;

				try
				{
					Commit();
				}
				finally
				{
					m_boolCommitting = false;
				}
			}
		}
		#endregion

		#endregion 
		/// <summary>
		/// When the changed attributes include the class-size collection, raises a
		/// ClassSizeCollectionChangedEventArgs for the first changed element id, naming that field
		/// and marking the current Position as modified, and skips the base handling. Otherwise,
		/// including when AttributeIds is null, the base class handles the change. Only
		/// ElementIds[0] is sent, so that list must be non-empty in the class-size case.
		/// </summary>
		protected override void HandleElementsChanged( object asender, DomainElementsChangedEventArgs e )
		{
			IField classSizeCollectionField = SupportElementField( "ClassSizeCollection" );
			if( e.AttributeIds != null && e.AttributeIds.Contains( classSizeCollectionField.Id ) )
			{
				OnItemsChanged( new ClassSizeCollectionChangedEventArgs( e.ElementIds[0], new List<string>( new string[] { classSizeCollectionField.Name } ), ItemChangeType.ItemsModified, new ArrayList( new int[] { Position } ) ) );
			}
			else
			{
				base.HandleElementsChanged( asender, e );
			}
		}
	}
}
