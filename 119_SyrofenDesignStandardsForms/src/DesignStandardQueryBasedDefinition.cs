/*
 * Describes one design standard whose elements are selected by a domain query, checks whether its
 * inputs allow it to run, and writes it to XML storage. The query is kept as an object together
 * with its SQL text; without a query, the text falls back to the all-elements string.
 * IdentifyInvalidInput first resolves the criterion field from the data set, then applies a series
 * of independent checks and collects the name of each failing input. Callers therefore get either
 * a plain yes or no (IsValid) or that answer together with the offending fields (GetInvalidInput).
 * ToArray returns the stored values in the order the name-based constructor takes them.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.DesignStandards.Calculations.Definitions;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Framework;
using Syrofen.Framework.Manager;

namespace Syrofen.DesignStandards.Forms
{
    public class DesignStandardQueryBasedDefinition : DesignStandardDefinition, IDesignStandardDefinition
    {
        private DomainQueryElement m_query = null;
        private string m_queryString = DesignStandardDefinition.AllElementsQueryString;

        #region Constructors

        /// <summary>
        /// Takes the criterion field as an IField; the other constructor identifies it by field and
        /// alternative names instead.
        /// </summary>
        public DesignStandardQueryBasedDefinition(
            bool isEnabled, string standardLabel,
            NotificationLevel messageLevel,
            int elementTypeID, 
            DomainQueryElement query,
            IField field,
            int comparisonOperator, string criterionValue, 
            double minimumValue, double maximumValue,
            int enumValue, Unit unit, Guid guid) :

            base(isEnabled, standardLabel, messageLevel, elementTypeID, field,
            comparisonOperator, criterionValue, minimumValue, maximumValue,
            enumValue, unit, guid)
        {
            // QueryString follows the query given here: its SQL statement, or the all-elements
            // string when the query is null.
            m_query = query;

            if (m_query != null)
            {
                m_queryString = m_query.SQLStatement;
            }
            else
            {
                m_queryString = AllElementsQueryString;
            }
        }

        /// <summary>
        /// Same as the first constructor, except that the criterion field is given by its field
        /// name and alternative name.
        /// </summary>
        public DesignStandardQueryBasedDefinition(bool isEnabled, string standardLabel,
            NotificationLevel messageLevel,
            int elementTypeID,
            DomainQueryElement query,
            string targetFieldName,
            string targetAlternativeName,
            int comparisonOperator, string criterionValue,
            double minimumValue, double maximumValue,
            int enumValue, Unit unit, Guid guid) :
            
            base(isEnabled, standardLabel, messageLevel, elementTypeID, targetFieldName, targetAlternativeName, 
            comparisonOperator, criterionValue, minimumValue, maximumValue, enumValue, unit, guid)
        {
            m_query = query;

            if (m_query != null)
            {
                m_queryString = m_query.SQLStatement;
            }
            else
            {
                m_queryString = AllElementsQueryString;
            }
        }

        #endregion

        #region Validity
        public bool IsValid(IDomainDataSet domainDataSet, NumericPresentationManager npm)
        {
            return IdentifyInvalidInput(domainDataSet, npm).Key;
        }

        public KeyValuePair<bool, List<string>> GetInvalidInput(IDomainDataSet domainDataSet, NumericPresentationManager npm)
        {
            return IdentifyInvalidInput(domainDataSet, npm);
        }

        /// <summary>
        /// Each check below stands alone and appends its field name, so one definition can report
        /// several names, and computable ends false if any check fails. For example, a Numerical
        /// definition with an empty criterion value and both target names empty yields false, with
        /// CriterionField and CriterionValue among the names.
        /// </summary>
        protected virtual KeyValuePair<bool, List<string>> IdentifyInvalidInput(IDomainDataSet domainDataSet, NumericPresentationManager npm)
        {
            // Runs before the enabled check, so CriterionField is refreshed even for a disabled
            // definition.
            CriterionField = DesignStandardLibrary.GetField(domainDataSet, base.m_elementTypeID, base.m_targetFieldName, base.m_targetAlternativeName);

            bool computable = true;
            List<string> invalidFieldNames = new List<string>();

            // A disabled definition always counts as valid and reports no names.
            if (!m_isEnabled) 
            {
                return new KeyValuePair<bool, List<string>>(computable, invalidFieldNames);
            }

            // -1 and -2 are accepted even though they are not members of DomainElementType, and
            // Unknown is rejected even though it is.
            if (m_elementTypeID == (int)DomainElementType.Unknown ||
               ((! Enum.IsDefined(typeof(DomainElementType), m_elementTypeID) && 
                 m_elementTypeID != -1 && 
                 m_elementTypeID != -2)))
            {
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.ElementTypeID);
            }

            double parsedValue;
            if (Query != null && domainDataSet != null)
            {
                string error;
                // The query is run only to learn whether it produces an error; its messages go to
                // a NullMessageHandler. The check is skipped when there is no query or no data
                // set.
                Query.Execute(domainDataSet, npm, new NullMessageHandler(), out error);

                if (!string.IsNullOrEmpty(error)) 
                {
                    computable = false;
                    invalidFieldNames.Add(DesignStandardsFieldName.QueryString);
                }
            }
           
            // At least one of the two names must be present.
            if (string.IsNullOrEmpty(TargetFieldName) && string.IsNullOrEmpty(TargetAlternativeName))
            {
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.CriterionField);
            }

            // Range needs an operator other than the six plain comparisons. Nonnumerical and
            // Enumerated allow only EqualTo and NotEqualTo. Every other case only needs a
            // non-negative operator. Because the checks are chained with else, at most one
            // ComparisonOperator entry is added.
            if ((this.Type ==  DesignStandardType.Range)
                    &&
                    (m_criterionComparisonOperator == (int)ComparisonOperator.EqualTo
                     ||
                     m_criterionComparisonOperator == (int)ComparisonOperator.NotEqualTo
                     ||
                     m_criterionComparisonOperator == (int)ComparisonOperator.LessThan
                     ||
                     m_criterionComparisonOperator == (int)ComparisonOperator.LessThanOrEqualTo
                     ||
                     m_criterionComparisonOperator == (int)ComparisonOperator.GreaterThan
                     ||
                     m_criterionComparisonOperator == (int)ComparisonOperator.GreaterThanOrEqualTo))
            {
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.ComparisonOperator);
            }
            else if ((this.Type == DesignStandardType.Nonnumerical || this.Type == DesignStandardType.Enumerated) 
                      && 
                      (m_criterionComparisonOperator != (int)ComparisonOperator.EqualTo
                       &&
                       m_criterionComparisonOperator != (int)ComparisonOperator.NotEqualTo))
            {
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.ComparisonOperator);
            }

            else if (m_criterionComparisonOperator < 0)
            {
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.ComparisonOperator);
            }

            // Since && binds tighter than ||, this reads as: (neither Range nor Enumerated, and
            // the value is null or empty) or (Numerical, and the value does not parse as a
            // double). For example, a Numerical value "abc" fails, a Nonnumerical "abc" passes,
            // and Range and Enumerated are never flagged here.
            if (this.Type != DesignStandardType.Range && this.Type != DesignStandardType.Enumerated &&
                (m_criterionValue == null || m_criterionValue.Equals(string.Empty)) || 
                (this.Type == DesignStandardType.Numerical && !double.TryParse(CriterionValue, out parsedValue)))
            { 
                computable = false;
                invalidFieldNames.Add(DesignStandardsFieldName.CriterionValue);
            }
            
            // The min == max test already covers 0.0 and 0.0. For example, min 5 and max 3 fails,
            // and both bound names are reported.
            if 
                (
                  (this.Type == DesignStandardType.Range)
                    &&
                  ((
                     m_minimumValue == 0.0 && m_maximumValue == 0.0)
                     ||
                     (m_minimumValue == m_maximumValue)
                     ||
                     (m_minimumValue > m_maximumValue))
                )
            {
              computable = false;
              invalidFieldNames.Add(DesignStandardsFieldName.MinimumValue);
              invalidFieldNames.Add(DesignStandardsFieldName.MaximumValue);
            }

            return new KeyValuePair<bool, List<string>>(computable, invalidFieldNames);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The stream must be an IStorageXmlWriteStream, otherwise the cast throws. Writes one
        /// Design_Standard element holding every stored value; the criterion field is saved by its
        /// names, not as an IField.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream) astream;

            stream.WriteStartElement("Design_Standard");

            stream.WriteAttribute("Design_Standard_Label", m_standardLabel);
            stream.WriteAttribute("Is_Enabled", m_isEnabled);
            stream.WriteAttribute("Notification_Level", (int) m_messageLevel);
            stream.WriteAttribute("Domain_Element_Type_ID", m_elementTypeID);
            
            if (m_query == null)
            {
                stream.WriteAttribute("Has_Query", false);
            }
            else
            {
                stream.WriteAttribute("Has_Query", true);
                // The query writes its own output right after Has_Query, so Has_Query tells
                // whether that output is present.
                m_query.Write(stream);
            }

            stream.WriteAttribute("Field_Name", TargetFieldName);
            stream.WriteAttribute("Alternative_Name", TargetAlternativeName);
            stream.WriteAttribute("Comparison_Operator", m_criterionComparisonOperator);
            stream.WriteAttribute("Criterion_Value", m_criterionValue);
            stream.WriteAttribute("Minimum_Value", m_minimumValue);
            stream.WriteAttribute("Maximum_Value", m_maximumValue);
            stream.WriteAttribute("Criterion_Enum_Value", m_criterionEnumValue);
            stream.WriteAttribute("Criterion_Unit", m_criterionUnit);
            stream.WriteAttribute("Definition_Guid", m_definitionGuid);

            stream.WriteEndElement();

            return;
        }

        #endregion

        /// <summary>
        /// Returns fourteen values in the parameter order of the name-based constructor. It uses
        /// the raw m_query field, not the Query property.
        /// </summary>
        public object[] ToArray()
        {
            return new object[]
            {
                m_isEnabled, m_standardLabel, m_messageLevel, m_elementTypeID, m_query, m_targetFieldName, m_targetAlternativeName, m_criterionComparisonOperator,
                m_criterionValue, m_minimumValue, m_maximumValue, m_criterionEnumValue, m_criterionUnit, m_definitionGuid
            };
        }

        #region Public Properties

        /// <summary>
        /// With no stored query, the getter yields null whatever QueryString holds, so a query
        /// string on its own never produces a query object.
        /// </summary>
        public DomainQueryElement Query
        {
            get
            {

                if (m_query == null)
                {
                    if (QueryString == null || QueryString.Equals(string.Empty) || 
                        QueryString.Equals(AllElementsQueryString))
                    {
                        return null;
                    }
                }

                return m_query;
            }
            set
            {
                m_query = value;
            }

        }

        public string QueryString
        {
            // Trimmed on every read. The setter stores the value as given and leaves m_query
            // unchanged.
            get { return m_queryString.Trim(); }

            set 
            { 
                m_queryString = value; 
            }
        }

        #endregion
    }
}
