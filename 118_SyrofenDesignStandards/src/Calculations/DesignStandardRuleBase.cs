using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Calculations
{
    /// <summary>
    /// Base class for all DesignStandardRules which contain the logif for evaluating 
    /// fields of ElementManagers based on their domain standards.
    /// </summary>
    public abstract class DesignStandardRuleBase : IDesignStandardRule 
    {
        #region Fields

        /// <summary>
        /// A flag indicating whether or not the design standard ID enabled or disabled
        /// </summary>
        private bool m_isEnabled; 

        /// <summary>
        /// Label that is displayed in standard messages i.e, a street standard
        /// </summary>
        private string m_standardLabel;

        /// <summary>
        /// Severity of the message notification
        /// </summary>
        private NotificationLevel m_messageLevel; 

        /// <summary>
        /// ModelingElementType
        /// </summary>
        private int m_elementTypeID; 

        /// <summary>
        /// Field that holds the critertion for this standard
        /// </summary>
        private IField m_criterionField; 

        /// <summary>
        /// Comparison operator used to evaluate fields
        /// </summary>
        private int m_criterionComparisonOperator; // Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual

        /// <summary>
        /// Unit used in the standard
        /// </summary>
        private Unit m_criterionUnit; 

        /// <summary>
        /// Value of the criterion
        /// </summary>
        private string m_criterionValue;

        /// <summary>
        /// GUID that can be used to link the rule back to the definition file. It is
        /// used for storing Ignored standards.
        /// </summary>
        private Guid m_definitionGuid;

        #endregion

        #region Constructors

        /// <summary>
        /// The comparison operator is kept as an int; the subclasses cast it to ComparisonOperator
        /// when filtering and building messages.
        /// </summary>
        public DesignStandardRuleBase(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator,Unit criterionUnit, string criterionValue)
        {
            m_isEnabled = isEnabled;
            m_standardLabel = standardLabel;
            m_messageLevel = messageLevel;
            m_elementTypeID = domainElementTypeID;
            m_criterionField = criterionField;
            m_criterionComparisonOperator = criterionComparisonOperator;
            m_criterionUnit = criterionUnit;
            m_criterionValue = criterionValue;
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// The default keeps every selected ID; subclasses can override it to narrow the IDs that
        /// receive messages.
        /// </summary>
        public virtual HmIDCollection GetIDS(HmIDCollection filteredIDS)
        {
            return filteredIDS;
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Compares all of the fields in m_targetElements to m_criterionField based on m_criterionComparisonOperator
        /// and returns messages for those fields that don't match the standard.
        /// </summary>
        /// <returns>List of IDesignStandardMessage messages describing those fields that don't match the standard</returns>
        public abstract List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index);

        #endregion

        /// <summary>
        /// Checks this rule's own element type, field and alternative; a negative element type
        /// yields null, not an empty list, so callers must handle null.
        /// </summary>
        public virtual List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet,int index)
        {
            if (DomainDataSet == null)
            {
                throw new ArgumentNullException();
            }
            if(ElementTypeID>=0)
            {
                return CheckForMessages(DomainDataSet, ElementTypeID, TargetFieldName, TargetAlternativeName, index);
            }
            return null;            
        }

        private static System.Collections.ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType, IDomainDataSet domainDataSet)
        {
            System.Collections.ArrayList typeIds = new System.Collections.ArrayList();

            // Collects the IDs of every element type in the data set whose shape type matches the
            // argument.
            foreach (IDomainElementType domainElementType in domainDataSet.DomainDataSetType().DomainElementTypes(false))
            {
                if (domainElementType.DomainElementShapeType() == shapeType)
                {
                    typeIds.Add(domainElementType.Id);
                }
            }
            return typeIds;
        }

        #region Properties

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { m_isEnabled = value; }
        }

        public string StandardLabel
        {
            get { return m_standardLabel; }
            set { m_standardLabel = value; }
        }

        public NotificationLevel MessageLevel
        {
            get { return m_messageLevel; }
            set { m_messageLevel = value; }
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
            set { m_elementTypeID = value; }
        }

        public IField CriterionField
        {
            get { return m_criterionField; }
            set { m_criterionField = value; }
        }

        public int CriterionComparisonOperator
        {
            get { return m_criterionComparisonOperator; }
            set { m_criterionComparisonOperator = value; }
        }

        public Unit CriterionUnit
        {
            get { return m_criterionUnit; }
            set { m_criterionUnit = value; }
        }

        public string CriterionValue
        {
            get { return m_criterionValue; }
            set { m_criterionValue = value; }
        }

        public Guid DefinitionGuid
        {
            get { return m_definitionGuid; }
            set { m_definitionGuid = value; }
        }

        public string TargetFieldName
        {
            get 
            { 
                // Throws if no criterion field is set.
                return CriterionField.Name; 
            }
        }

        public bool UpdateField(IDomainDataSet domainDataSet, string newTargetFieldName, string newAlternativeName)
        {
            // The replacement is accepted only when the lookup returns a field whose name equals
            // the requested one; otherwise the current field is kept and false is returned.
            IField newField = domainDataSet.DomainElementManager(ElementTypeID).DomainElementField(newTargetFieldName,newAlternativeName);
            if (newField != null && newField.Name == newTargetFieldName)
            {
                
                CriterionField = newField;
                return true;
            }
            return false;

        }

        public string TargetAlternativeName
        {
            get 
            {
                // Fields that are not domain element fields have no alternative, so an empty name
                // is returned.
                if (CriterionField is IDomainElementField)
                {
                    return ((IDomainElementField)CriterionField).AlternativeType.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        #endregion
    }
}
