/*
 * Checks a numeric field of every element of a domain element type against an inclusive minimum
 * and maximum and reports each element the selection returns as a
 * NumericalRangeDesignStandardMessage. The bounds live in their own fields rather than in the base
 * CriterionValue, which is set to an empty string. CheckForMessages adds a lower-bound and an
 * upper-bound filter, sets SelectNOTElementIDs, passes the IDs through GetIDS and makes one
 * message per ID. More than one message becomes a single DesignStandardMessageCollection.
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
    // Design Standard Rule that allows you to specify a range for a numerical field.
	// Both the minimum and the maximum value are inclusive.
    /// </summary>
    public class NumericalRangeDesignStandardRule : DesignStandardRuleBase
    {
        #region Fields

        private double m_minimumValue;
        private double m_maximumValue;

        #endregion

        #region Constructors

        /// <summary>
        /// criterionComparisonOperator is stored by the base, but the filters below use fixed
        /// GreaterThanOrEqualTo and LessThanOrEqualTo comparisons.
        /// </summary>
        public NumericalRangeDesignStandardRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, double minimumValue, double maximumValue)
            :
            base (isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, string.Empty)
        {
            m_minimumValue = minimumValue;
            m_maximumValue = maximumValue;
        }
        #endregion

        #region ILifecycleMethods Members

        /// <summary>
        /// Compares all of the fields in m_targetElements to m_criterionField based on m_criterionComparisonOperator
        /// and returns messages for those fields that don't match the standard.
        /// </summary>
        /// <returns>List of IDesignStandardMessage messages describing those fields that don't match the standard</returns>
        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet domainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index)
        {
            if (domainDataSet == null)
            {
                throw new ArgumentNullException();
            }
            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();

            IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(domainElementTypeID);
            HmIDCollection aIDS = domainElementManager.ElementIDs();

            IField field = DesignStandardLibrary.GetField(domainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            FilterContextCollection filterContext = new FilterContextCollection();
            // The two comparisons make the range inclusive at both ends: with bounds 4 and 12,
            // values 4 and 12 both meet the filters.
            filterContext.Add(field, ComparisonOperator.GreaterThanOrEqualTo, MinimumValue);
            filterContext.Add(field, ComparisonOperator.LessThanOrEqualTo, MaximumValue);
            // Set so that each ID the selection returns is reported below. The bounds are read
            // from the properties at call time, so setting them changes the next check.
            filterContext.SelectNOTElementIDs = true;

            HmIDCollection result = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContext);
            HmIDCollection filteredElementID = new HmIDCollection();
            filteredElementID = GetIDS(result);

            for (int i = 0; i < filteredElementID.Count; i++)
            {
                string label = domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(filteredElementID[i]).ToString();
                // The bounds are joined as "Min, Max", e.g. "4, 12", which the message splits on
                // ", " back into 4 and 12. default(ComparisonOperator) is passed because the range
                // message's key does not depend on the operator.
                messages.Add(new NumericalRangeDesignStandardMessage(StandardLabel, MessageLevel, domainElementTypeID, filteredElementID[i], label, targetFieldName, field.Label, targetAlternativeName, default(ComparisonOperator), MinimumValue + ", " + MaximumValue, CriterionUnit, field.GetValue(filteredElementID[i])));
                ((DesignStandardMessageBase)messages[i]).ScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index;
            }

            if(messages.Count>1)
            {
                // CriterionValue here is the empty string the constructor gave the base; the list
                // is copied because messages is cleared next.
                DesignStandardMessageCollection dsmc = new DesignStandardMessageCollection(StandardLabel,MessageLevel,domainElementTypeID,targetFieldName,field.Label,targetAlternativeName,(ComparisonOperator)CriterionComparisonOperator,CriterionValue,CriterionUnit,new List<IDesignStandardMessage>(messages));
                
                messages.Clear();
                messages.Add(dsmc);
            }

            return messages;
        }

        /// <summary>
        /// Gets or sets the inclusive lower bound of the range.
        /// </summary>
        public double MinimumValue
        {
            get
            {
                return m_minimumValue;
            }
            set
            {
                m_minimumValue = value;
            }
        }

        /// <summary>
        /// Inclusive upper bound of the range, paired with MinimumValue and used in the
        /// LessThanOrEqualTo filter.
        /// </summary>
        public double MaximumValue
        {
            get
            {
                return m_maximumValue;
            }
            set
            {
                m_maximumValue = value;
            }
        }
        #endregion
    }
}
