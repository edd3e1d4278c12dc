/*
 * Collects design standard messages and turns each one into display text. DesignStandardRunner
 * appends each run's sorted messages through Add. GetMessageFor resolves a message's target field
 * to refresh its field name and label, formats its parameters with their working units, and looks
 * up the text by the message's key in TextManager. NewElement rebuilds a message from an array
 * laid out like DesignStandardMessageBase.ToArray, choosing the message class by the type at index
 * 11. Storage reads and writes do nothing, so messages live only in memory.
 */
using System;
using System.Collections.Generic;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.DesignStandards
{
    /// <summary>
    /// Represents a collection of IDesignStandardMessages
    /// </summary>
    public class DesignStandardMessagesManager : IDesignStandardMessageManager
    {
        #region Constants

        public const int DerivedLinkResults_UnifiedLengthFieldTypeID = 2176;
        public const int DerivedLinkResults_SlopeFieldTypeID = 2178;
        public const int DerivedPhysicalLinkResults_UnifiedRiseFieldTypeID = 2181;
        public const int DerivedLinkResults_PressurePipeHeightFieldTypeID = 1202;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Created empty in the constructor; within this class it is only ever appended to.
        /// </summary>
        private List<IDesignStandardMessage> m_designStandardMessages;
        private FieldCollection m_fields;
        private IDictionary<String, IField> m_fieldMap;
        private IDomainDataSet m_domainDataSet;
        #endregion Fields

        #region Structors

        public DesignStandardMessagesManager()
        {
            m_designStandardMessages = new List<IDesignStandardMessage>();
        }

        #endregion Structors

        #region Events

        /// <summary>
        /// Raised through DesignStandardsCheckedEvent.
        /// </summary>
        public event EventHandler DesignStandardsCheckedHandler;

        #endregion
        
        #region Public methods

        /// <summary>
        /// Appends without removing earlier messages or duplicates, so repeated runs accumulate.
        /// </summary>
        public void Add(List<IDesignStandardMessage> messages)
        {
            DesignStandardMessages.AddRange(messages);
        }

        public String GetMessageFor(IDesignStandardMessage amessage)
        {
            // The message key picks the text template and the formatted parameters fill it. When
            // DomainDataSet is null, the template gets no parameters.
            return TextManager.Current[amessage.MessageKey, GetStringParameters(amessage)];
        }

        #endregion Public methods

        #region Private Methods
        
        private String[] GetStringParameters(IDesignStandardMessage amessage)
        {
            if (DomainDataSet == null)
            {
                return new String[0];
            }

            // Changes the message itself: its TargetFieldName and TargetFieldDisplayLabel are
            // replaced by those of the field found from its element type, field name and
            // alternative.
            amessage.UpdateTargetFieldName(DesignStandardLibrary.GetField(DomainDataSet, amessage.ElementType, amessage.TargetFieldName, amessage.TargetAlternativeName));

            // Sized by Parameters but filled by WorkingUnits, so any parameter past the last
            // working unit stays null.
            String[] parameters = new String[amessage.Parameters.Length];

            // Format each object in the Library Message's Parameters collection and add them to a new object[]
            for (int i = 0; i < amessage.WorkingUnits.Length; i++)
            {
                Unit workingUnit = amessage.WorkingUnits[i];

                // If the working unit is null or None just return the parameter as a string.
                if (workingUnit == null
                    || workingUnit == Unit.None
                    || workingUnit == Unit.UnitlessUnit)
                {
                    parameters[i] = amessage.Parameters[i].ToString();
                    continue;
                }
                else
                {
                    IField field = DesignStandardLibrary.GetField(DomainDataSet, amessage.ElementType, amessage.TargetFieldName, amessage.TargetAlternativeName);

                    // The parameter's string form must parse as a double, or double.Parse throws
                    // FormatException.
                    double numericParameter = double.Parse(amessage.Parameters[i].ToString());

                    String unitLabel = amessage.WorkingUnits[i].Label;
                    // Rounds to two decimals and appends the unit label: 12.3456 with label "m"
                    // gives "12.35 m". Trim drops the trailing space when the label is empty.
                    parameters[i] = (Math.Round(numericParameter, 2) + " " + unitLabel).Trim();
                }
            }

            return parameters;
        }

        #endregion
        
        #region ISelectableManager Members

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

        #endregion ISelectableManager Members

        #region IStorageElement Members

        /// <summary>
        /// Storage is a no-op for this manager, so nothing is written or read back.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
        }

        public void Read(IStorageReadStream astream, int version)
        {
        }

        public void PostRead()
        {
        }

        #endregion

        #region Private Methods

        protected object NewElement(object[] aarrayArgs)
        {
            // Fallback returned when no arguments are given or when the type at index 11 matches
            // no case.
            NumericalDesignStandardMessage message = new NumericalDesignStandardMessage("Default Message", NotificationLevel.Error, 1, 1, "Default", String.Empty, String.Empty, String.Empty, ComparisonOperator.GreaterThan, "0", Unit.None, "default value");

            if (aarrayArgs == null || aarrayArgs.Length == 0)
            {
                return message;
            }

            // Index 11 holds the DesignStandardType, which is the last entry that ToArray writes.
            switch ((DesignStandardType)aarrayArgs[11])
            {
                case DesignStandardType.Numerical:
                    return new NumericalDesignStandardMessage(aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
                        (int)aarrayArgs[3], aarrayArgs[4].ToString(), (String)aarrayArgs[5], (String)aarrayArgs[6],
                        (String)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8], aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
                case DesignStandardType.Range:
                    return new NumericalRangeDesignStandardMessage(aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
                        (int)aarrayArgs[3], aarrayArgs[4].ToString(), (String)aarrayArgs[5], (String)aarrayArgs[6],
                        (String)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8], aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
                case DesignStandardType.Nonnumerical:
                    return new NonNumericalDesignStandardMessage(aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
                        (int)aarrayArgs[3], aarrayArgs[4].ToString(), (String)aarrayArgs[5], (String)aarrayArgs[6],
                        (String)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8], aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
                case DesignStandardType.Enumerated:
                    // Enumerated messages take no unit argument, so index 10 is not passed.
                    return new EnumeratedDesignStandardMessage(aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
                        (int)aarrayArgs[3], aarrayArgs[4].ToString(), (String)aarrayArgs[5], (String)aarrayArgs[6],
                        (String)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8], aarrayArgs[9].ToString(), aarrayArgs[11]);
            }
            return message;
        }

        protected virtual void DesignStandardsCheckedEvent(EventArgs e)
        {
            EventHandler handler = DesignStandardsCheckedHandler;
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null reference.
            if (handler != null) handler(this, e);
        }

        private IDomainDataSet GetDomainDataSet()
        {
            return DomainDataSet;
        }

        #endregion


        #region Public properties

        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }

        public List<IDesignStandardMessage> DesignStandardMessages
        {
            get { return m_designStandardMessages; }
        }
        #endregion Public properties

        #region IStorageAtom Members

        public int Id
        {
            get { return 1439; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        #endregion

        #region IStorageElement Members

        public int Version
        {
            get { return 3; }
        }

        #endregion

        #region INamable Members

        public String Name
        {
            get { return "DesignStandardMessagesManager"; }
        }

        #endregion

        #region Private Properties

        private FieldCollection Fields
        {
            get { return m_fields; }
        }

        private IDictionary<String, IField> FieldMap
        {
            get { return m_fieldMap; }
        }
        #endregion
    }
}
