/*
 * Checks elements of one domain type against a numerical design standard and reports those whose
 * target-field value fails the comparison. CheckForMessages filters on the target field with the
 * rule's own operator and CriterionValueDouble and inverts the selection, so the element manager
 * returns the elements that do not satisfy it. GetIDS then restricts them to the optional domain
 * query's result, each survivor becomes a message carrying its label and current value, and more
 * than one message is merged into a single collection.
 */
using System;
using System.Collections.Generic;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.DesignStandards.Forms
{
    class NumericalDesignStandardQueryRule : NumericalDesignStandardRule
    {
        /// <summary>
        /// Optional query; when null, no extra restriction is applied.
        /// </summary>
        DomainQueryElement m_query;
        /// <summary>
        /// Used when running the query; replaced in the constructor by the supplied manager.
        /// </summary>
        NumericPresentationManager m_npm = new NumericPresentationManager();

        public NumericalDesignStandardQueryRule(bool isEnabled, string standardLabel, NotificationLevel messageLevel, int domainElementTypeID, DomainQueryElement query, NumericPresentationManager npm, IField criterionField, int criterionComparisonOperator, Unit criterionUnit, string criterionValue)
            : base(isEnabled, standardLabel, messageLevel, domainElementTypeID, criterionField, criterionComparisonOperator, criterionUnit, criterionValue)
        {
            m_query = query;
            m_npm = npm;
        }

        /// <summary>
        /// With no query, filteredIDs itself is returned and the passedIDs argument is ignored.
        /// Otherwise only IDs that the query also yields are appended to passedIDs, keeping
        /// filteredIDs order; filtered {1, 3, 6} with query {3, 6, 10} gives {3, 6}.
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
                // Each ID is tested against the query result, so the cost grows with both
                // collection sizes, depending on how Contains searches.
                foreach (int id in filteredIDs)
				{
					if (queryIDs.Contains(id))
						passedIDs.Add(id);
				}
            }
            return passedIDs;
        }

        public override List<IDesignStandardMessage> CheckForMessages(IDomainDataSet DomainDataSet, int domainElementTypeID, string targetFieldName, string targetAlternativeName, int index)
        {
            if (DomainDataSet == null)
            {
                // A null data set is rejected before the element manager is requested.
                throw new ArgumentNullException();
            }

            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
            elementManager.ElementIDs();
            IField targetField = DesignStandardLibrary.GetField(DomainDataSet, domainElementTypeID, targetFieldName, targetAlternativeName);

            FilterContextCollection currentFilters = new FilterContextCollection();
            // The rule's operator and numeric criterion form the condition an element must
            // satisfy; for example, with GreaterThan and 10, an element holding 12 passes.
            currentFilters.Add(targetField, (ComparisonOperator)this.CriterionComparisonOperator, CriterionValueDouble);
            // Always inverted, so the selection returns the elements that fail the condition; with
            // GreaterThan and 10, an element holding 8 is selected.
            currentFilters.SelectNOTElementIDs = true;

            HmIDCollection passedIDs = new HmIDCollection();
            HmIDCollection filteredIDs = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(),
                                                           currentFilters);
            passedIDs = GetIDS(DomainDataSet, this.Query, filteredIDs, passedIDs);
            // messages[i] is the message created in the same pass for passedIDs[i], so it can be
            // stamped with the active scenario and the caller's index by position.
            for (int i = 0; i < passedIDs.Count; i++)
            {
                // The label is read from the shared Label field of modeling elements and must be
                // non-null for ToString.
                string label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(passedIDs[i]).ToString();

                messages.Add(new NumericalDesignStandardMessage(this.StandardLabel,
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
            // A copy of the list is wrapped before the Clear, so the collection keeps every
            // individual message. More than one failure yields one combined message, a single
            // failure stays plain, and none gives an empty list.
            if (messages.Count > 1)
            {
                DesignStandardMessageCollection combinedMessage = new DesignStandardMessageCollection(this.StandardLabel, this.MessageLevel, domainElementTypeID, targetFieldName, targetField.Label, targetAlternativeName, (ComparisonOperator)this.CriterionComparisonOperator, this.CriterionValue, this.CriterionUnit, new List<IDesignStandardMessage>(messages));
                messages.Clear();
                messages.Add(combinedMessage);
            }
            return messages;
        }
        /// <summary>
        /// Settable after construction; null turns off query narrowing for later checks.
        /// </summary>
        public DomainQueryElement Query{
            get { return m_query; }
            set { m_query = value; }
        }

    }
}
