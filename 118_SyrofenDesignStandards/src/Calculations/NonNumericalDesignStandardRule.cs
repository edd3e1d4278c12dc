/*
 * Checks a non-numeric field of every element of a domain element type against one or more listed
 * values and reports each element the selection returns as a NonNumericalDesignStandardMessage.
 * CriterionValue holds the values separated by "; ". CheckForMessages adds one NotEqualTo filter
 * per value, runs the selection, passes the IDs through GetIDS and makes one message per ID. More
 * than one message is folded into a DesignStandardMessageCollection.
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
    // DesignStandardRule for a non numeric field such as String or Boolean
    // with no range defined.
    /// </summary>
    public class NonNumericalDesignStandardRule : DesignStandardRuleBase
    {
        #region Constructors

        public NonNumericalDesignStandardRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue)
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
            HmIDCollection filteredElementID = new HmIDCollection();

            // Adds one filter per listed value: "Yes; No" adds two NotEqualTo filters, and an
            // empty CriterionValue adds none.
            for (int i = 0; i < CriterionValueArray.Length;i++ )
            {
                FilterContext fc = new FilterContext(field, ComparisonOperator.NotEqualTo, CriterionValueArray[i]);
                filterContext.Add(fc);
            }
            // A NotEqualTo rule sets SelectNOTElementIDs on the same filters; any other operator
            // leaves the selection as built.
            if (CriterionComparisonOperator == (int)ComparisonOperator.NotEqualTo)
            {
                filterContext.SelectNOTElementIDs = true;
            }
            HmIDCollection result = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContext);
            filteredElementID = new HmIDCollection();
            // The base GetIDS returns its argument unchanged; overrides may narrow the IDs.
            filteredElementID = GetIDS(result);

            for (int i = 0; i < filteredElementID.Count; i++)
            {
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(filteredElementID[i]).ToString();
                // The index i lines up with messages because one message is added per pass. Each
                // message gets the element's label, its current field value and the full
                // CriterionValue text.
                messages.Add(new NonNumericalDesignStandardMessage(StandardLabel, MessageLevel, domainElementTypeID, filteredElementID[i], label, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, CriterionUnit, field.GetValue(filteredElementID[i])));
                ((DesignStandardMessageBase)messages[i]).ScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index;
            }

            if (messages.Count > 1)
            {
                // The copy of messages is needed because the list is cleared next; the caller then
                // receives a single collection.
                DesignStandardMessageCollection dsmc = new DesignStandardMessageCollection(StandardLabel, MessageLevel, domainElementTypeID, targetFieldName, field.Label, targetAlternativeName, (ComparisonOperator)CriterionComparisonOperator, CriterionValue, CriterionUnit, new List<IDesignStandardMessage>(messages));

                messages.Clear();
                messages.Add(dsmc);
            }

            return messages;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Recomputed from CriterionValue on every read, so a change to CriterionValue takes effect
        /// on the next check.
        /// </summary>
        public string[] CriterionValueArray
        {
            get
            {
                string[] delimiters = new string[] { "; " };
                // Splits on "; " exactly and drops empty pieces: "A; ; B" gives ["A","B"], while
                // "A;B" stays a single value.
                return CriterionValue.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                
            }
        }

        #endregion
    }
}
