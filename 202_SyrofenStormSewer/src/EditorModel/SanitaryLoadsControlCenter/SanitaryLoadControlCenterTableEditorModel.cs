/*
 * Sets up the table editor for sanitary load control center rows, where each row's LoadDefinition
 * value decides which group of columns can be edited: pattern and base flow, unit load and unit
 * count, or hydrograph curve. InitializeFieldDefinitions builds one field definition per
 * CrossElementFieldListManager field and attaches read-only delegates that read LoadDefinition for
 * the row being drawn. InitializeColumnDefinitions then looks those definitions up by name to lay
 * out the grid. BatchAddNew appends a row and writes only the values that belong to its load type.
 * Picking a pattern or unit load commits at once, with the Committing flag blocking nested commits
 * and Position restored afterwards.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter
{
    /// <summary>
    /// Table editor model for the sanitary loads control center.
    /// </summary>
    public class SanitaryLoadControlCenterTableEditorModel : ControlCenterTableEditorModelBase
    {
        #region Fields (2) 

        /// <summary>
        /// Set only while a ValueSet handler is inside Commit, so that a ValueSet raised by that
        /// commit does not start a second, nested commit.
        /// </summary>
        private bool m_boolCommitting;

        /// <summary>
        /// Lazily built cache keyed by field name. It stays null until SupportedFields is first
        /// read, and the shown code never clears or rebuilds it.
        /// </summary>
        private IDictionary supportedFields;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Everything is handed to the base class, and no state of this class is set here, so
        /// supportedFields is still null after construction.
        /// </summary>
        public SanitaryLoadControlCenterTableEditorModel(ICollectionFieldListManager cflm, string name,
            NumericPresentationManager npm, int elementTypeID, CollectionEventArgs args)
            : base(cflm, name, npm, elementTypeID, args)
        {
        }
        #endregion Constructors 

        #region Properties (9) 

        protected override string InflowTypeFieldName
        {
            get
            {
                // The same field that the three read-only handlers below read for each row.
                return "LoadDefinition";
            }
        }

        protected override int HydrographLoadTypeValue
        {
            get
            {
                // The LoadDefinition value that marks a row as hydrograph-based, given to the base
                // class as an int.
                return (int)LoadDefinitionEnum.SanitaryHydrographType;
            }
        }

        protected override IDictionary SupportedFields
        {
            get
            {
                // Built on first access only; later reads return the same Hashtable even if the
                // base's custom fields change.
                if (supportedFields == null)
                {
                    // Starts from the base class's custom fields and appends the six
                    // sanitary-specific fields after them.
                    FieldCollection flds = new FieldCollection(base.CustomSupportedFields);

                    flds.Add(CrossElementFieldListManager.Field("LoadDefinition"));
                    flds.Add(CrossElementFieldListManager.Field("SanitaryPatternLoadType_PatternID"));
                    flds.Add(CrossElementFieldListManager.Field("SanitaryPatternLoadType_SanitaryBaseFlow"));
                    flds.Add(CrossElementFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId"));
                    flds.Add(CrossElementFieldListManager.Field("SanitaryUnitLoadType_LoadingUnitNumber"));
                    flds.Add(CrossElementFieldListManager.Field("SanitaryInflowHydrographCurve"));

                    // The Hashtable is sized to the combined field count, which includes both the
                    // base fields and the six added ones.
                    supportedFields = new Hashtable(flds.Count);
                    for (int i = 0; i < flds.Count; i++)
                    {
                        // Indexer assignment does not throw on a repeated name, so a later field
                        // with the same Name replaces an earlier one. For example, if the base
                        // list already held LoadDefinition, the entry added above wins.
                        supportedFields[flds[i].Name] = flds[i];
                    }
                }
                return supportedFields;
            } // get
        } // Properties

        // Patterns are support type 50, where 137's PatternMap moves the patterns of the old type 11.
        private ISupportElementManager PatternElementManager
        {
            get
            {
                // Looked up from the domain data set on every access rather than cached, so it
                // always reflects the current project.
                return this.DomainProject.DomainDataSet.SupportElementManager(
                    (int)Syrofen.Domain.SupportElementType.IdahoPatternElementManager);
            }
        }
        private ISupportElementManager UnitSanitaryLoadManager
        {
            get
            {
                // Fetched fresh on each access, like PatternElementManager. It supplies the unit
                // load choices and is never cached.
                return this.DomainProject.DomainDataSet.SupportElementManager(
                    (int)Syrofen.Domain.SupportElementType.UnitSanitaryLoadElementManager);
            }
        }
        private bool Committing
        {
            // Plain wrapper over m_boolCommitting with no side effects.
            get { return m_boolCommitting; }
            set { m_boolCommitting = value; }
        }
        #endregion Properties 

        #region Methods (18) 

        // Public Methods (3) 

        public override void BatchAddNew(
            int elementID,
            params object[] parameters)
        {
            // Note: overrides collection table editor model batch add new with specific parameters
            LoadDefinitionEnum newLoadDefinition = (LoadDefinitionEnum)parameters[0];
            // Stored on the base property before the row is added at the BatchAddNew call below,
            // so it is already set when that add runs.
            this.NewInflowType = (int)newLoadDefinition;

            // Pattern parameters
            int sanitaryPatternTypePatternId = (int)parameters[1];
            // The parameters are unboxed with exact types, so a boxed int in slot 2 or 4 throws
            // InvalidCastException instead of converting. A call with fewer than five parameters
            // throws IndexOutOfRangeException.
            double sanitaryPatternTypeSanitaryBaseFlow = (double)parameters[2];

            // Unit Load parameters
            int sanitaryUnitLoadTypeSanitaryLoadId = (int)parameters[3];
            // All five parameters are read whatever the load type, so callers must supply every
            // slot even when the switch below ignores it.
            double sanitaryUnitLoadTypeLoadingUnitNumber = (double)parameters[4];

            // Move position to the end of the list manager before adding the new item.
            Position = CrossElementFieldListManager.Count - 1;

            // Returns the new row's position, which ElementIdAt turns into the element id that
            // each SetValue below needs.
            int position = BatchAddNew(elementID);

            // Any LoadDefinition value not listed here adds the row but sets no extra fields.
            switch (newLoadDefinition)
            {
                case LoadDefinitionEnum.SanitaryHydrographType:
                    break; // no parameters to set
                case LoadDefinitionEnum.SanitaryUnitLoadType:
                    {
                        // set sanitary loading unit id
                        IEditField sanitaryUnitLoadTypeSanitaryLoadIdField = (IEditField)CrossElementFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
                        // A unit load id of zero or less leaves the field untouched. This differs
                        // from the pattern case, which writes DBNull.
                        if (sanitaryUnitLoadTypeSanitaryLoadId > 0)
                        {
                            sanitaryUnitLoadTypeSanitaryLoadIdField.SetValue(ElementIdAt(position), sanitaryUnitLoadTypeSanitaryLoadId);
                        }

                        // set loading unit number
                        IEditField sanitaryUnitLoadTypeLoadingUnitNumberField = (IEditField)CrossElementFieldListManager.Field("SanitaryUnitLoadType_LoadingUnitNumber");
                        // The loading unit number is written unconditionally, including zero or
                        // negative values.
                        sanitaryUnitLoadTypeLoadingUnitNumberField.SetValue(ElementIdAt(position), sanitaryUnitLoadTypeLoadingUnitNumber);
                    }
                    break;
                case LoadDefinitionEnum.SanitaryPatternLoadType:
                    {
                        // set sanitary pattern id
                        IEditField sanitaryPatternLoadTypePatternIdField = (IEditField)CrossElementFieldListManager.Field("SanitaryPatternLoadType_PatternID");                        
                        // A pattern id of zero or less clears the reference. Zero is also the
                        // value of the "FixedLoadPattern" entry that GetPatternList adds, so
                        // choosing it here stores DBNull.
                        if (sanitaryPatternTypePatternId > 0)
                        {
                            sanitaryPatternLoadTypePatternIdField.SetValue(ElementIdAt(position), sanitaryPatternTypePatternId);
                        }
                        else
                        {
                            sanitaryPatternLoadTypePatternIdField.SetValue(ElementIdAt(position), System.DBNull.Value);
                        }

                        // set base flow
                        IEditField sanitaryPatternLoadTypeSanitaryBaseFlowField = (IEditField)CrossElementFieldListManager.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
                        ((IUnitizedField)sanitaryPatternLoadTypeSanitaryBaseFlowField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                        // Because the working unit is switched first, the base flow parameter is
                        // read as cubic feet per second. For example, passing 2.0 stores 2.0 cfs.
                        sanitaryPatternLoadTypeSanitaryBaseFlowField.SetValue(ElementIdAt(position), sanitaryPatternTypeSanitaryBaseFlow);
                    }
                    break;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Without an application model no definitions are built, so the column lookups in
            // InitializeColumnDefinitions would find nothing.
            if (DomainApplicationModel == null)
            {
                return;
            }


            // New Element Type Editor
            if (ElementTypeID == 0)
            {
                // Element type 0 leaves FieldDefinitions empty, and InitializeColumnDefinitions
                // makes the same check.
                return;
            }

            // Every configuration line below indexes FieldDefinitions[Count - 1], so each one must
            // come directly after the Add it configures. Inserting another Add between them would
            // configure the wrong definition.
            IField field = null;

            // Load Control Center ID 
            this.FieldDefinitions.Add(
                new InflowControlCenterIDFieldDefinition(
                    this, IdField, IdField.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Control Center Label.
            field = new ControlCenterLabelField(IdField, LabelField);
            // The label field is built from both the id and label fields and is shown read-only.
            FieldDefinitions.Add(
                new DomainFieldDefinition(this, field, field.Name, "")
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Load definition
            field = CrossElementFieldListManager.Field("LoadDefinition");
            // LoadDefinition is pick-only and read-only in this table. Its three choices come from
            // LoadDefinitionList, shown as Key with the stored Value.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(
                this, field, field.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(LoadDefinitionList);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Pattern ID
            IField patternID = CrossElementFieldListManager.Field("SanitaryPatternLoadType_PatternID");
            // The pattern id field is wrapped in a ReferenceField, so the choice definition below
            // works with element references.
            field = new ReferenceField((Syrofen.Support.Support.IEditField)patternID);
            // The factory receives the pattern manager, but the ChoicesDelegate assigned
            // afterwards replaces the list with the FIXED-only selection from GetPatternList.
            FieldDefinitions.Add(
                ChoiceFieldDefinitionFactory.New(
                    field.Name, 
                    this, 
                    field, 
                    this.PatternElementManager, 
                    DomainProject.Options.ElementIdentifierFormat)
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandlePatternReadOnly);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetPatternList);
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["EditPattern"], new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditPatterns))));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(this.PatternID_ValueSet);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            // Base Flow
            field = CrossElementFieldListManager.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
            // The default value comes from the field itself, and the number formatter is chosen by
            // the field type's NumericFormatterName. The field is editable only on pattern-type
            // rows.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandlePatternReadOnly);


            // Unit Load ID
            IField unitLoadIDField = CrossElementFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
            // The unit load id is wrapped the same way as the pattern id.
            field = new ReferenceField((Syrofen.Support.Support.IEditField)unitLoadIDField);
            // The null extra-entry argument means no added placeholder choice, unlike the pattern
            // list, which adds a FixedLoadPattern entry with value 0.
            ModelingElementManagerWrapper mewrap = new ModelingElementManagerWrapper(
                this.UnitSanitaryLoadManager, 
                true, 
                null,
                DomainProject.Options.ElementIdentifierFormat);
            // Choices come straight from the wrapper's delegate, with no category filtering of
            // unit loads.
            this.FieldDefinitions.Add(
                ChoiceFieldDefinitionFactory.New(
                    field.Name, 
                    this, 
                    field, 
                    mewrap.NewChoicesDelegate())
                );

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleUnitLoadReadOnly);
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["EditUnitLoads"], new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditUnitLoads))));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(this.UnitSanitaryLoadID_ValueSet);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            // Loading Unit
            field = CrossElementFieldListManager.Field("SanitaryUnitLoadType_LoadingUnitNumber");
            // The unit count shares HandleUnitLoadReadOnly with the unit load id, so both become
            // editable together on unit-load rows.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleUnitLoadReadOnly);


            // Hydrograph Curve
            field = CrossElementFieldListManager.Field("SanitaryInflowHydrographCurve");
            // The curve is edited through a nested
            // SanitaryHydrographCurveCollectionTableEditorModel and is editable only on
            // hydrograph-type rows.
            FieldDefinitions.Add(
                new CollectionDomainFieldDefinition(
                    field.Name, 
                    typeof(SanitaryHydrographCurveCollectionTableEditorModel),
                               this, this.NumericPresentationManager, 
                               field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleHydrographCurveReadOnly);

            field = CrossElementFieldListManager.Field("SanitaryInflowHydrographCurveCount");
            // The curve count has no read-only delegate and no column in
            // InitializeColumnDefinitions.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Mirrors the guards in InitializeFieldDefinitions, since no definitions exist to be
            // looked up in these cases.
            if (DomainApplicationModel == null)
            {
                return;
            }

            // New Element Type Editor
            if (this.ElementTypeID == 0)
            {
                return;
            }

            // Columns are matched to definitions by name, so these names must match the Name of
            // the definitions added in InitializeFieldDefinitions.
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ElementID"), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("LoadDefinition"), 23));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SanitaryPatternLoadType_PatternID"), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SanitaryPatternLoadType_SanitaryBaseFlow"), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SanitaryUnitLoadType_UnitSanitaryLoadId"), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SanitaryUnitLoadType_LoadingUnitNumber"), 17));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SanitaryInflowHydrographCurve"), 25));
        }

        // Private Methods (15) 

        /// <summary>
        /// Read only delegate for the pattern based field definitions
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool HandlePatternReadOnly(IFieldDefinition fd, int index)
        {
            // Returns true (read-only) unless the row's LoadDefinition is the pattern type. For
            // example, a SanitaryUnitLoadType row locks the pattern and base flow cells.
            IField loadDefinitionField = CrossElementFieldListManager.Field("LoadDefinition");
            return !((LoadDefinitionEnum)loadDefinitionField.GetValue(index) == LoadDefinitionEnum.SanitaryPatternLoadType);
        }
        private bool HandleUnitLoadReadOnly(IFieldDefinition fd, int index)
        {
            // Same test as the pattern handler but against the unit load type, so exactly one
            // group of type-specific cells is editable on a row of any of the three types.
            IField loadDefinitionField = CrossElementFieldListManager.Field("LoadDefinition");
            return !((LoadDefinitionEnum)loadDefinitionField.GetValue(index) == LoadDefinitionEnum.SanitaryUnitLoadType);
        }
        private bool HandleHydrographCurveReadOnly(IFieldDefinition fd, int index)
        {
            // Read-only unless the row is hydrograph-based, which governs the curve collection
            // cell.
            IField loadDefinitionField = CrossElementFieldListManager.Field("LoadDefinition");            
            return !((LoadDefinitionEnum)loadDefinitionField.GetValue(index) == LoadDefinitionEnum.SanitaryHydrographType);
        }
        private void EditPatterns()
        {
            // -1 is passed to the editor when there is no current element.
            int patternId = -1;
            ReferenceField patternIDField = new ReferenceField(
                CrossElementFieldListManager.Field("SanitaryPatternLoadType_PatternID") as Syrofen.Support.Support.IEditField);
            if (ElementId > -1)
            {
                // Reads the pattern referenced by the current element, so the editor opens on that
                // pattern.
                patternId = (int)patternIDField.GetValue(this.ElementId);                
            }

            // Keys are the pattern categories the editor may show, and the values are left null.
            IDictionary patternOptions = new Hashtable();

            // add the fixed and sanitary pattern categories as valid options
            patternOptions.Add(Syrofen.Domain.LibraryObjects.PatternCategoryEnum.FIXED, null);
            // The editor offers both FIXED and SANITARY categories, while the choice list in
            // GetPatternList shows only FIXED patterns.
            patternOptions.Add(Syrofen.Domain.LibraryObjects.PatternCategoryEnum.SANITARY, null);

            // Opens the pattern editor through the storm sewer action factory with the allowed
            // categories and the current pattern id.
            CollectionArguments.ApplicationModel.GetActionFactory<StormSewerActionFactory>()
                .GetOpenPatternEditorAction(patternOptions, patternId).Execute();

        }
        private void EditUnitLoads()
        {

            // -1 is passed when there is no current element, the same as in EditPatterns.
            int nID = -1;
            ReferenceField unitLoadIDField = new ReferenceField(
                CrossElementFieldListManager.Field("SanitaryUnitLoadType_UnitSanitaryLoadId") as Syrofen.Support.Support.IEditField);
            if (ElementId > -1)
            {
                // Uses the current element's unit load id so the editor opens on the selected
                // load.
                nID = (int)unitLoadIDField.GetValue(this.ElementId);                
            }

            // Opens the unit sanitary load editor, selecting nID.
            CollectionArguments.ApplicationModel.GetActionFactory<StormSewerActionFactory>()
                .GetOpenUnitSanitaryLoadEditorAction(nID).Execute();
        }


        private void PatternID_ValueSet(object sender, EventArgs e)
        {
            // Skipped while a commit is already running, which stops the commit from recursing
            // through its own ValueSet events.
            if (!Committing)
            {
                // Position is saved because Commit may move it, and it is put back in the finally
                // block.
                int position = Position;
                Committing = true;
                try
                {
                    Commit();
                }
                finally
                {
                    // Runs even if Commit throws, so the flag never stays set and later edits
                    // still commit.
                    Committing = false;
                    Position = position;
                }
            }
        }
        private void UnitSanitaryLoadID_ValueSet(object sender, EventArgs e)
        {
            // The same guard-and-restore pattern as PatternID_ValueSet, applied to unit load
            // selection.
            if (!Committing)
            {
                int position = Position;
                Committing = true;
                try
                {
                    Commit();
                }
                finally
                {
                    Committing = false;
                    Position = position;
                }
            }
        }
        private IList LoadDefinitionList(
            IFieldDefinition fd,
            int id)
        {
            // The display text is localized through TextManager as each entry's key, and the int
            // enum value is the value. This matches the Key/Value display and value members set on
            // the LoadDefinition definition.
            IList choices = new ArrayList(3);

            choices.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["loaddefinition_sanitaryhydrographtype"], (int)LoadDefinitionEnum.SanitaryHydrographType));
            choices.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["loaddefinition_sanitaryunitloadtype"], (int)LoadDefinitionEnum.SanitaryUnitLoadType));
            choices.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["loaddefinition_sanitarypatternloadtype"], (int)LoadDefinitionEnum.SanitaryPatternLoadType));

            // The id and field definition are ignored, so every row gets the same three choices.
            return choices;
        }

        private IList GetPatternList(
            IFieldDefinition fd,
            int id)
        {
            // only show fixed patterns
            IField categoryField = DomainDataSet.FieldManager.SupportElementField(
                "PatternCategory",
                 (int)Syrofen.Domain.SupportElementType.IdahoPatternElementManager);
            // This is the same pattern manager that PatternElementManager returns, fetched here
            // from DomainDataSet.
            ISupportElementManager sem = DomainDataSet.SupportElementManager(
                (int)Syrofen.Domain.SupportElementType.IdahoPatternElementManager);

            FilterContextCollection contexts = new FilterContextCollection();
            // Keeps only patterns whose PatternCategory equals FIXED.
            contexts.Add(categoryField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.FIXED);
            // The sort collection is empty, so the IDs come back in whatever order the manager
            // returns.
            HmIDCollection ids = (HmIDCollection)sem.SelectElementIDs(new SortContextCollection(), contexts);

            // Adds a FixedLoadPattern entry with value 0 to the filtered IDs, so the user can pick
            // no pattern, which BatchAddNew stores as DBNull.
            ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(
                ids,
                PatternElementManager,
                true,
                new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["FixedLoadPattern"], 0),
                DomainProject.Options.ElementIdentifierFormat);

            // Builds the choice list for this definition and row from the filtered IDs plus the
            // extra entry.
            return wrapper.AvailableChoices(fd, id);
        }

        #endregion Methods 
    } // SanitaryLoadControlCenterTableEditorModel
}
