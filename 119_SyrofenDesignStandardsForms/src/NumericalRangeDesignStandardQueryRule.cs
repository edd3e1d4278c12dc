/*
 * Checks a numeric field on each element of one domain element type against an inclusive minimum
 * and maximum, and reports the elements outside that range, optionally narrowed by a stored domain
 * query. CheckForMessages resolves the field, asks the element manager for the IDs that fail the
 * range filters, then passes them through GetIDS, which keeps only those the query also returns.
 * One message is built per remaining element and stamped with the active scenario and the caller's
 * index. When more than one results, they are wrapped into a single collection message. The query
 * and the numeric presentation manager given to the constructor are used for the query run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.DesignStandards.Calculations;

namespace Syrofen.DesignStandards.Forms
{
    /// <remarks>
    /// Query Based Design Standard query rule.
    /// </remarks>

    public class NumericalRangeDesignStandardQueryRule 
          : Calculations.NumericalRangeDesignStandardRule
    {
        /// <summary>
        /// Optional query; when null, GetIDS applies no extra filter and each out-of-range element
        /// is reported.
        /// </summary>
        private DomainQueryElement m_query;

        /// <summary>
        /// The instance created here is replaced by the constructor's npm argument.
        /// </summary>
        NumericPresentationManager m_npm = new NumericPresentationManager();

        public NumericalRangeDesignStandardQueryRule(bool isEnabled,
                                  string standardLabel,
                                  NotificationLevel messageLevel,
                                  int domainElementTypeID,
                                  DomainQueryElement query,
                                  NumericPresentationManager npm,
                                  IField criterionField,
                                  int criterionComparisonOperator,
                                  Unit criterionUnit,
                                  double minimumValue,
                                  double maximumValue)
            : base(isEnabled,
                    standardLabel,
                    messageLevel,
                    domainElementTypeID,
                    criterionField,
                    criterionComparisonOperator,
                    criterionUnit, 
                    minimumValue, 
                    maximumValue)
        {
            m_query = query;
            m_npm = npm;
        }

        /// <summary>
        /// SelectIDs based on DomainQueryElement.
        /// May throw exception in order to cause a message.
        /// </summary>

        public virtual HmIDCollection GetIDS(IDomainDataSet domainDataSet, DomainQueryElement Query, HmIDCollection filteredIDs, HmIDCollection passedIDs)
        {
            // With no query, the range result comes back unchanged and passedIDs is left
            // untouched.
            if (Query == null)
            {
                return filteredIDs;
            }

            string selectSql;
            // Runs the query over the whole data set with the stored presentation manager;
            // messages raised during the run go to a NullMessageHandler.
            HmIDCollection queryIDs = Query.Execute(domainDataSet, m_npm, new NullMessageHandler(), out selectSql);
            {
                // Intersection in filteredIDs order: filtered {4, 7, 9} and query {7, 9, 12} add 7
                // then 9 to passedIDs.
                foreach (int idString in filteredIDs)
                {
                    if (queryIDs.Contains(idString))
                    {
                        passedIDs.Add(idString);
                    }
                }

            }
            // passedIDs is both the accumulator and the result, so anything already in it stays
            // ahead of the matches.
            return passedIDs;
        }
    
        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet domainDataSet,
                                                                     int domainElementTypeID,
                                                                     string targetFieldName,
                                                                     string targetAlternativeName, int index)
        {
            if (domainDataSet == null)
            {
                // Only domainDataSet is checked, and the exception is thrown without a parameter
                // name.
                throw new ArgumentNullException();
            }

            List<IDesignStandardMessage> designStandardMessageArrayList = new List<IDesignStandardMessage>();

            //Determines if the field has a value outside of the range for every element of the specified domain element type.

            IDomainElementManager domainElementTypeDomainElementManager = domainDataSet.DomainElementManager(domainElementTypeID);
            domainElementTypeDomainElementManager.ElementIDs();

            // The field is looked up from the target field name and alternative name given here,
            // not from the constructor's criterionField.
            IField criterionIField = DesignStandardLibrary.GetField(domainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            // Apply the range filters to the criterion field
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            // The filters (all of which must hold) select the values within the range, both bounds
            // included; SelectNOTElementIDs then gives the elements outside it.
            filterContextCollection.Add(criterionIField, ComparisonOperator.GreaterThanOrEqualTo, this.MinimumValue);
            filterContextCollection.Add(criterionIField, ComparisonOperator.LessThanOrEqualTo, this.MaximumValue);
            filterContextCollection.SelectNOTElementIDs = true;

            // With a range of 10 to 20, elements valued 9.9 or 20.1 are returned here, while 10
            // and 20 pass both filters and are left out.
            HmIDCollection aint64IdsFound = (HmIDCollection)domainElementTypeDomainElementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            HmIDCollection aint64MessageIdsFound = new HmIDCollection();
            // The fresh empty collection is the accumulator GetIDS fills; its return value
            // replaces the reference.
            aint64MessageIdsFound = GetIDS(domainDataSet, m_query, aint64IdsFound, aint64MessageIdsFound);

            for (int i = 0; i < aint64MessageIdsFound.Count; i++)
            {
                // Each element's label is read from the "Label" modeling field for all element
                // types.
                string label = domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(aint64MessageIdsFound[i]).ToString();

                // The range is recorded as one string, minimum then maximum, such as "10, 20",
                // with EqualTo as the operator and the element's current field value. One message
                // is added per pass, so index i is the message just added, which the next two
                // lines stamp with the active scenario ID and the caller's index as MessageId.
                designStandardMessageArrayList.Add(new NumericalRangeDesignStandardMessage(this.StandardLabel,
                                                                                           this.MessageLevel,
                                                                                           domainElementTypeID,
                                                                                           aint64MessageIdsFound[i],
                                                                                           label,
                                                                                           targetFieldName,
                                                                                           criterionIField.Label,
                                                                                           targetAlternativeName,
                                                                                           ComparisonOperator.EqualTo,
                                                                                           this.MinimumValue + ", " + this.MaximumValue,
                                                                                           this.CriterionUnit,
                                                                                           criterionIField.GetValue(aint64MessageIdsFound[i])));
                ((DesignStandardMessageBase)designStandardMessageArrayList[i]).ScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)designStandardMessageArrayList[i]).MessageId = index;

            }

            // With two or more messages, one collection message replaces them all; zero or one
            // message is returned as is. The collection carries the base rule's comparison
            // operator and CriterionValue, not the range string.
            if (designStandardMessageArrayList.Count > 1)
            {
                DesignStandardMessageCollection col = new DesignStandardMessageCollection(this.StandardLabel, this.MessageLevel, domainElementTypeID, targetFieldName, criterionIField.Label, targetAlternativeName, (ComparisonOperator)this.CriterionComparisonOperator, this.CriterionValue, this.CriterionUnit, new List<IDesignStandardMessage>(designStandardMessageArrayList));
                // The list was copied into the collection above, so clearing it here does not
                // empty the collection.
                designStandardMessageArrayList.Clear();
                designStandardMessageArrayList.Add(col);
            }
            return designStandardMessageArrayList;
        }
        /// <summary>
        /// Lets the query be replaced after construction; setting it to null turns off query
        /// filtering in later checks.
        /// </summary>
        public DomainQueryElement Query
        {
            get
            {
                return this.m_query;
            }
            set
            {
                this.m_query = value;
            }
        }
    }
}
