/*
 * Holds the data of one design standard finding: which standard fired, at what notification level,
 * on which element, for which target field and alternative, and against which criterion and
 * observed value. The constructor fills the protected fields that derived message classes share,
 * and the properties read and write them. Parameters, WorkingUnits, NumericFormatterKeys and
 * MessageKey return empty defaults and are virtual. A derived class supplies the text key and the
 * values that DesignStandardMessagesManager formats into display text. ToArray flattens the state
 * into an ordered array whose last entry is the standard type.
 */
using System;

using Syrofen.DesignStandards;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.DesignStandards.Calculations
{
    public abstract class DesignStandardMessageBase : IDesignStandardMessage
    {
        #region Protected member variables

        protected String m_designStandardLabel;
        protected NotificationLevel m_messageLevel;
        protected int m_domainElementTypeID;
        protected int m_elementID;
        protected String m_elementLabel;
        /// <summary>
        /// The three target strings start empty rather than null, but the constructor overwrites
        /// them with whatever is passed, null included.
        /// </summary>
        protected String m_targetFieldName = String.Empty;
        protected String m_targetFieldDisplayLabel = String.Empty;
        protected String m_targetAlternativeName = String.Empty;
        protected ComparisonOperator m_criterionComparisonOperator;
        protected String m_criterionValueString;
        protected Unit m_criterionUnit;
        protected Object m_elementPropertyValue;

        #endregion Protected member variables

        #region Private member variables

        private DesignStandardType m_type;
        private bool m_hasSubUserNotifications;
        
        /// <summary>
        /// Holds the base value 80000 until MessageId is set; the setter then adds the level and a
        /// per-message offset.
        /// </summary>
        private int m_messageId = 80000;
        private int m_scenarioId;
        private bool m_excludeFromDuplicateProcessing;

        // The user notification also operates with the ILabeled interface and, thus, requires the 
        // the TimeStepIndex property.  This will not affect design standards messages because
        // they do not use time series elements.  The following property will always be (N/A).
        private String m_timeStepIndex = "(N/A)";
        
        #endregion Private member variables

        #region Constructors


        /// <summary>
        /// Stores every argument as given, with no validation. The criterion value is kept as a
        /// string, so numeric parsing is left to derived classes and to the formatting code.
        /// </summary>
        public DesignStandardMessageBase(String designStandardLabel, NotificationLevel messageLevel, int domainElementTypeID, int elementID, String elementLabel, String targetFieldName, String targetFieldDisplayLabel, String targetAlternativeName,
            ComparisonOperator criterionComparisonOperator, String criterionValue, Unit criterionUnit, Object elementPropertyValue)
        {
            m_designStandardLabel = designStandardLabel;
            m_messageLevel = messageLevel;
            m_domainElementTypeID = domainElementTypeID;
            m_elementID = elementID;
            m_elementLabel = elementLabel;
            m_targetFieldName = targetFieldName;
            m_targetFieldDisplayLabel = targetFieldDisplayLabel;
            m_targetAlternativeName = targetAlternativeName;
            m_criterionComparisonOperator = criterionComparisonOperator;
            m_criterionValueString = criterionValue;
            m_criterionUnit = criterionUnit;
            m_elementPropertyValue = elementPropertyValue;
        }

        #endregion Constructors

        #region IDesignStandardMessage Implementation

        /// <summary>
        /// Entries run in this order: label, level, element type, element ID, element label, field
        /// name, alternative name, operator, criterion value, unit, property value and type. The
        /// display label is not included. The type sits at index 11, where NewElement in the
        /// messages manager reads it to pick the message class.
        /// </summary>
        public virtual object[] ToArray()
        {
            return new Object[] { m_designStandardLabel, m_messageLevel, m_domainElementTypeID, m_elementID, m_elementLabel, m_targetFieldName, m_targetAlternativeName, m_criterionComparisonOperator, m_criterionValueString, m_criterionUnit, m_elementPropertyValue, Type };
        }

        /// <summary>
        /// Replaces both the stored field name and the display label with those of the resolved
        /// field; the messages manager calls this before it formats text.
        /// </summary>
        public void UpdateTargetFieldName(IField field)
        {
            TargetFieldName = field.Name;
            TargetFieldDisplayLabel = field.Label;
        }

        /// <summary>
        /// The Unique name of the design standard definition that the message is based on.
        /// </summary>
        public String StandardLabel
        {
            get { return m_designStandardLabel; }
            set { m_designStandardLabel = value; }
        }
        
        public virtual NotificationLevel Level
        {
            get { return m_messageLevel; }
            set { m_messageLevel = value; }
        }

        /// <summary>
        /// The domain element type id corresponding to the StandardDomainElementType associated with a given design standard message.
        /// </summary>
        public virtual int ElementType
        {
            get { return m_domainElementTypeID; }
            set { m_domainElementTypeID = value; }
        }

        /// <summary>
        /// The StandardDomainElementType string corresponding the the associated domain element type id (ElementType) defined for a given design standard message.
        /// </summary>
        public String DomainElementTypeIDString
        {
            get { return StandardDomainElementTypeName.GetStandardDomainElementTypeName(m_domainElementTypeID); }
            // The setter parses a member name of DomainElementType, so a name that is not a member
            // makes Enum.Parse throw. The getter maps the ID through StandardDomainElementTypeName
            // rather than through that enum.
            set { m_domainElementTypeID = (int)Enum.Parse(typeof(DomainElementType), value); }
        }
        
        public virtual int ElementId
        {
            get { return m_elementID; }
            set { m_elementID = value; }
        }

        public String Label
        {
            get { return m_elementLabel; }
            set { m_elementLabel = value; }
        }

        public String TargetFieldName
        {
            get { return m_targetFieldName; }
            set { m_targetFieldName = value; }
        }

        public String TargetFieldDisplayLabel
        {
            get { return m_targetFieldDisplayLabel; }
            set { m_targetFieldDisplayLabel = value; }
        }

        public String TargetAlternativeName
        {
            get { return m_targetAlternativeName; }
            set { m_targetAlternativeName = value; }
        }

        public ComparisonOperator CriterionComparisonOperator
        {
            get { return m_criterionComparisonOperator; }
            set { m_criterionComparisonOperator = value; }
        }

        public String CriterionValueString
        {
            get { return m_criterionValueString; }
            set { m_criterionValueString = value; }
        }

        public Unit CriterionUnit
        {
            get { return m_criterionUnit; }
            set { m_criterionUnit = value; }
        }

        public Object ElementPropertyValue
        {
            get { return m_elementPropertyValue; }
            set { m_elementPropertyValue = value; }
        }

        public DesignStandardType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public virtual object[] Parameters
        {
            // Base messages have no format parameters; the array is typed String[] but returned as
            // object[].
            get { String[] parameters = new String[] { }; return parameters; }
        }

        public virtual Unit[] WorkingUnits
        {
            get { return new Unit[] { }; }
        }

        public virtual String[] NumericFormatterKeys
        {
            get { return new String[] { }; }
        }

        /// <summary>
        /// Derived classes override this to choose the text template that GetMessageFor looks up.
        /// </summary>
        public virtual string MessageKey
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Wheter or not this message has a sub message.
        /// </summary>
        public bool HasSubUserNotifications
        {
            get { return m_hasSubUserNotifications; }
            set { m_hasSubUserNotifications = value; }
        }

        /// <summary>
        /// The help ID for the message.  To link to user documentation, change this.
        /// </summary>
        public virtual string HelpId
        {
            get
            {
                return "-1";
            }
        }

        /// <summary>
        /// A unique ID for reach design standards message type and category based on severity, ID, and event.
        /// </summary>
        public virtual int MessageId
        {
            get { return m_messageId; }
            // The stored ID combines the base, the current Level and the given value. For a Level
            // whose integer value is 2 and a value of 5, the result is 80000 + 2000 + 5 = 82005.
            // Level is read only at assignment, so changing Level later does not update the ID,
            // and the getter returns the sum, not the value that was set.
            set { m_messageId = 80000 + (int)Level * 1000 + value; }
        }

        public virtual int ScenarioId
        {
            get { return m_scenarioId; }
            set { m_scenarioId = value; }
        }

        #region Duplicate message processing support

        public bool ExcludeFromDuplicateProcessing
        {
            get { return m_excludeFromDuplicateProcessing; }
            set { m_excludeFromDuplicateProcessing = value; }
        }

        /// <summary>
        /// Duplicate processing keys on the standard label, so all messages from one standard share
        /// a source key.
        /// </summary>
        public string SourceKey
        {
            get { return m_designStandardLabel; }
        }

        public string TimeStepIndex
        {
            // Always "(N/A)", since there is no setter.
            get { return m_timeStepIndex; }
        }
        #endregion Duplicate message processing support

        #endregion IDesignStandardMessage Implementation
    }
}
