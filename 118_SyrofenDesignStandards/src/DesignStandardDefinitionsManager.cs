/*
 * Keeps the list of design standard definitions for a data set and loads them from an XML storage
 * stream. Read walks one content node per definition and reads its attributes, using defaults for
 * any that are missing. When a DomainDataSet is present, the target field is resolved at once
 * through DesignStandardLibrary.GetField; otherwise the definition keeps the field and alternative
 * names. GetDomainField works the other way: it reads the element type and the name pair from this
 * manager's own fields for a row, then resolves the domain field. Several interface members for
 * writing, querying and bulk adding throw NotImplementedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.DesignStandards.Calculations;
using Syrofen.DesignStandards.Calculations.Definitions;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.DesignStandards
{
    public class DesignStandardDefinitionsManager : ISelectableManager, IDesignStandardManager
    {
        #region Constants

        public const int NodeDomainElementTypeIdWrapper = 2;
        public const int LinkDomainElementTypeIdWrapper = 3;
        public const int DerivedLinkResults_UnifiedLengthFieldTypeID = 2176;
        public const int DerivedLinkResults_SlopeFieldTypeID = 2178;
        public const int DerivedPhysicalLinkResults_UnifiedRiseFieldTypeID = 2181;
        public const int DerivedLinkResults_PressurePipeHeightFieldTypeID = 1202;
        public const int PhysicalAlternativeTypeID = 4;

        #endregion Constants

        #region Fields

        private IDomainDataSet m_domainDataSet;
        private IDictionary<String, IField> m_fieldMap;
        /// <summary>
        /// Starts as an empty list. The first constructor replaces it with the caller's list, so
        /// that list object is shared, not copied.
        /// </summary>
        private List<IDesignStandardDefinition> m_designStandardDefinitions = new List<IDesignStandardDefinition>();

        private bool m_boolIsEditable = true;
        private DesignStandardDefinitionManagerType m_definitionManagerType;
        private bool m_boolExpanded;

        #endregion Fields

        #region Constructors

        public DesignStandardDefinitionsManager(IDomainDataSet DomainDataSet, List<IDesignStandardDefinition> designStandardDefinitions, DesignStandardDefinitionManagerType type)
        {
            m_designStandardDefinitions = designStandardDefinitions;
            m_domainDataSet = DomainDataSet;
            m_definitionManagerType = type;
        }

        public DesignStandardDefinitionsManager(IDomainDataSet DomainDataSet, DesignStandardDefinitionManagerType type)
        {
            m_domainDataSet = DomainDataSet;
            m_definitionManagerType = type;
        }

        /// <summary>
        /// With no data set, Read builds definitions from names only, until DomainDataSet is set.
        /// </summary>
        public DesignStandardDefinitionsManager(DesignStandardDefinitionManagerType type)
        {
            m_definitionManagerType = type;
        }

        #endregion Constructors

        #region Public methods

        public void Add(IDesignStandardDefinition definition)
        {
            // Goes through the property, so the definition is added to whichever list the
            // DesignStandardDefinitions setter last assigned.
            DesignStandardDefinitions.Add(definition);
        }

        /// <summary>
        /// aiVersion is never read, so every stored version is read the same way.
        /// </summary>
        public void Read(IStorageReadStream readStream, int aiVersion)
        {
            if (readStream == null)
            {
                throw new ArgumentNullException("readStream");
            }

            // A stream that is not an IStorageXmlReadStream fails here with an
            // InvalidCastException.
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)readStream;

            // Moves onto the container node whose Count attribute gives the number of definition
            // nodes that follow.
            xmlReadStream.NextContentNode();

            // A missing Count reads as -1, so the loop runs zero times and nothing is added.
            int count = xmlReadStream.ReadIntAttribute("Count", -1);
            for (int i = 0; i < count; ++i)
            {
                xmlReadStream.NextContentNode();
                String label = xmlReadStream.ReadStringAttribute("Design_Standard_Label", String.Empty);
                bool enabled = xmlReadStream.ReadBooleanAttribute("Is_Enabled", false);
                // A missing level reads as 0 and is cast straight to NotificationLevel.
                NotificationLevel level = (NotificationLevel)xmlReadStream.ReadIntAttribute("Notification_Level", 0);
                int typeID = xmlReadStream.ReadIntAttribute("Domain_Element_Type_ID", -1);
                String fieldName = xmlReadStream.ReadStringAttribute("Field_Name", String.Empty);
                String alternativeName = xmlReadStream.ReadStringAttribute("Alternative_Name", String.Empty);
                int op = xmlReadStream.ReadIntAttribute("Comparison_Operator", 0);
                String val = xmlReadStream.ReadStringAttribute("Criterion_Value", String.Empty);
                double min = xmlReadStream.ReadDoubleAttribute("Minimum_Value", 0);
                double max = xmlReadStream.ReadDoubleAttribute("Maximum_Value", 0);
                int enumVal = xmlReadStream.ReadIntAttribute("Criterion_Enum_Value", 0);
                Unit unit = xmlReadStream.ReadUnitAttribute("Criterion_Unit", Unit.None);
                Guid id = xmlReadStream.ReadGuidAttribute("Definition_Guid", Guid.Empty);


                IDesignStandardDefinition definition;
                // The data set decides the constructor: with one, the field is resolved now;
                // without one, only the names are kept.
                if (DomainDataSet != null)
                {
                    // GetField returns null when either name is empty, and that null is passed on
                    // to the definition.
                    IField field = DesignStandardLibrary.GetField(DomainDataSet, typeID, fieldName, alternativeName);

                    definition = new DesignStandardDefinition(enabled, label, level, typeID, field, op, val, min, max, enumVal, unit, id);
                }
                else
                {
                    definition = new DesignStandardDefinition(enabled, label, level, typeID, fieldName, alternativeName, op, val, min, max, enumVal, unit, id);
                }
                // Definitions are appended to the current list without clearing it first, so
                // reading twice adds them twice.
                m_designStandardDefinitions.Add(definition);
            }
        }

        /// <summary>
        /// elementID names a row of this manager's own fields. ElementTypeID gives the domain
        /// element type, and CriterionField holds a pair whose key is the field name and whose
        /// value is the alternative name. The result is cast with as, so a field that is not an
        /// IUnitizedField yields null.
        /// </summary>
        public IUnitizedField GetDomainField(int elementID)
        {
            IField elementTypeField = Field(DesignStandardsFieldName.ElementTypeID);
            IField fieldTypeField = Field(DesignStandardsFieldName.CriterionField);

            int elementType = (int)elementTypeField.GetValue(elementID);
            KeyValuePair<String, String> targetIDPair = (KeyValuePair<String, String>)fieldTypeField.GetValue(elementID);

            String fieldName = targetIDPair.Key;
            String alternativeName = targetIDPair.Value;

            return DesignStandardLibrary.GetField(DomainDataSet, elementType, fieldName, alternativeName) as IUnitizedField;
        }

        #endregion Public methods

        #region ISelectableManager Members

        public Type ElementType
        {
            get { return typeof(IDesignStandardDefinition); }
        }

        /// <summary>
        /// Unknown names return null rather than throwing.
        /// </summary>
        public IField Field(String name)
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

        public IList NodesWithParentId(int aintParentId)
        {
            throw new NotImplementedException();
        }

        #endregion ISelectableManager Members

        #region Public properties

        public List<IDesignStandardDefinition> DesignStandardDefinitions
        {
            get { return m_designStandardDefinitions; }
            set { m_designStandardDefinitions = value; }
        }

        #endregion Public properties

        #region IStorageElement Members

        public int Version
        {
            get { return 3; }
        }

        #endregion IStorageElement Members

        #region Private Properties

        /// <summary>
        /// Set this before Read so that stored field names are resolved to fields.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }

        public DesignStandardDefinitionManagerType ManagerType
        {
            get { return m_definitionManagerType; }
        }

        private IDictionary<String, IField> FieldMap
        {
            get { return m_fieldMap; }
        }

        #endregion Private Properties

        #region IStorageAtom Members

        public int Id
        {
            get { return 169; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        #endregion

        #region INamable Members

        public String Name
        {
            get { return "DesignStandardDefinitionsManager"; }
        }

        #endregion

        #region ISelectableManager2 Members

        public bool IsEditable
        {
            get { return m_boolIsEditable; }
            set { m_boolIsEditable = value; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        public void Add(List<IDesignStandardDefinition> definitions)
        {
            throw new NotImplementedException();
        }

        public void Write(IStorageWriteStream astream)
        {
            throw new NotImplementedException();
        }

        public IFieldCollectionDataReader GetDataReader(String queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            throw new NotImplementedException();
        }

        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            throw new NotImplementedException();
        }

        public void Validate(FilterContextCollection filterContextCollection)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
