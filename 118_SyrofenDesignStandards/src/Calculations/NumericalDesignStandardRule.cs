/*
 * Checks a numeric field of every element of a domain element type against a single threshold and
 * reports each element the selection returns as a NumericalDesignStandardMessage. CheckForMessages
 * builds one filter from the rule's own operator and the parsed CriterionValue, then sets
 * SelectNOTElementIDs. It passes the resulting IDs through GetIDS and creates one message per ID,
 * stamped with the active scenario and the caller's index. Two or more messages are replaced by a
 * single DesignStandardMessageCollection.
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
	/// DesignStandardRule for numeric data
	/// i.e., Diamter >= 12
	/// </summary>
    public class NumericalDesignStandardRule : DesignStandardRuleBase
    {
        #region Constructors

        public NumericalDesignStandardRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue)
            :
            base (isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, criterionValue)
        {      
        }
        #endregion

        #region ILifecycleMethods Members

        /// <summary>
        /// Compares all of the fields in m_targetElements to m_criterionField based on m_criterionComparisonOperator
        /// and returns messages for those fields that don't match the standard.
        /// </summary>
        /// <returns>List of IDesignStandardMessage messages describing those fields that don't match the standard</returns>
        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index)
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
            // Unlike the enumerated and non-numeric rules, the filter uses the rule's own
            // operator, e.g. GreaterThanOrEqualTo 12 for a "Diameter >= 12" standard.
            filterContext.Add(field, (ComparisonOperator)CriterionComparisonOperator, CriterionValueDouble);
            // Set for every operator; each ID the selection then returns is reported below.
            filterContext.SelectNOTElementIDs = true;

            HmIDCollection filteredElementID = new HmIDCollection();
            HmIDCollection result = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContext);

            // The base GetIDS returns the IDs unchanged.
            filteredElementID = GetIDS(result);

            for (int i = 0; i < filteredElementID.Count;i++)
            {
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(filteredElementID[i]).ToString();
                // The message gets the unparsed CriterionValue string and the element's current
                // field value. messages[i] is the message just added, since one is added per pass.
                messages.Add(new NumericalDesignStandardMessage(StandardLabel, MessageLevel, domainElementTypeID, filteredElementID[i], label, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, CriterionUnit, field.GetValue(filteredElementID[i])));
                ((DesignStandardMessageBase)messages[i]).ScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index; 
            }
            if (messages.Count > 1)
            {
                // A copy is passed because messages is cleared on the next line.
                DesignStandardMessageCollection dsmc = new DesignStandardMessageCollection(StandardLabel, MessageLevel, domainElementTypeID, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, CriterionUnit, new List<IDesignStandardMessage>(messages));

                messages.Clear();
                messages.Add(dsmc);
            }

            return messages;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Parsed anew from CriterionValue on each read.
        /// </summary>
        public double CriterionValueDouble
        {
            get
            {
                double criterionValue;
                // TryParse leaves 0 in criterionValue when the text does not parse, so "12.5"
                // gives 12.5 but "abc" gives 0, and the filter then compares with 0.
                double.TryParse(CriterionValue, out criterionValue);
                return criterionValue;
            }
        }

        #endregion
    }
}
