/*
 * Checks elements of one domain type against an enumerated design standard and reports those that
 * break it, optionally narrowed by a domain query. CheckForMessages builds a filter on the target
 * field and the criterion's enum value, and the element manager selects the offending IDs. GetIDS
 * then keeps only those that the query also returns, and each survivor becomes a message carrying
 * its label and current value. When more than one element fails, the individual messages are
 * folded into a single collection message.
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
    class EnumeratedDesignStandardQueryRule : EnumeratedDesignStandardRule
    {
        /// <summary>
        /// Optional query; when null, GetIDS applies no extra restriction.
        /// </summary>
        DomainQueryElement m_query;
        /// <summary>
        /// Handed to the query when it runs; the constructor replaces this default with the
        /// supplied manager.
        /// </summary>
        NumericPresentationManager m_npm = new NumericPresentationManager();

        public EnumeratedDesignStandardQueryRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue, int criterionEnumValue, DomainQueryElement query, NumericPresentationManager npm)
            : base(isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, criterionValue, criterionEnumValue)
        {
            m_query = query;
            m_npm = npm;
        }

        /// <summary>
        /// With no query, the filtered collection itself is returned and the passedIDs argument is
        /// ignored. Otherwise the query runs with a handler that discards its messages, and IDs
        /// that are in both sets are appended to passedIDs in filteredIDs order; for example,
        /// filtered {4, 7, 9} and query {7, 9, 12} give {7, 9}.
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
                // A null data set is rejected before any manager lookup.
                throw new ArgumentNullException();
            }

            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
            elementManager.ElementIDs();
            IField targetField = DesignStandardLibrary.GetField(DomainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            FilterContextCollection currentFilters = new FilterContextCollection();
            HmIDCollection passedIDs = new HmIDCollection();

            // For an EqualTo standard, the selection is inverted below, so elements whose value is
            // not the required enum value are picked. For any other operator, the elements equal
            // to that value are picked.
            FilterContext badElementsFilterContext =
                new FilterContext(targetField,
                                  ComparisonOperator.EqualTo,
                                  CriterionEnumValue);
            currentFilters.Add(badElementsFilterContext);
            if (this.CriterionComparisonOperator == (int)ComparisonOperator.EqualTo)
            {
                currentFilters.SelectNOTElementIDs = true;
            }
            HmIDCollection filteredIDs = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), currentFilters);
            passedIDs = GetIDS(DomainDataSet, this.Query, filteredIDs, passedIDs);

            // Each pass adds exactly one message, so messages[i] is the one just built for
            // passedIDs[i]; it is stamped with the active scenario and with the caller's index as
            // its message ID.
            for (int i = 0; i < passedIDs.Count; i++)
            {
                // The label comes from the shared Label field of modeling elements and must be
                // non-null for ToString.
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(passedIDs[i]).ToString();
                messages.Add(new EnumeratedDesignStandardMessage(this.StandardLabel,
                                                                 this.MessageLevel,
                                                                 domainElementTypeID,
                                                                 passedIDs[i],
                                                                 label,
                                                                 targetFieldName,
                                                                 targetField.Label,
                                                                 targetAlternativeName,
                                                                 (ComparisonOperator)this.CriterionComparisonOperator,
                                                                 this.CriterionValue,
                                                                 targetField.GetValue(passedIDs[i])));

                ((DesignStandardMessageBase)messages[i]).ScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                ((DesignStandardMessageBase)messages[i]).MessageId = index;
            }
            // A copy of the list goes into the collection, so clearing the list does not empty it.
            // Three failures give one collection message, one failure gives one plain message, and
            // none gives an empty list.
            if (messages.Count > 1)
            {
                DesignStandardMessageCollection combinedMessage = new DesignStandardMessageCollection(this.StandardLabel, this.MessageLevel, domainElementTypeID, targetFieldName, targetField.Label, targetAlternativeName, (ComparisonOperator)this.CriterionComparisonOperator, this.CriterionValue, this.CriterionUnit, new List<IDesignStandardMessage>(messages));
                messages.Clear();
                messages.Add(combinedMessage);
            }
            return messages;
        }

        /// <summary>
        /// Settable after construction; setting it to null turns off query narrowing in later
        /// checks.
        /// </summary>
        public DomainQueryElement Query{
            get { return m_query; }
            set { m_query = value; }
        }
    }
}
