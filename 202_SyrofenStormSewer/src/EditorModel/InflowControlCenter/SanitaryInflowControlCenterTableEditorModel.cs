/*
 * Extends the inflow grid with sanitary inflow patterns. It adds a base-inflow column and a
 * pattern-choice column, and both are editable only on rows whose inflow type is
 * InflowPatternType. Field and column setup run the base first and add the pattern parts only when
 * the base produced output and the element type is not StormVirtualLink. BatchAddNew can write a
 * fixed load or a pattern with its base inflow into the new row. PatternList limits the pattern
 * choices to the sanitary category, and SupportedFields caches a name-to-field map built from the
 * supported fields plus the ID and label fields.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    public class SanitaryInflowControlCenterTableEditorModel : InflowControlCenterTableEditorModel
    {
        #region Member variables
        private IDictionary m_fieldMap;
        #endregion
        #region Construction
        public SanitaryInflowControlCenterTableEditorModel(ICollectionFieldListManager cflm, string name, Syrofen.Framework.Manager.NumericPresentationManager npm, int elementTypeID, CollectionEventArgs args)
            : base(cflm, name, npm, elementTypeID, args)
        {
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Expects parameters[2] to be a boxed int pattern ID and parameters[3] a boxed double base
        /// inflow for the pattern type; the other types are given the inflow type and fixed load only
        /// (the control center's add dialog passes two values).
        /// </summary>
        public override void BatchAddNew(int elementID, params object[] parameters)
        {
            // For InflowPatternType the caller must also pass parameters[2] and parameters[3].
            // With only two values, reading parameters[2] throws.
            InflowTypeEnum inflowType = (InflowTypeEnum)parameters[0];
            NewInflowType = (int)inflowType;
            double fixedLoad = (double)parameters[1];
            // Same order as the base: move to the last row, add, then write through the returned
            // row index.
            Position = CrossElementFieldListManager.Count - 1;
            int pos = BatchAddNew(elementID);
            // HydrographLoadType has no case, so only its inflow type is stored.
            switch (inflowType)
            {
                case InflowTypeEnum.FixedLoadType:
                    #region Fixed Load
                    IEditField fixedLoadfield = (IEditField)CrossElementFieldListManager.Field("FixedLoadType_FixedLoad");
                    fixedLoadfield.SetValue(ElementIdAt(pos), fixedLoad);
                    #endregion
                    break;
                case InflowTypeEnum.InflowPatternType:
                    #region Inflow pattern type
                    int pattern = ((int)parameters[2]);
                    double baseInflow = ((double)parameters[3]);
                    IEditField inflowPatternfield = (IEditField)CrossElementFieldListManager.Field("InflowPatternType_InflowPattern");
                    IEditField baseInflowfield = (IEditField)CrossElementFieldListManager.Field("InflowPatternType_BaseInflow");

                    ((IUnitizedField)baseInflowfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.GPDPerCapita;
                    baseInflowfield.SetValue(ElementIdAt(pos), baseInflow);


                    // The pattern ID is written through a ReferenceField around the raw pattern
                    // field, not through the raw field itself.
                    IEditField inflowPatternReferenceField = new ReferenceField( inflowPatternfield );
                    inflowPatternReferenceField.SetValue( ElementIdAt( pos ), pattern );
                    #endregion
                    break;
            }
        }
        #endregion
        #region Protected methods
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            // An empty list means the base setup returned early, so no pattern fields are added.
            if (FieldDefinitions.Count == 0) return;
            DomainElementType id = (DomainElementType)ElementTypeID;
            // StormVirtualLink rows get only the base columns, with no base inflow and no pattern.
            if (id != DomainElementType.StormVirtualLink)
            {
                IField field = null;

                // BaseInflow - A double
                field = CrossElementFieldListManager.Field("InflowPatternType_BaseInflow");
                // The formatter name comes from the field's own type instead of the standard flow
                // formatter used for the fixed load.
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                    ((IEditField)field).DefaultValue,
                    NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleInflowPatternReadOnly);

                // InflowPattern - A pattern reference
                field = CrossElementFieldListManager.Field("InflowPatternType_InflowPattern");
                // The raw pattern field is wrapped in CollectionReferenceField, and every later
                // setting applies to the definition built on this wrapper.
                field = new CollectionReferenceField(field as IEditField);
                // Each setting below goes to this definition through Count - 1, so nothing may be
                // added to FieldDefinitions between this Add and the loop.
                FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(PatternList);
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleInflowPatternReadOnly);

                // The delegate reads this.ElementId each time a command runs, not once at setup,
                // so the commands act on the element that is current at that moment.
                Syrofen.Framework.Support.CommandItemCollection coll = Syrofen.StormSewer.Library.GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field, this.CollectionArguments.ApplicationModel, delegate() { return this.ElementId; }, this);

                // The support-element commands are attached to the pattern definition as extra
                // edit commands.
                for (int i = 0; i < coll.Count; i++)
                {
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(coll[i]);
                }
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            if (ColumnDefinitions.Count == 0) return;
            DomainElementType id = (DomainElementType)ElementTypeID;
            if (id != DomainElementType.StormVirtualLink)
            {
                // Each Insert goes just before the last column, the hydrograph list. From ID,
                // Label, InflowType, FixedLoad, HydrographList the two inserts give ID, Label,
                // InflowType, FixedLoad, BaseInflow, Pattern, HydrographList.
                ColumnDefinitions.Insert(ColumnDefinitions.Count - 1, new ColumnDefinition(FieldDefinitionNamed("InflowPatternType_BaseInflow"), 15));
                ColumnDefinitions.Insert(ColumnDefinitions.Count - 1, new ColumnDefinition(FieldDefinitionNamed("InflowPatternType_InflowPattern"), 15));
            }
        }

        protected override IDictionary SupportedFields
        {
            get
            {
                // Built once on first read and cached. Later changes to the supported fields are
                // not picked up.
                if (m_fieldMap == null)
                {
                    FieldCollection fc = CrossElementFieldListManager.SupportedFields();

                    m_fieldMap = new Hashtable(fc.Count);
                    for (int i = 0; i < fc.Count; i++)
                    {
                        m_fieldMap.Add(fc[i].Name, fc[i]);
                    }
                    // Hashtable.Add throws on a repeated key, so the ID and label field names must
                    // not already be among the supported fields.
                    m_fieldMap.Add(IdField.Name, IdField);
                    m_fieldMap.Add(LabelField.Name, LabelField);
                }
                return m_fieldMap;
            }
        }

        #endregion
        #region Private methods
        /// <summary>
        /// Opens the pattern editor modally for the SANITARY and FIXED categories.
        /// </summary>
        private void EditPatterns()
        {
            IDictionary catTypes = new Hashtable();

            catTypes.Add( PatternCategoryEnum.SANITARY, null );
            catTypes.Add( PatternCategoryEnum.FIXED, null );

            PatternEditorFormModel ef = new PatternEditorFormModel( DomainApplicationModel, catTypes );
            PatternEditorForm ff = new PatternEditorForm( ef );
            FormLibrary.ShowDialog( ff, DomainApplicationModel.UserInterface.OwnerWindow, true );
            // Raises ItemsAdded with an empty list after the dialog closes, so listeners can
            // refresh after patterns were edited.
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsAdded, new ArrayList() ) );
        }

        /// <summary>
        /// Returns false, meaning editable, only when the row's InflowType is InflowPatternType;
        /// both pattern columns use this rule.
        /// </summary>
        private bool HandleInflowPatternReadOnly(IFieldDefinition fd, int id)
        {
            IField field = CrossElementFieldListManager.Field("InflowType");
            
            return ((InflowTypeEnum)field.GetValue(id) != InflowTypeEnum.InflowPatternType);
        }

        /// <summary>
        /// Builds a new choice list on each call from the current pattern support elements, so
        /// newly added patterns appear.
        /// </summary>
        private IList PatternList(IFieldDefinition fd, int id)
        {
            IField field = DomainDataSet.FieldManager.SupportElementField("PatternCategory", (int)SupportElementType.IdahoPatternElementManager);
            ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);

            FilterContextCollection fcc = new FilterContextCollection();
            // Only patterns whose PatternCategory equals SANITARY are selected; FIXED patterns are
            // not listed.
            fcc.Add(field, ComparisonOperator.EqualTo, (int)PatternCategoryEnum.SANITARY);

            // Patterns.
            HmIDCollection sepatterns = (HmIDCollection)sem.SelectElementIDs(new SortContextCollection(), fcc);
            // Besides the selected patterns, the wrapper adds an extra choice with value 0 under
            // the FixedLoadPattern text, and shows names in the current project's identifier
            // format.
            ModelingElementManagerWrapper enw = new ModelingElementManagerWrapper(sepatterns, DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                true, new DictionaryEntryEx(TextManager.Current["FixedLoadPattern"], 0),
                DomainApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat);
            return enw.AvailableChoices(fd, id);
        }
        #endregion
    }
}
