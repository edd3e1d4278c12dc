/*
 * Checks elements of one domain type against a non-numerical design standard that lists one or
 * more allowed values, and reports the elements that break it. CheckForMessages adds an EqualTo
 * filter for each entry of CriterionValueArray, lets the element manager select the matching or
 * non-matching IDs depending on the rule's operator, then narrows them through GetIDS with the
 * optional domain query. Each remaining element becomes a message, and more than one message is
 * merged into a single collection message.
 */
using System;
using System.Collections.Generic;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.DesignStandards.Forms
{
    class NonNumericalDesignStandardQueryRule : NonNumericalDesignStandardRule
    {
        /// <summary>
        /// Optional query; when null, GetIDS passes the filtered IDs through unchanged.
        /// </summary>
        DomainQueryElement m_query;
        /// <summary>
        /// Used when executing the query; the constructor overwrites this default with its npm
        /// argument.
        /// </summary>
        NumericPresentationManager m_npm = new NumericPresentationManager();

        /// <summary>
        /// Unlike the enumerated rule, query and npm come before the criterion arguments here, so
        /// callers must keep this parameter order.
        /// </summary>
        public NonNumericalDesignStandardQueryRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, DomainQueryElement query, NumericPresentationManager npm, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue)
            : base(isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, criterionValue)
        {
            m_query = query;
            m_npm = npm;
        }

        /// <summary>
        /// With no query, filteredIDs itself is returned and passedIDs is ignored. Otherwise the
        /// query runs with a message handler that discards output, and IDs present in both are
        /// appended to passedIDs in filteredIDs order; for example, filtered {2, 5, 8} and query
        /// {5, 8} give {5, 8}.
        /// </summary>
        public virtual HmIDCollection GetIDS(IDomainDataSet domainDataSet, DomainQueryElement Query, HmIDCollection filteredIDs, HmIDCollection passedIDs)
        {
            if (Query == null)
            {
                passedIDs = filteredIDs;
            }
            else
            {
                string filter;
                HmIDCollection queryIDs = Query.Execute(domainDataSet, this.m_npm, new Syrofen.Support.User.NullMessageHandler(), out filter);
                for (int i = 0; i < filteredIDs.Count; i++)
                {
                    if (queryIDs.Contains(filteredIDs[i]))
                    {
                        passedIDs.Add(filteredIDs[i]);
                    }
                }
            }
            return passedIDs;
        }

        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index)
        {
            if (DomainDataSet == null)
            {
                // A null data set is rejected before any lookups are made.
                throw new ArgumentNullException();
            }

            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
            elementManager.ElementIDs();
            IField targetField = DesignStandardLibrary.GetField(DomainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            FilterContextCollection currentFilters = new FilterContextCollection();
            // One EqualTo filter per listed value; an empty array adds no filters at all.
            for (int i = 0; i < CriterionValueArray.Length; i++)
            {
                FilterContext badElementsFilterContext =
                    new FilterContext(targetField, ComparisonOperator.EqualTo, CriterionValueArray[i]);
                currentFilters.Add(badElementsFilterContext);
            }
            // For an EqualTo standard, the selection is inverted, so elements whose value matches
            // none of the listed criteria are picked as failures. Other operators keep the direct
            // selection.
            if (this.CriterionComparisonOperator == (int)ComparisonOperator.EqualTo)
            {
                currentFilters.SelectNOTElementIDs = true;
            }

            HmIDCollection passedIDs = new HmIDCollection();
            HmIDCollection filteredIDs = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(),
                                                           currentFilters);
            passedIDs = GetIDS( DomainDataSet, this.Query, filteredIDs, passedIDs);

            // messages[i] is always the message just created for passedIDs[i], which lets the
            // scenario ID and the caller's index be stamped onto it by position.
            for (int i = 0; i < passedIDs.Count; i++)
            {
                // The label is read from the shared Label field of modeling elements and must be
                // non-null for ToString.
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(passedIDs[i]).ToString();

                // Carries the criterion unit as well as the element's current value of the target
                // field.
                messages.Add(new NonNumericalDesignStandardMessage(this.StandardLabel,
                                                                 this.MessageLevel,
                                                                 domainElementTypeID,
                                                                 passedIDs[i],
                                                                 label,
                                                                 targetFieldName,
                                                                 targetField.Label,
                                                                 targetAlternativeName,
                                                                 (ComparisonOperator)this.CriterionComparisonOperator,
                                                                 this.CriterionValue,
                                                                 this.CriterionUnit,
                                                                 targetField.GetValue(passedIDs[i])));

                ((DesignStandardMessageBase)messages[i]).ScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index;
            }
            // The collection receives a copy of the list, so the Clear below does not empty it.
            // Two or more failures end as one combined message, one failure stays as a plain
            // message, and none gives an empty list.
            if (messages.Count > 1)
            {
                DesignStandardMessageCollection combinedMessage = new DesignStandardMessageCollection(this.StandardLabel, this.MessageLevel, domainElementTypeID, targetFieldName, targetField.Label, targetAlternativeName, (ComparisonOperator)this.CriterionComparisonOperator, this.CriterionValue, this.CriterionUnit, new List<IDesignStandardMessage>(messages));
                messages.Clear();
                messages.Add(combinedMessage);
            }
            return messages;
        }

        /// <summary>
        /// Settable after construction; null disables query narrowing for later checks.
        /// </summary>
        public DomainQueryElement Query{
            get { return m_query; }
            set { m_query = value; }
        }
    }
}
