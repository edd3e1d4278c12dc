/*
 * Editor model exposing a reduced set of inflow fields for sanitary projects. The constructor
 * builds the field list: the base definitions first, then a flow field bound to PatternBaseFlow
 * and a pick-only choice field bound to PatternID. The choice field gets its options from
 * PatternList when asked, which queries the pattern support elements of the fixed-load category.
 * HandleInflowType supplies the inflow-type choices, with the pattern option depending on
 * SupportsPatternLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    /// <summary>
    /// Provides access to a subset of inflow element view fields.
    /// Specifically this EEM Provides access to a subset of properties that are enabled for Sanitary projects.
    /// </summary>
    public class SanitaryInflowElementEditorModel : InflowElementEditorModelBase
    {
        /// <summary>
        /// Backing value for PatternBaseFlow. The strings "PatternBaseFlow" and "PatternID" passed
        /// to ObjectAttributeModel and listed in ElementProperties match these property names
        /// exactly.
        /// </summary>
        private double m_doublePatternBaseFlow;
        private int m_intPatternID;

        public SanitaryInflowElementEditorModel(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet,
                                       ElementIdentifierFormat identifierFormat, NumericPresentationManager npm,
                                       bool supportsPatternLoad)
            : base(aapplicationModel, domainDataSet, identifierFormat, npm, supportsPatternLoad)
        {
            // Runs after the base constructor, so ApplicationModel and NumericPresentationManager
            // are already set when the definitions are built.
            InitializeFieldDefinitions();
        }

        #region Properties

        public double PatternBaseFlow
        {
            get { return m_doublePatternBaseFlow; }
            set { m_doublePatternBaseFlow = value; }
        }

        public int PatternID
        {
            get { return m_intPatternID; }
            set { m_intPatternID = value; }
        }

        #endregion // Properties

        #region Public & Protected Methods

        /// <summary>
        /// Helper routine to create all the field defintions for this editor.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // With no application model the method returns before clearing, so any existing
            // definitions stay as they were.
            if (ApplicationModel == null)
                return;

            // clear out any existing field definitions
            FieldDefinitions.Clear();

            // Clearing first means a repeated call rebuilds one set of base and sanitary
            // definitions instead of appending duplicates.
            base.InitializeFieldDefinitions();

            IAttributeDefinition ad;
            IField genField;

            // Base flow defaults to 0.0 in CFS, uses the "flow" unit type and has no validation
            // beyond the empty validator.
            ad = new DisconnectedAttributeDefinition("PatternBaseFlow", // Name
            typeof(double), // DataType
            "flow", // UnitTypeName
            Unit.CFS, // DefaultUnit
            ChoiceValidaterFactory.Current.None(), // Validator
            "InflowPatternType_BaseInflow", // CaptionTextLookupKey
            String.Empty, // ImageFilterText
            String.Empty, // HelpDescriptionTextLookupKey
            0.0);

            genField = new ObjectAttributeModel(ad, this, "PatternBaseFlow");
            // Display formatting comes from the standard Flow formatter looked up by name in the
            // numeric presentation manager.
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, genField, genField.Name,
                                                        NumericPresentationManager[
                                                            NumericFormatterLibrary.GetNumericFormatterName(
                                                                StandardNumericFormatters.Flow)
                                                            ]));

            // Pattern ID is unitless and defaults to 0, the same value as the leading entry that
            // PatternList adds to its choices.
            ad = new DisconnectedAttributeDefinition("PatternID", // Name
           typeof(int), // DataType
           String.Empty, // UnitTypeName
           Unit.None, // DefaultUnit
           ChoiceValidaterFactory.Current.None(), // Validator
           "InflowPatternType_InflowPattern", // CaptionTextLookupKey
           String.Empty, // ImageFilterText
            String.Empty, // HelpDescriptionTextLookupKey
           0);

            genField = new ObjectAttributeModel(ad, this, "PatternID");
            // The choice entries are DictionaryEntryEx items. Key is shown to the user and Value
            // is stored as the ID. PickOnly limits input to the listed choices, which PatternList
            // builds on demand.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, genField, genField.Name));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoicesDelegate =
                new ChoicesDelegate(PatternList);
        }

        #endregion // Public & Protected Methods

        #region Overrides

        protected override string[] ElementProperties
        {
            // Names of the element properties this editor handles: the inflow type, the fixed load
            // and the two pattern properties declared here.
            get { return new string[] { "InflowType", "FixedLoad", "PatternBaseFlow", "PatternID" }; }
        }

        protected override IList HandleInflowType(IFieldDefinition fd, int index)
        {
            // The initial capacity of 2 is only a hint. The list grows if the third entry is
            // added.
            ArrayList choiceList = new ArrayList(2);
            choiceList.Add(new DictionaryEntryEx(
                TextManager.Current["inflowtype_fixedloadtype"],
                (int)InflowTypeEnum.FixedLoadType));

            choiceList.Add(new DictionaryEntryEx(
                TextManager.Current["inflowtype_hydrographloadtype"],
                (int)InflowTypeEnum.HydrographLoadType));

            // Without pattern-load support only the fixed-load and hydrograph choices are
            // returned, so a pattern inflow type cannot be picked.
            if (SupportsPatternLoad)
            {
                choiceList.Add(new DictionaryEntryEx(
                TextManager.Current["inflowtype_inflowpatterntype"],
                (int)InflowTypeEnum.InflowPatternType));
            }

            return choiceList;
        }

        #endregion // Overrides

        #region Private Methods

        /// <summary>
        /// Builds the PatternID choices. The field definition and id are passed through unchanged
        /// to the wrapper.
        /// </summary>
        private IList PatternList(IFieldDefinition fd, int id)
        {
            // First build the filter
            IField hmField = DomainDataSet.FieldManager.SupportElementField("PatternCategory"
                                         , (int)SupportElementType.IdahoPatternElementManager);
            FilterContextCollection cfc = new FilterContextCollection();

            // Only patterns whose PatternCategory equals FixedLoad pass the filter. The empty sort
            // collection leaves the selection unsorted.
            cfc.Add(hmField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.FixedLoad);
            HmIDCollection ids =
                (HmIDCollection)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(
                                                                                new SortContextCollection(), cfc);

            // The wrapper combines the selected IDs with the same pattern manager. It also carries
            // an extra entry with value 0, captioned by the "FixedLoadPattern" text, and uses the
            // current project's identifier format.
            ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(
                ids,
                DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                true,
                new DictionaryEntryEx(TextManager.Current["FixedLoadPattern"],
                                   0)
                                   ,
                ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

            // Result entries follow the Key/Value shape that the PatternID choice field displays
            // and stores.
            return wrapper.AvailableChoices(fd, id);
        }

        #endregion // Private Methods
    }
}
