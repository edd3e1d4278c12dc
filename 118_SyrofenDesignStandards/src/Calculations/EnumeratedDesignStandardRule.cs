/*
 * Checks one field of every element of a domain element type against an enumerated value and
 * reports each element the selection returns as an EnumeratedDesignStandardMessage.
 * CheckForMessages builds a filter from the rule's integer enum value and runs it through the
 * element manager. It passes the resulting IDs through GetIDS, then creates one message per ID,
 * stamped with the active scenario and the caller's index. Two or more messages are folded into
 * one DesignStandardMessageCollection, so the caller gets back zero or one notification.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Calculations
{
    /// <summary>
    /// DesignStandardRule for domains with enumerated values
    /// i.e., Diameter = 12
    /// </summary>
    public class EnumeratedDesignStandardRule : DesignStandardRuleBase
    {
        #region Fields

        /// <summary>
        /// Integer value the field is compared with in the filter; the string CriterionValue is
        /// used only as display text in messages.
        /// </summary>
        private int m_criterionEnumValue;

        #endregion
        #region Constructors

        public EnumeratedDesignStandardRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue, int criterionEnumValue)
            : base(isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, criterionValue)
        {
            m_criterionEnumValue = criterionEnumValue;
        }

        #endregion
        #region ILifecycleMethods Members

        /// <summary>
        /// Compares all of the fields in m_targetElements to m_criterionField based on m_criterionComparisonOperator
        /// and returns messages for those fields that don't match the standard.
        /// </summary>
        /// <returns>List of IDesignStandardMessage messages describing those fields that don't match the standard</returns>
        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName,int index)
        {
            if (DomainDataSet == null)
            {
                throw new ArgumentNullException();
            }
            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();

            IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
            HmIDCollection aIDS = domainElementManager.ElementIDs();

            IField field = DesignStandardLibrary.GetField(DomainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            FilterContextCollection filterContext = new FilterContextCollection();
            HmIDCollection filteredElementID = new HmIDCollection();

            // Whatever the rule's operator, the filter itself always compares NotEqualTo against
            // CriterionEnumValue; for a NotEqualTo rule only SelectNOTElementIDs changes.
            filterContext.Add(new FilterContext(field, ComparisonOperator.NotEqualTo,CriterionEnumValue));
            if (CriterionComparisonOperator == (int)ComparisonOperator.NotEqualTo)
            {
                filterContext.SelectNOTElementIDs = true;
            }
            HmIDCollection result = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContext);

            // The base GetIDS returns the IDs unchanged; an override can narrow them before
            // messages are made.
            filteredElementID = GetIDS(result);

            for (int i = 0; i < filteredElementID.Count; i++)
            {
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(filteredElementID[i]).ToString();
                // messages grows by one per pass, so messages[i] is the message just added. The
                // message gets the element's current field value, and CriterionValue is passed as
                // text that the message splits on "; " for display.
                messages.Add(new EnumeratedDesignStandardMessage(StandardLabel, MessageLevel, domainElementTypeID, filteredElementID[i], label, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, field.GetValue(filteredElementID[i])));
                ((DesignStandardMessageBase)messages[i]).ScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index;
            }

            if (messages.Count > 1)
            {
                // The list is copied because the next line clears messages; without the copy the
                // collection would lose its contents.
                DesignStandardMessageCollection dsmc = new DesignStandardMessageCollection(StandardLabel, MessageLevel, domainElementTypeID, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, CriterionUnit, new List<IDesignStandardMessage>(messages));

                messages.Clear();
                messages.Add(dsmc);
            }

            return messages;
        }


        #endregion

        #region Properties

        public int CriterionEnumValue
        {
            get { return m_criterionEnumValue; }
        }

        #endregion
    }
}
