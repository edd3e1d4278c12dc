/*
 * Builds a report section as a list of label and value fields that is filled lazily. The first
 * read of SectionItems creates the list, then runs BeforeReadData, the subclass's
 * InitializeSectionItemsImpl and, even when that throws, AfterReadData. Subclasses add items
 * through the AddSectionItem overloads. For a domain field, these overloads format the value by
 * the field's kind (unitized real, enumerated, reference or plain) with ReportingLibrary. The
 * unitized and enumerated items also carry the raw number or enum value. All three item classes
 * report a width of 100 percent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Base for sections made of labelled values (summaries, inventories, element details). The
    /// items are built once, on first access, under the section's scenario.
    /// </summary>
    public abstract class DetailsReportSectionBase : ReportSectionBase, IReportDetailsSection
    {
        /// <summary>
        /// Nothing is read here, so a section costs no data access until its items are first asked
        /// for.
        /// </summary>
        public DetailsReportSectionBase(IDomainProject domainProject, int scenarioID, SectionType sectionType)
            : base(domainProject, scenarioID, sectionType)
        {
        }

        public IList<IReportField> SectionItems
        {
            get
            {
                // Null marks a list not yet built. Once assigned, the list is returned as it is on
                // every later read, even when the fill threw part way; the fill is not tried
                // again.
                if (m_sectionItems == null)
                {
                    // Assigned before the fill, so AddSectionItem inside it adds to this list.
                    m_sectionItems = new List<IReportField>();
                    try
                    {
                        // The finally block pairs AfterReadData with BeforeReadData, so the second
                        // runs whether or not the fill throws.
                        BeforeReadData();
                        InitializeSectionItemsImpl();
                    }
                    finally
                    {
                        AfterReadData();
                    }
                }
                return m_sectionItems;
            }
        }

        /// <summary>
        /// Subclasses add their items here through AddSectionItem. It runs at most once per
        /// instance, from the SectionItems getter.
        /// </summary>
        protected abstract void InitializeSectionItemsImpl();

        protected void AddSectionItem(string label, string value)
        {
            // Goes through the property, not the field. During the fill the list already exists,
            // so this adds to it without starting the fill again.
            SectionItems.Add(new ReportField(label, value));
        }

        /// <summary>
        /// Adds the field's value for the given id, shown the way its type reads: numbers in the
        /// project's display unit, choices by their label, references by the element they name.
        /// </summary>
        protected void AddSectionItem(IField field, int id)
        {
            // Dates default to the full date and time of the current culture.
            AddSectionItem(field, id, DateTimeType.DateAndTime);
        }

        protected void AddSectionItem(IField field, int id, DateTimeType dateTimeType)
        {
            // All three tests must pass. A real field that lacks either interface falls through to
            // the later branches, and may end up as plain text without a unit label.
            if (field.FieldDataType == FieldDataType.Real && field is IUnitizedField && field is IDomainField)
            {
                double doubleValue;
                string value, unitLabel;
                // Yields the number, its display text and the unit label. The number is kept on
                // the item alongside the text.
                ReportingLibrary.GetUnitizedValues(DomainProject, (IUnitizedField)field, id, out doubleValue, out value, out unitLabel);
                SectionItems.Add(new UnitizedReportField(field.Label, value, doubleValue, unitLabel));
            }
            else if (field is IEnumeratedField)
            {
                int enumValue;
                string value;
                // The item keeps the integer choice as well as its label.
                ReportingLibrary.GetEnumeratedValues(DomainProject, (IEnumeratedField)field, id, out enumValue, out value);
                SectionItems.Add(new EnumeratedReportField(field.Label, value, enumValue));
            }
            else if (field is IReferenceField)
            {
                string value;
                // Only the referenced element's text comes back, so a plain label and value item
                // is added.
                ReportingLibrary.GetReferenceValue(DomainProject, (IReferenceField)field, id, out value);
                AddSectionItem(field.Label, value);
            }
            else
            {
                // Fallback: the raw value is turned to text in the current culture; a null value
                // becomes an empty string through Convert.ToString.
                object value = field.GetValue(id);
                if (value is DateTime)
                {
                    DateTime time = (DateTime)value;
                    // DateOnly gives the short date, TimeOnly the long time, and any other choice
                    // the culture's full date and time string.
                    value = dateTimeType == DateTimeType.DateOnly ? time.ToShortDateString()
                        : dateTimeType == DateTimeType.TimeOnly ? time.ToLongTimeString()
                        : time.ToString(CultureInfo.CurrentCulture);
                }
                AddSectionItem(field.Label, Convert.ToString(value, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Adds the label of the element that an id names within a modeling element manager (an
        /// alternative, a calculation options record).
        /// </summary>
        protected void AddSectionItem(string label, IModelingElementManager manager, int id)
        {
            string value;
            // Looks up the label of the element with this id in the given manager.
            ReportingLibrary.GetModelingElementManagerValue(DomainProject, manager, id, out value);
            AddSectionItem(label, value);
        }

        /// <summary>
        /// Null until the first read of SectionItems.
        /// </summary>
        private IList<IReportField> m_sectionItems;

        /// <summary>
        /// Plain label and value item; the unitized and enumerated kinds derive from it.
        /// </summary>
        private class ReportField : IReportField
        {
            public ReportField(string displayLabel, string value)
            {
                DisplayLabel = displayLabel;
                Value = value;
            }

            public string DisplayLabel { get; private set; }
            public string Value { get; private set; }
            /// <summary>
            /// Each item takes the full width; no derived item overrides this.
            /// </summary>
            public int WidthPercent { get { return 100; } }
        }

        /// <summary>
        /// Carries the numeric value and the unit label next to the formatted text.
        /// </summary>
        private class UnitizedReportField : ReportField, IUnitizedReportField
        {
            public UnitizedReportField(string displayLabel, string value, double doubleValue, string unitLabel)
                : base(displayLabel, value)
            {
                DoubleValue = doubleValue;
                UnitLabel = unitLabel;
            }

            public double DoubleValue { get; private set; }
            public string UnitLabel { get; private set; }
        }

        /// <summary>
        /// Carries the integer choice next to its display label.
        /// </summary>
        private class EnumeratedReportField : ReportField, IEnumeratedReportField
        {
            public EnumeratedReportField(string displayLabel, string value, int enumValue)
                : base(displayLabel, value)
            {
                EnumValue = enumValue;
            }

            public int EnumValue { get; private set; }
        }
    }
}
