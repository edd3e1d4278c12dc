/*
 * Keeps a set of query-based design standard definitions as two parallel collections: the
 * inherited list manager and the DesignStandardDefinitions list. It exposes thirteen field models
 * that read and edit definitions by row, and saves and loads them as XML. The Add and Insert
 * overrides create elements through the base class, which calls NewElement, and then append the
 * result to the definition list. Read turns stored names into live fields only when a domain data
 * set is attached; otherwise it keeps the names as text. Set DomainDataSet before calling Read if
 * live fields are wanted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Calculations.Definitions;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.DesignStandards.Forms
{

    #region DesignStandardQueryBasedDefinitionsManager Class

    /// <summary>
    /// Acts as both the editable row source behind the field models built in InitializeFields and
    /// the storage element that writes and reads the whole set under one XML element.
    /// </summary>
    public class DesignStandardQueryBasedDefinitionsManager : SelectableObjectListManagerBase, IDesignStandardManager, IStorageElement
    {
        #region member variables

        /// <summary>
        /// Holds the definitions that Write saves and Read appends to; it is kept separately from
        /// the base list manager's elements.
        /// </summary>
        private List<IDesignStandardDefinition> m_designStandardDefinitions = new List<IDesignStandardDefinition>();
        /// <summary>
        /// When null, Read keeps stored field names as text, and GetDomainField has no data set to
        /// resolve them against.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        private bool m_boolIsEditable = true;

        /// <summary>
        /// Built again by every InitializeFields call, so field instances taken earlier stop
        /// matching Fields after SupportedFields runs.
        /// </summary>
        private FieldCollection m_fields;
        private IDictionary<string, IField> m_fieldMap;

        private DesignStandardDefinitionManagerType m_definitionManagerType;

        #endregion member variables

        #region Constructors

        /// <summary>
        /// Uses the caller's list itself rather than a copy, so later Add, Read and Clear calls
        /// change that same list.
        /// </summary>
        public DesignStandardQueryBasedDefinitionsManager(IDomainDataSet DomainDataSet, List<IDesignStandardDefinition> designStandardDefinitions, DesignStandardDefinitionManagerType type)
        {
            m_designStandardDefinitions = designStandardDefinitions;
            m_domainDataSet = DomainDataSet;
            // Builds the field models before anything else, because Field and GetDomainField look
            // names up in FieldMap and would fail on a null map.
            InitializeFields();

            m_definitionManagerType = type;
        }

        public DesignStandardQueryBasedDefinitionsManager(IDomainDataSet DomainDataSet, DesignStandardDefinitionManagerType type)
        {
            m_domainDataSet = DomainDataSet;
            InitializeFields();

            m_definitionManagerType = type;
        }

        /// <summary>
        /// Starts with no domain data set, so a Read before DomainDataSet is assigned keeps each
        /// criterion as a field name and alternative name.
        /// </summary>
        public DesignStandardQueryBasedDefinitionsManager(DesignStandardDefinitionManagerType type)
            : this(null, type)
        {

        }

        #endregion constructors

        #region Methods

        /// <summary>
        /// Updates the base list manager first and then the definition list, so both collections
        /// gain the same definition.
        /// </summary>
        public void Add(IDesignStandardDefinition definition)
        {
            base.ListManager.Add(definition);
            // Points the unaltered list at the same list manager instance.
            UnalteredListManager = ListManager;

            // Passes -1 as the position; in this class SetDefaultValues does nothing.
            SetDefaultValues(-1);

            DesignStandardDefinitions.Add(definition);
        }

        /// <summary>
        /// Same as the single-item Add, but for a whole list; an empty list leaves both collections
        /// unchanged.
        /// </summary>
        public void Add(List<IDesignStandardDefinition> listOfDefinitions)
        {
            base.ListManager.AddRange(listOfDefinitions);
            UnalteredListManager = ListManager;
            SetDefaultValues(-1);
            DesignStandardDefinitions.AddRange(listOfDefinitions);
        }

        public override object Insert(int position, object[] aarrayArgs)
        {
            // The base class builds the element through NewElement, so aarrayArgs must follow the
            // fourteen-slot layout NewElement expects, or be empty.
            IDesignStandardDefinition designStandardResultsDefinition = (IDesignStandardDefinition)base.Insert(position, aarrayArgs);
            // If the list already holds an equal definition, the new one gets a fresh
            // DefinitionGuid before it is appended. Copies in the list then keep distinct Guids.
            if (DesignStandardDefinitions.Contains(designStandardResultsDefinition))
            {
                designStandardResultsDefinition.DefinitionGuid = Guid.NewGuid();
            }
            DesignStandardDefinitions.Add(designStandardResultsDefinition);
            return designStandardResultsDefinition;
        }

        public override object Add(object[] aarrayArgs)
        {
            // Same duplicate handling as Insert, applied to an element appended at the end.
            IDesignStandardDefinition designStandardResultsDefinition = (IDesignStandardDefinition)base.Add(aarrayArgs);
            if (DesignStandardDefinitions.Contains(designStandardResultsDefinition))
            {
                designStandardResultsDefinition.DefinitionGuid = Guid.NewGuid();
            }
            DesignStandardDefinitions.Add(designStandardResultsDefinition);
            return designStandardResultsDefinition;
        }

        public void Write(IStorageWriteStream astream)
        {
            // The cast throws InvalidCastException for any stream that is not an XML write stream.
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;
            writeStream.WriteStartElement("Design_Standard_Definitions");

            // Writes the Version value, 3, and a Count that Read uses to decide how many child
            // nodes to consume.
            writeStream.WriteAttribute("Version", Version);
            writeStream.WriteAttribute("Count", m_designStandardDefinitions.Count);

            foreach (IDesignStandardDefinition definition in m_designStandardDefinitions)
            {
                // Each definition writes its own child element, in list order.
                definition.Write(writeStream);
            }

            writeStream.WriteEndElement();
        }

        /// <summary>
        /// Appends to the definition list without clearing it, and adds nothing to the base list
        /// manager.
        /// </summary>
        public void Read(IStorageReadStream readStream, int aiVersion)
        {
            if (readStream == null)
            {
                throw new ArgumentNullException("readStream");
            }
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)readStream;

            // Moves onto the container element so that Count is read from it rather than from the
            // first definition.
            xmlReadStream.NextContentNode();
            // A missing Count gives -1, so the loop runs zero times and nothing is added.
            int count = xmlReadStream.ReadIntAttribute("Count", -1);

            for (int i = 0; i < count; i++)
            {
                // Moves to the next definition node; every attribute read below then comes from
                // that node and falls back to its default when absent.
                xmlReadStream.NextContentNode();

                string strDesignStandardLabel = xmlReadStream.ReadStringAttribute("Design_Standard_Label", string.Empty);
                bool boolEnabled = xmlReadStream.ReadBooleanAttribute("Is_Enabled", false);
                // The stored integer is cast to NotificationLevel with no range check; a missing
                // attribute gives 0.
                NotificationLevel notificationLevel = (NotificationLevel)xmlReadStream.ReadIntAttribute("Notification_Level", 0);
                int intElementType = xmlReadStream.ReadIntAttribute("Domain_Element_Type_ID", -1);

                DomainQueryElement query;
                // The nested query is read only when Has_Query is true, and always with version 7,
                // whatever aiVersion says.
                if (xmlReadStream.ReadBooleanAttribute("Has_Query", false))
                {
                    query = new DomainQueryElement();
                    query.Read(xmlReadStream, 7);
                }
                else
                {
                    query = null;
                }

                string strFieldName = xmlReadStream.ReadStringAttribute("Field_Name", string.Empty);
                string strAlternativeName = xmlReadStream.ReadStringAttribute("Alternative_Name", string.Empty);
                int intComparison = xmlReadStream.ReadIntAttribute("Comparison_Operator", 0);
                string strCriterionValue = xmlReadStream.ReadStringAttribute("Criterion_Value", string.Empty);
                double dblMinimumValue = xmlReadStream.ReadDoubleAttribute("Minimum_Value", 0);
                double dblMaximumValue = xmlReadStream.ReadDoubleAttribute("Maximum_Value", 0);
                int intCriterionEnumValue = xmlReadStream.ReadIntAttribute("Criterion_Enum_Value", 0);

                Unit unit = xmlReadStream.ReadUnitAttribute("Criterion_Unit", Unit.None);
                Guid guid = xmlReadStream.ReadGuidAttribute("Definition_Guid", Guid.Empty);

                IField criterian;
                IDesignStandardDefinition definition;
                // With a data set attached, the stored names are resolved to a live field. Without
                // one, the names are kept as text through the other constructor.
                if (DomainDataSet != null)
                {
                    criterian = Syrofen.DesignStandards.Calculations.DesignStandardLibrary.GetField(DomainDataSet, intElementType, strFieldName, strAlternativeName);
                    if (criterian == null)
                    {
                        // A definition whose field cannot be found is dropped silently. With Count
                        // 5 and one unknown field name, the list gains only 4 entries.
                        continue;
                    }

                    definition = new DesignStandardQueryBasedDefinition(
                   boolEnabled, strDesignStandardLabel, notificationLevel, intElementType, query, criterian, intComparison, strCriterionValue, dblMinimumValue, dblMaximumValue, intCriterionEnumValue, unit, guid);
                    
                }
                else
                {
                    definition = new DesignStandardQueryBasedDefinition(
                    boolEnabled, strDesignStandardLabel, notificationLevel, intElementType, query, strFieldName, strAlternativeName, intComparison, strCriterionValue, dblMinimumValue, dblMaximumValue, intCriterionEnumValue, unit, guid);
                }

                m_designStandardDefinitions.Add(definition);
            }
        }

        /// <summary>
        /// Reads the element type ID and criterion for the given row through the field models, then
        /// resolves a live field from them. The result is null if the field is not found or is not
        /// unitized.
        /// </summary>
        public IUnitizedField GetDomainField(int elementID)
        {
            IField fieldElementTypeID = Field(DesignStandardsFieldName.ElementTypeID);
            IField fieldCriterionField = Field(DesignStandardsFieldName.CriterionField);

            int intElementType = (int)fieldElementTypeID.GetValue(elementID);
            // The criterion value holds the field name as Key and the alternative name as Value;
            // the cast throws if the row holds another type.
            KeyValuePair<string, string> criterion = (KeyValuePair<string, string>)fieldCriterionField.GetValue(elementID);
            string strFieldName = criterion.Key;
            string strAlternativeName = criterion.Value;

            // Uses DomainDataSet as it stands, so this needs a data set assigned first.
            return DesignStandardLibrary.GetField(DomainDataSet, intElementType, strFieldName, strAlternativeName) as IUnitizedField;
        }

        #region Properties

        public override Type ElementType
        {
            get { return typeof(DesignStandardQueryBasedDefinition); }
        }

        /// <summary>
        /// Builds all field models again before returning them, replacing both Fields and FieldMap.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            InitializeFields();
            return Fields;
        }

        /// <summary>
        /// Returns null for any name that InitializeFields did not register.
        /// </summary>
        public IField Field(string name)
        {
            if (FieldMap.ContainsKey(name))
            {
                return FieldMap[name];
            }
            return null;
        }

        public void PostRead()
        {
        }

        public void Clear()
        {
            // Clears the base elements and the definition list together, so neither keeps entries
            // the other has lost.
            Elements().Clear();
            DesignStandardDefinitions.Clear();
        }

        #endregion Properties

        #region IStorageElement implementation

        public List<IDesignStandardDefinition> DesignStandardDefinitions
        {
            get { return m_designStandardDefinitions; }
            // Replacing the list here changes what Write saves and what Read appends to, but not
            // the base list manager's elements.
            set { m_designStandardDefinitions = value; }
        }

        public int Version
        {
            // Written as the Version attribute by Write.
            get { return 3; }
        }

        #endregion IStorageElement implementation

        #region INamable implementation

        /// <summary>
        /// Id, LazyRead and Name are fixed values for this storage element; LazyRead being false
        /// means it is not marked for deferred reading.
        /// </summary>
        public int Id
        {
            get
            {
                return 169;
            }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return "DesignStandardDefinitionsManager"; }
        }

        #endregion INamable implementation

        #region Implementation

        public IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
            set
            {
                m_domainDataSet = value;
            }
        }


        private FieldCollection Fields
        {
            get
            {
                return m_fields;
            }
        }

        private IDictionary<string, IField> FieldMap
        {
            get
            {
                return m_fieldMap;
            }
        }

        /// <summary>
        /// With null or empty arguments this returns a default definition: enabled, empty label,
        /// Information level, element type 0, no query, comparison -1, zero bounds and a fresh
        /// Guid.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs == null || aarrayArgs.Length == 0)
            {
                return new DesignStandardQueryBasedDefinition(
                    true, "", NotificationLevel.Information, 0, null, string.Empty, string.Empty, -1, "", 0, 0, 0, Unit.None, Guid.NewGuid());
            }

            // Slot 13 is turned into a string and parsed as a Guid, so it must hold a Guid or its
            // text form. With fewer than fourteen slots this throws IndexOutOfRangeException.
            Guid guid = new Guid(aarrayArgs[13].ToString());
            // The direct casts need exact types: an int in slot 9, for example, throws
            // InvalidCastException when cast to double. Slots 1 and 8 go through ToString and so
            // accept any non-null object.
            return new DesignStandardQueryBasedDefinition(
                (bool)aarrayArgs[0],
                aarrayArgs[1].ToString(),
                (NotificationLevel)aarrayArgs[2],
                (int)aarrayArgs[3],
                (DomainQueryElement)aarrayArgs[4],
                (string)aarrayArgs[5], (string)aarrayArgs[6],
                (int)aarrayArgs[7],
                aarrayArgs[8].ToString(),
                (double)aarrayArgs[9],
                (double)aarrayArgs[10],
                (int)aarrayArgs[11],   // CriterionEnum
                (Unit)aarrayArgs[12], guid);

        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        private void InitializeFields()
        {
            // Sized for the thirteen field models added below, which is the number registered.
            int maximumNumberOfFields = 13;
            // Both collections are created again on each call, so fields from earlier calls are no
            // longer in the map.
            m_fields = new FieldCollection(maximumNumberOfFields);
            m_fieldMap = new Dictionary<string, IField>(maximumNumberOfFields);

            IField field = null;

            // Each model is given this manager as its row source, plus the same name it is
            // registered under, which Field later looks up.
            field = new UnitizedObjectListAttributeModel(
                new DisconnectedAttributeDefinition(DesignStandardsFieldName.StandardLabel, typeof(string), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_Label", string.Empty, string.Empty, string.Empty),
                this, DesignStandardsFieldName.StandardLabel);
            Fields.Add(field);
            // Dictionary.Add throws ArgumentException if two models share a name, so each name may
            // be registered only once.
            FieldMap.Add(field.Name, field);

            field = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(DesignStandardsFieldName.MessageLevel, typeof(NotificationLevel), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant()),
                this, DesignStandardsFieldName.MessageLevel);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new UnitizedObjectListAttributeModel(
                new DisconnectedAttributeDefinition(DesignStandardsFieldName.Enabled, typeof(bool), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_isEnabled", string.Empty, string.Empty, true),
                this, DesignStandardsFieldName.Enabled);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new ObjectListAttributeModel(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.ElementTypeID, typeof(int), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_DomainElementTypeID", string.Empty, string.Empty, 0),
               this, DesignStandardsFieldName.ElementTypeID);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            // The criterion field stores both names as one KeyValuePair, which GetDomainField
            // unpacks.
            field = new ObjectListAttributeModel(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.CriterionField, typeof(KeyValuePair<string, string>)),
               this, DesignStandardsFieldName.CriterionField);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new ObjectListAttributeModel(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.ComparisonOperator, typeof(int), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant()),
               this, DesignStandardsFieldName.ComparisonOperator);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            // Criterion value, minimum and maximum use a dedicated criterion-value field type with
            // string as the value type.
            field = new DesignStandardsCriterionValueStringUnitizedField(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.CriterionValue, typeof(string), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_CriterionValue", string.Empty, string.Empty, string.Empty),
               this, DesignStandardsFieldName.CriterionValue);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new DesignStandardsCriterionValueStringUnitizedField(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.MinimumValue, typeof(string), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_MinimumValue", string.Empty, string.Empty, 0.0),
               this, DesignStandardsFieldName.MinimumValue);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new DesignStandardsCriterionValueStringUnitizedField(
               new DisconnectedAttributeDefinition(DesignStandardsFieldName.MaximumValue, typeof(string), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_MaximumValue", string.Empty, string.Empty, 0.0),
               this, DesignStandardsFieldName.MaximumValue);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            // The unit field defaults to Unit.UnitlessUnit, while the other unitized definitions
            // here use Unit.None as their unit.
            field = new DesignStandardsCriterionDisplayUnitField(
            new DisconnectedAttributeDefinition(DesignStandardsFieldName.CriterionUnit, typeof(Unit), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_CriterionUnit", string.Empty, string.Empty, Unit.UnitlessUnit),
            this, DesignStandardsFieldName.CriterionUnit);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(DesignStandardsFieldName.Query, typeof(DomainQueryElement), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_Query", string.Empty, string.Empty, null),
                this, DesignStandardsFieldName.Query);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            // Its default is the all-elements query string defined on DesignStandardDefinition.
            field = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(DesignStandardsFieldName.QueryString, typeof(string), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant(), Unit.None, ChoiceValidaterFactory.Current.None(), "DesignStandardsDefinition_QueryString", string.Empty, string.Empty, DesignStandardDefinition.AllElementsQueryString),
                this, DesignStandardsFieldName.QueryString);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);

            field = new ObjectListAttributeModel(
            new DisconnectedAttributeDefinition(DesignStandardsFieldName.CriterionEnumValue, typeof(int), StandardNumericFormatters.SimpleVariableFormatter1P1.ToString().ToLowerInvariant()),
            this, DesignStandardsFieldName.CriterionEnumValue);
            Fields.Add(field);
            FieldMap.Add(field.Name, field);
        }

        #endregion implementation

        #region Variables

        //Constants

        public const int NodeDomainElementTypeIdWrapper = 2;
        public const int LinkDomainElementTypeIdWrapper = 3;

        public const int DerivedLinkResults_UnifiedLengthFieldTypeID = 2176;
        public const int DerivedLinkResults_SlopeFieldTypeID = 2178;
        public const int DerivedPhysicalLinkResults_UnifiedRiseFieldTypeID = 2181;
        public const int DerivedLinkResults_PressurePipeHeightFieldTypeID = 1202;
        public const int Physical_LateralDiameterFieldTypeID = 1385;

        public const int PhysicalAlternativeTypeID = 4;

        #endregion

        /// <summary>
        /// Set once by the constructor and never changed afterwards.
        /// </summary>
        public DesignStandardDefinitionManagerType ManagerType
        {
            get { return m_definitionManagerType; }
        }

        /// <summary>
        /// Starts as true; nothing in this class reads it when adding or removing definitions.
        /// </summary>
        public bool IsEditable
        {
            get { return m_boolIsEditable; }
            set { m_boolIsEditable = value; }
        }

        /// <summary>
        /// Starts false, and nothing in this class reads or changes it apart from the Expanded
        /// property.
        /// </summary>
        private bool m_boolExpanded;
        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }
        #endregion
    }

    #endregion
}
