/*
 * Holds an inflow type and fixed load in memory, outside the domain data, and presents them as
 * editable fields for a single inflow element. InitializeFieldDefinitions binds two disconnected
 * attribute definitions to this object's own InflowType and FixedLoad properties through
 * ObjectAttributeModel, so edits land in the private fields. The inflow-type field is a pick-only
 * list filled by HandleInflowType, which subclasses may override to offer other types. The
 * application model, data set, identifier format and pattern-load flag are kept only for
 * subclasses to read.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    /// <summary>
    /// The name "InflowElementEditorModel" is passed to the base for every subclass, together with
    /// a null third argument.
    /// </summary>
    public abstract class InflowElementEditorModelBase : SingleElementEditorModelBase
    {
        #region Member variables
        private IApplicationModel m_applicationModel;
        private IDomainDataSet m_domainDataSet;
        private ElementIdentifierFormat m_identifierFormat;
        /// <summary>
        /// Stored as the integer value of an InflowTypeEnum. It stays 0 until it is set, because
        /// nothing here gives it an initial value.
        /// </summary>
        private int m_inflowType;
        private double m_fixedLoad;
        /// <summary>
        /// Read only through SupportsPatternLoad; nothing in this class branches on it.
        /// </summary>
        private bool m_boolSupportsPatternLoad;
        #endregion
        #region Construction
        public InflowElementEditorModelBase(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat, Syrofen.Framework.Manager.NumericPresentationManager npm, bool supportsPatternLoad)
            : base("InflowElementEditorModel", npm, null)
        {
            m_applicationModel = aapplicationModel;
            m_domainDataSet = domainDataSet;
            m_identifierFormat = identifierFormat;
            m_boolSupportsPatternLoad = supportsPatternLoad;
        }
        #endregion
        #region Public properties
        public int InflowType
        {
            get
            {
                return m_inflowType;
            }
            set
            {
                m_inflowType = value;
            }
        }

        /// <summary>
        /// Held as a plain double; the flow unit and formatting come only from the field definition
        /// built in InitializeFieldDefinitions.
        /// </summary>
        public double FixedLoad
        {
            get
            {
                return m_fixedLoad;
            }
            set
            {
                m_fixedLoad = value;
            }
        }
        #endregion
        #region Protected methods
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attrDef = null;
            IField field = null;

            // The trailing 0 is the default value. The third argument of ObjectAttributeModel
            // below must match the property name "InflowType" so the field reads and writes
            // m_inflowType.
            attrDef = new DisconnectedAttributeDefinition("InflowType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                "InflowType", string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDef, this, "InflowType");
            // Key and Value refer to the DictionaryEntryEx entries from HandleInflowType, so the
            // list shows localized text and stores the enum's int.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
            ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
            ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
            ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = new ChoicesDelegate(HandleInflowType);

            // Declared in Unit.CFS with default 0.0, and displayed with the standard flow
            // formatter from the numeric presentation manager.
            attrDef = new DisconnectedAttributeDefinition("FixedLoad", typeof(double), "flow", Unit.CFS, ChoiceValidaterFactory.Current.None(),
                "FixedLoadType_FixedLoad", string.Empty, string.Empty, 0.0);
            field = new ObjectAttributeModel(attrDef, this, "FixedLoad");
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
        }

        protected IApplicationModel ApplicationModel
        {
            get
            {
                return m_applicationModel;
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        protected ElementIdentifierFormat IdentifierFormat
        {
            get
            {
                return m_identifierFormat;
            }
        }

        protected bool SupportsPatternLoad
        {
            get
            {
                return m_boolSupportsPatternLoad;
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Builds a new two-entry list on each call and ignores both arguments, so every row offers
        /// the same two choices: fixed load and hydrograph load.
        /// </summary>
        protected virtual IList HandleInflowType(IFieldDefinition fd, int index)
        {
            IList choices = new ArrayList(2);

            choices.Add(new DictionaryEntryEx(TextManager.Current["inflowtype_fixedloadtype"], (int)InflowTypeEnum.FixedLoadType));
            choices.Add(new DictionaryEntryEx(TextManager.Current["inflowtype_hydrographloadtype"], (int)InflowTypeEnum.HydrographLoadType));

            return choices;
        }

        #endregion
    }
}
