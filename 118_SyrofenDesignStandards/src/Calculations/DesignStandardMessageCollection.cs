/*
 * Groups the messages from one rule check into a single notification whose element ID is -1 and
 * whose element label and property value are "<Multiple>". Most notification members are read from
 * the first message, so the list must hold at least one message. The rule classes build a
 * collection only when a check yields more than one message, and they pass a copy of their list.
 * Messages exposes the grouped list so callers can reach each element's own message.
 */
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Calculations
{  
    /// <summary>
    /// Represents a set of design standard messages that were all produced by the
   /// same type of specificaiton; regardless of whether the design standard messages
   /// are identical.
    /// </summary>
    public class DesignStandardMessageCollection : DesignStandardMessageBase  
    {
        #region Fields

        /// <summary>
        /// Holds the grouped messages; index 0 supplies most of the values this class reports.
        /// </summary>
        private List<IDesignStandardMessage> m_messages = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes -1 as the element ID and "&lt;Multiple&gt;" as both element label and property
        /// value, since no single element stands behind the group.
        /// </summary>
        public DesignStandardMessageCollection(string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, string targetFieldName, string targetFieldDisplayLabel, string targetAlternativeName, ComparisonOperator criterionComparisonOperator, string criterionValue, Unit criterionUnit, List<IDesignStandardMessage> messages)
            :
            base(standardLabel,messageLevel, domainElementTypeID, -1, "<Multiple>", targetFieldName, targetFieldDisplayLabel, targetAlternativeName, criterionComparisonOperator, criterionValue, criterionUnit, "<Multiple>")
        {
            m_messages = messages;
        }

        #endregion

        #region IUserNotification Members

        public override object[] Parameters
        {
            get 
            {
                // Starts from the first message's parameters and puts this collection's
                // TargetFieldDisplayLabel in slot 0, the slot every message type here fills with
                // its display label.
                object[] para = m_messages[0].Parameters;
                para[0] = TargetFieldDisplayLabel;
                return para; 
            }
        }

        public override Unit[] WorkingUnits
        {
            get 
            {
                return m_messages[0].WorkingUnits;
            }
        }

        public override string[] NumericFormatterKeys
        {
            get 
            {
                return m_messages[0].NumericFormatterKeys; ;
            }
        }

        public override string MessageKey
        {
            get
            {
                // A single message keeps its own key; a larger group appends "Collection", so
                // "DSNumericMessageGreater" becomes "DSNumericMessageGreaterCollection".
                if (m_messages.Count == 1)
                {
                    return m_messages[0].MessageKey;
                } 
                else
                {
                    return m_messages[0].MessageKey + "Collection";
                }
            }
        }

        public override int ScenarioId
        {
            get
            {
                return m_messages[0].ScenarioId;
            }
            // Assignments are not stored; the getter always reads the first message.
            set
            {
                
            }
        }

        public override NotificationLevel Level
        {
            get
            {
                return m_messages[0].Level;
            }
            // Assignments are not stored; the getter always reads the first message.
            set
            {
                
            }
        }

        public override int MessageId
        {
            get
            {
                return m_messages[0].MessageId;
            }
        }

        public override int ElementType
        {
            get 
            {
                return m_messages[0].ElementType;
            }
        }

        public override int ElementId
        {
            get
            {
                // -1 marks that the notification covers several elements rather than one.
                return -1;
            }
        }
        #endregion

        public List<IDesignStandardMessage> Messages
        {
            get
            {
                return m_messages;
            }
        }
    }// Class
}
