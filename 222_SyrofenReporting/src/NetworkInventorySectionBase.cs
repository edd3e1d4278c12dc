/*
 * Helpers for network inventory detail sections that count elements by type, optionally narrowed
 * by field values. Counts leave out elements that are inactive in the scenario's active topology
 * alternative, when the element type supports that alternative. GetActiveElementIDs provides the
 * active IDs, AddElementCount adds a labelled count item, and the GetDomainSubcount overloads
 * build filter sets and count the matching IDs. GetSubelementLabel maps a numeric choice back to
 * its display label.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    public abstract class NetworkInventorySectionBase : DetailsReportSectionBase
    {
        #region Constructors

        public NetworkInventorySectionBase(IDomainProject domainProject, int scenarioID, SectionType sectionType)
            : base(domainProject, scenarioID, sectionType)
        {
        }

        #endregion

        #region Private Properties

        public override string SectionTitle
        {
            get { return TextManager.Current["hr_Section_NetworkInventory"]; }
        }

        #endregion

        #region Pseudo-Private Methods

        /// <summary>
        /// Uses the manager's total first and runs the active-element query only when the total is
        /// above zero. For example, a type with 10 elements of which 3 are inactive adds an item
        /// showing 7 and returns 7, while an empty type adds 0 without a query. The label is the
        /// localized standard name of the element type.
        /// </summary>
        protected int AddElementCount(int elementTypeID)
        {
            int count = DomainProject.DomainDataSet.DomainElementManager(elementTypeID).Count;

            if (count > 0)
            {
                count = GetActiveElementIDs(elementTypeID).Count;
            }
            AddSectionItem(TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)], count.ToString());

            return count;
        }

        /// <summary>
        /// Element types without topology alternative support return all their IDs directly. For
        /// the others, the IsActive field of the scenario's active topology alternative is filtered
        /// for true. The matching IDs are wrapped in a new HmIDCollection before the delayed
        /// collection is disposed at the end of the using block.
        /// </summary>
        protected HmIDCollection GetActiveElementIDs(int elementTypeID)
        {
            IDomainElementManager domainElementManager = DomainProject.DomainDataSet.DomainElementManager(elementTypeID);
            HmIDCollection ids;

            // Don't count inactive elements
            if (domainElementManager.DomainElementType().SupportsAlternativeType((int)AlternativeType.HMIDataSetTopologyAlternative, true))
            {
                int activeTopologyAlternativeID = (DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario).AlternativeID("HMIActiveTopology");
                IField isActiveField = DomainProject.DomainDataSet.FieldManager.AlternativeField(
                    "HMIActiveTopologyIsActive", "HMIActiveTopology", StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID), activeTopologyAlternativeID);

                FilterContextCollection filterContexts = new FilterContextCollection();
                filterContexts.Add(isActiveField, ComparisonOperator.EqualTo, true);

                using (IHmIDDelayedCollection collection = domainElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
                {
                    ids = new HmIDCollection((HmIDCollection)collection);
                }
            }
            else
            {
                return domainElementManager.ElementIDs();
            }

            return ids;
        }

        /// <summary>
        /// Counts elements whose named alternative field, taken for the alternative the scenario
        /// uses, equals value. Only active element IDs are considered, and the active-topology flag
        /// must also be true. Extra filters come in groups of five: field name, eName,
        /// ComparisonOperator, FieldDataType and value, each added through DomainElementField with
        /// the field name and eName.
        /// </summary>
        protected int GetDomainSubcount(int domainElementTypeID, string fieldName, string alternativeName, object value, params object[] additionalParameters)
        {
            IScenario scenario = (DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario);
            int alternativeID = scenario.AlternativeID(alternativeName);

            IDomainElementManager domainElementManager = DomainProject.DomainDataSet.DomainElementManager(domainElementTypeID);
            IField field = DomainProject.DomainDataSet.FieldManager.AlternativeField(
                fieldName, alternativeName, StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID), alternativeID);
            
            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.IdsToFilter = GetActiveElementIDs(domainElementTypeID);

            alternativeID = scenario.AlternativeID("HMIActiveTopology");
            IField activeField = DomainProject.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", "HMIActiveTopology", StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID), alternativeID);
            filterContexts.Add(activeField, ComparisonOperator.EqualTo, true);

            filterContexts.Add(field, ComparisonOperator.EqualTo, value);

            // Groups are used only when the count is an exact multiple of five; otherwise every
            // extra parameter is ignored. For example, 10 arguments give two extra filters, 7 give
            // none, and 0 skips the loop.
            if (additionalParameters.Length % 5 == 0)
            {
                for (int i = 0; i < additionalParameters.Length - 1; )
                {
                    string fName = (string)additionalParameters[i];
                    string eName = (string)additionalParameters[i + 1];
                    ComparisonOperator cOp = (ComparisonOperator)additionalParameters[i + 2];
                    FieldDataType fDType = (FieldDataType)additionalParameters[i + 3];
                    object otherValue = additionalParameters[i + 4];
                    i += 5;

                    // The value is unboxed to match the data type, so it must be boxed as exactly
                    // bool, int, string or double. A data type outside these cases adds no filter.
                    switch (fDType)
                    {
                        case FieldDataType.Boolean:
                            filterContexts.Add(domainElementManager.DomainElementField(fName, eName), cOp, (bool)otherValue);
                            break;
                        case FieldDataType.Integer:case FieldDataType.Referenced:case FieldDataType.Enumerated:
                            filterContexts.Add(domainElementManager.DomainElementField(fName, eName), cOp, (int)otherValue);
                            break;
                        case FieldDataType.Text:
                            filterContexts.Add(domainElementManager.DomainElementField(fName, eName), cOp, (string)otherValue);
                            break;
                        case FieldDataType.Real:
                            filterContexts.Add(domainElementManager.DomainElementField(fName, eName), cOp, (double)otherValue);
                            break;
                    }
                }
            }
            using (IHmIDDelayedCollection collection = domainElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                return ((HmIDCollection)collection).Count;
            }
        }

        /// <summary>
        /// Result-field variant: counts elements whose active-topology flag is true and whose
        /// result field, found by engine and record type names, equals value. Unlike the other
        /// overload, no ID restriction or scenario alternative lookup is applied here.
        /// </summary>
        protected int GetDomainSubcount(int domainElementTypeID, string fieldName, string resultRecordTypeName, string numericalEngineTypeName, object value)
        {
            IDomainElementManager domainElementManager = DomainProject.DomainDataSet.DomainElementManager(domainElementTypeID);
            IField resultField = domainElementManager.ResultField(fieldName, numericalEngineTypeName, resultRecordTypeName);
            IField isActiveField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(isActiveField, ComparisonOperator.EqualTo, true);
            filterContexts.Add(resultField, ComparisonOperator.EqualTo, value);

            int count = 0;
            using (IHmIDDelayedCollection collection = domainElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                count = collection.Count;
            }
            return count;
        }

        /// <summary>
        /// Searches the DictionaryEntryEx choices in order for the first one whose boxed int Value
        /// equals value, and returns its key as text; no match gives an empty string.
        /// </summary>
        protected string GetSubelementLabel(IList choices, int value)
        {
            for (int i = 0; i < choices.Count; i++)
            {
                DictionaryEntryEx entry = (DictionaryEntryEx)choices[i];
                if ((int)entry.Value == value)
                { 
                    return entry.Key.ToString(); 
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
