/*
 * Turns domain field values into report display text and tables. Unitized values go from their
 * storage unit to the display unit of the field type's numeric formatter, enumerated values become
 * member labels, references become element identifiers in the project's chosen format, and
 * collections become localized count phrases. Most formatters come in pairs: a single-element form
 * reading the field itself and a batch form taking precomputed values keyed by element ID and
 * returning strings keyed by the same IDs. Values that cannot be shown fall back to TextManager
 * texts. GetElementDetailsSections groups field definitions by category to build one element's
 * report sections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// The private constructor blocks creation, so every member is used statically.
    /// </summary>
    public sealed class ReportingLibrary
    {
        private ReportingLibrary()
        {
        }

        /// <summary>
        /// Copies a tabular section into a DataTable with one string-typed column per column label
        /// and one row per SectionTable entry, where row i takes SectionTable[i][0] through
        /// SectionTable[i][n-1] for n labels; extra entries in a source row are ignored. A section
        /// with no labels, or with labels but no rows, yields a table with no columns at all.
        /// </summary>
        public static DataTable GetDataTable(ITabularReportSection tabularReportSection)
        {
            DataTable result = new DataTable();
            // The invariant locale keeps the table's string comparison and value conversion
            // independent of the current thread culture.
            result.Locale = CultureInfo.InvariantCulture;

            // Checked before the row count, so a section with rows but no labels also gives an
            // empty table.
            if (tabularReportSection.ColumnLabels.Count == 0)
            {
                //No columns specified; return an empty DataTable
                return result;
            }

            int rows = tabularReportSection.SectionTable.Count;

            // Returning here, before columns are built, means a section with no rows has no
            // columns even when labels exist.
            if (rows == 0)
            {
                //No rows specified; return an empty DataTable
                return result;
            }

            //Create the DataTable columns
            for (int i = 0; i < tabularReportSection.ColumnLabels.Count; i++)
            {
                // Column names are positional (rowHeader0, rowHeader1, ...) so empty or repeated
                // labels cannot collide; the label shows only as the Caption, with null stored as
                // an empty string.
                DataColumn currentColumn = result.Columns.Add("rowHeader" + i, typeof (string));
                if (string.IsNullOrEmpty(tabularReportSection.ColumnLabels[i]))
                    currentColumn.Caption = string.Empty;
                else
                    currentColumn.Caption = tabularReportSection.ColumnLabels[i];
            }

            //Populate the DataTable
            result.BeginLoadData();
            // BeginLoadData above suspends notifications, index upkeep and constraints until
            // EndLoadData; the minimum capacity pre-sizes storage for all rows.
            result.MinimumCapacity = rows;
            for (int i = 0; i < rows; i++)
            {
                result.NewRow();
                object[] currentRow = new object[tabularReportSection.ColumnLabels.Count];

                for (int j = 0; j < tabularReportSection.ColumnLabels.Count; j++)
                {
                    currentRow[j] = tabularReportSection.SectionTable[i][j];
                }

                // With no primary key on the table, LoadDataRow appends a new row each time; false
                // leaves it in the Added state instead of accepting changes.
                result.LoadDataRow(currentRow, false);
            }

            result.EndLoadData();
            return result;
        }

        /// <summary>
        /// Appends the display unit label in parentheses on a new line: label "Length" with unit
        /// label "m" gives "Length", a newline, then "(m)". An empty unit label returns the label
        /// alone. The unit comes from the formatter named by the field type's NumericFormatterName,
        /// so a field that is not an IDomainField throws.
        /// </summary>
        public static string GetDisplayLabelForUnitizedField(string label, IDomainProject domainProject,
                                                             IUnitizedField unitizedField)
        {
            if (unitizedField is IDomainField)
            {
                Support.Units.Unit displayUnit = domainProject.NumericPresentationManager[((IDomainField) unitizedField).FieldType.NumericFormatterName].DisplayUnit;

                if (displayUnit.Label != string.Empty)
                    return label + System.Environment.NewLine + "(" + displayUnit.Label + ")";
                else
                    return label;
            }
            else
                throw (new System.Exception("Expected IDomainField in ReportingLibrary::GetDisplayLabelForUnitizedField()"));
        }

        /// <summary>
        /// Gives the same stored value three ways: doubleValue converted into the display unit,
        /// value as the formatter's display string, and unitLabel as the display unit's label. Only
        /// Real fields that are IDomainField are handled; any other field throws.
        /// </summary>
        public static void GetUnitizedValues(IDomainProject domainProject, IUnitizedField unitizedField, int elementID,
                                             out double doubleValue, out string value, out string unitLabel)
        {
            if ((unitizedField.FieldDataType == FieldDataType.Real) && (unitizedField is IDomainField))
            {
                double originalValue = unitizedField.GetDoubleValue(elementID);
                // The stored value is in the unit at the field's WorkingUnitIndex in the shared
                // UnitConversionManager.Current; both the number and the string below start from
                // it.
                Support.Units.Unit storageUnit = Support.Units.UnitConversionManager.Current.UnitAt(unitizedField.WorkingUnitIndex);
                Support.Units.NumericFormatter formatter = domainProject.NumericPresentationManager[((IDomainField) unitizedField).FieldType.NumericFormatterName];
                Support.Units.Unit displayUnit = formatter.DisplayUnit;

                doubleValue = displayUnit.ConvertFrom(originalValue, storageUnit);

                // The string is produced from the stored value by a handler built on the storage
                // unit and formatter, separately from the numeric conversion above.
                Support.Units.NumericConversionHandler conversionHandler = new Support.Units.NumericConversionHandler(storageUnit, formatter);
                value = conversionHandler.ViewStringFromStorageDouble(originalValue);
                unitLabel = displayUnit.Label;
            }
            else
                throw (new System.Exception("Expecting an IDomainField in ReportingLibrary::GetUnitizedValues()"));
        }

        /// <summary>
        /// Formats one element's stored value through a handler built from the storage unit and the
        /// field type's formatter, or gives the hr_NA text for NaN. A field that is not an
        /// IDomainField throws, whatever its value.
        /// </summary>
        public static string GetViewStringForUnitizedField(IDomainProject domainProject, IUnitizedField unitizedField,
                                                           int id)
        {
            string naText = TextManager.Current["hr_NA"];
            string result = naText;
            if (unitizedField is IDomainField)
            {
                Support.Units.Unit storageUnit = Support.Units.UnitConversionManager.Current.UnitAt(unitizedField.WorkingUnitIndex);
                Support.Units.NumericFormatter formatter = domainProject.NumericPresentationManager[((IDomainField) unitizedField).FieldType.NumericFormatterName];
                Support.Units.NumericConversionHandler conversionHandler = new Support.Units.NumericConversionHandler(storageUnit, formatter);

                double originalValue = unitizedField.GetDoubleValue(id);
                if (double.IsNaN(originalValue))
                    result = naText;
                else
                    result = conversionHandler.ViewStringFromStorageDouble(originalValue);

                return result;
            }
            else
                throw (new System.Exception("Expected IDomainField in ReportingLibrary::GetViewStringForUnitizedField()"));
        }

        /// <summary>
        /// Batch form of GetViewStringForUnitizedField: values maps each element ID to its stored
        /// double and the result maps the same IDs to display strings, with NaN shown as the hr_NA
        /// text. Each ID in elementIDs needs an entry in values holding a boxed double, since it is
        /// unboxed directly.
        /// </summary>
        public static IDictionary GetViewStringsForUnitizedField(IDomainProject domainProject,
                                                                 IUnitizedField unitizedField,
                                                                 HmIDCollection elementIDs, IDictionary values)
        {
            IDictionary viewStrings = DictionaryLibrary.NewHmIDToObjectDictionary(values.Count);
            string naText = TextManager.Current["hr_NA"];
            // Checked before the field type, so with no values each requested ID gets the hr_NA
            // text and even a non-domain field does not throw.
            if (values.Count == 0)
            {
                for (int i = 0; i < elementIDs.Count; i++)
                {
                    viewStrings[elementIDs[i]] = naText;
                }

                return viewStrings;
            }

            if (unitizedField is IDomainField)
            {
                Support.Units.Unit storageUnit = Support.Units.UnitConversionManager.Current.UnitAt(unitizedField.WorkingUnitIndex);
                Support.Units.NumericFormatter formatter = domainProject.NumericPresentationManager[((IDomainField) unitizedField).FieldType.NumericFormatterName];
                // The unit, formatter and handler are built once and reused for every ID.
                Support.Units.NumericConversionHandler conversionHandler = new Support.Units.NumericConversionHandler(storageUnit, formatter);

                for (int i = 0; i < elementIDs.Count; i++)
                {
                    // Unboxing needs exactly a double: a boxed int throws InvalidCastException and
                    // a null entry throws NullReferenceException.
                    double originalValue = (double) values[elementIDs[i]];
                    if (double.IsNaN(originalValue))
                        viewStrings[elementIDs[i]] = naText;
                    else
                        viewStrings[elementIDs[i]] = conversionHandler.ViewStringFromStorageDouble(originalValue);
                }

                return viewStrings;
            }
            else
                throw (new System.Exception("Expected IDomainField in ReportingLibrary::GetViewStringForUnitizedField()"));
        }

        /// <summary>
        /// Reads the element's raw enumeration value and finds its label by a linear scan of the
        /// members. With no matching member, value stays empty; with several, the last match wins.
        /// The raw value must be a boxed int, since it is unboxed directly.
        /// </summary>
        public static void GetEnumeratedValues(IDomainProject domainProject, IEnumeratedField enumeratedField,
                                               int elementID, out int enumValue, out string value)
        {
            value = string.Empty;
            enumValue = (int) enumeratedField.GetValue(elementID);

            IEnumeratedMember[] enumeratedMembers = enumeratedField.GetEnumeratedMembers();

            foreach (IEnumeratedMember enumeratedMember in enumeratedMembers)
            {
                if (enumeratedMember.EnumerationValue == enumValue)
                    value = enumeratedMember.Label;
            }
        }

        /// <summary>
        /// Maps the element's current value to a member label through a value-to-label dictionary.
        /// Ints are used as they are, doubles are rounded to the nearest int by Convert.ToInt32
        /// with ties to even (2.6 gives 3, 2.5 gives 2), NaN becomes int.MinValue, and any other
        /// value, null included, looks up key 0. A key with no member gives the hr_NA text.
        /// </summary>
        public static string GetViewStringForEnumeratedField(IDomainProject domainProject,
                                                             IEnumeratedField enumeratedField, int elementID)
        {
            string naText = TextManager.Current["hr_NA"];
            string result = naText;

            IEnumeratedMember[] enumeratedMembers = enumeratedField.GetEnumeratedMembers();
            IDictionary<int, string> establishedVisualStates = new Dictionary<int, string>(enumeratedMembers.Length);

            foreach (IEnumeratedMember enumeratedMember in enumeratedMembers)
            {
                // Add throws on a repeated key, so two members sharing an EnumerationValue make
                // this method throw.
                establishedVisualStates.Add(enumeratedMember.EnumerationValue, enumeratedMember.Label);
            }

            object currentValue = enumeratedField.GetValue(elementID);
            int viewStateLookupKeyValue = 0;

            if ((currentValue is int))
                viewStateLookupKeyValue = (int) currentValue;
            else if ((currentValue is double))
            {
                // NaN has no int form, so it is sent to int.MinValue, which reaches hr_NA unless a
                // member uses that value; doubles outside the int range make Convert.ToInt32 throw
                // OverflowException.
                if (double.IsNaN((double) currentValue))
                    viewStateLookupKeyValue = int.MinValue;
                else
                    viewStateLookupKeyValue = System.Convert.ToInt32((double) currentValue);
            }

            if (establishedVisualStates.ContainsKey(viewStateLookupKeyValue))
            {
                result = establishedVisualStates[viewStateLookupKeyValue];
            }
            else
            {
                result = naText;
            }

            return result;
        }

        /// <summary>
        /// Batch form of GetViewStringForEnumeratedField: the member dictionary is built once, then
        /// each ID's precomputed value goes through the same int, rounded double, NaN and key-0
        /// rules, and an unmatched key maps the ID to the hr_NA text.
        /// </summary>
        public static IDictionary GetViewStringsForEnumeratedField(IDomainProject domainProject,
                                                                   IEnumeratedField enumeratedField,
                                                                   HmIDCollection elementIDs, IDictionary values)
        {
            IDictionary viewStrings = DictionaryLibrary.NewHmIDToObjectDictionary(values.Count);
            string naText = TextManager.Current["hr_NA"];

            IEnumeratedMember[] enumeratedMembers = enumeratedField.GetEnumeratedMembers();
            IDictionary<int, string> establishedVisualStates = new Dictionary<int, string>(enumeratedMembers.Length);

            foreach (IEnumeratedMember enumeratedMember in enumeratedMembers)
            {
                establishedVisualStates.Add(enumeratedMember.EnumerationValue, enumeratedMember.Label);
            }

            for (int i = 0; i < elementIDs.Count; i++)
            {
                object currentValue = values[elementIDs[i]];
                int viewStateLookupKeyValue = 0;

                if ((currentValue is int))
                    viewStateLookupKeyValue = (int) values[elementIDs[i]];
                else if ((currentValue is double))
                {
                    if (double.IsNaN((double) currentValue))
                        viewStateLookupKeyValue = int.MinValue;
                    else
                        viewStateLookupKeyValue = System.Convert.ToInt32((double) currentValue);
                }

                if (establishedVisualStates.ContainsKey(viewStateLookupKeyValue))
                {
                    viewStrings[elementIDs[i]] = establishedVisualStates[viewStateLookupKeyValue];
                }
                else
                {
                    viewStrings[elementIDs[i]] = naText;
                }
            }

            return viewStrings;
        }

        /// <summary>
        /// Unboxes the stored reference directly, so the value must be a boxed int; the result is
        /// empty when no element with that ID exists, through ConvertToElementIdentifierFormat.
        /// </summary>
        public static void GetReferenceValue(IDomainProject domainProject, IReferenceField referenceField, int elementID,
                                             out string value)
        {
            int referencedElementID = (int) referenceField.GetValue(elementID);
            value = ConvertToElementIdentifierFormat(domainProject, referencedElementID,
                                                     referenceField.ReferencedElementManager);
        }

        /// <summary>
        /// Formats elementID itself rather than a value it holds, using the given manager for the
        /// label.
        /// </summary>
        public static void GetModelingElementManagerValue(IDomainProject domainProject,
                                                          IModelingElementManager modelingElementManager, int elementID,
                                                          out string value)
        {
            value = ConvertToElementIdentifierFormat(domainProject, elementID, modelingElementManager);
        }

        /// <summary>
        /// Picks one of four results. A non-null value that resolves to a positive ID of an
        /// existing element gives that element's identifier. Any other non-null value, including
        /// zero, negative, NaN, non-numeric or unknown IDs, gives hr_NA. A null value gives
        /// hr_Fixed when the field name contains "Pattern" and hr_None otherwise. Doubles are
        /// rounded by Convert.ToInt32 as in the enumerated formatters.
        /// </summary>
        public static string GetViewStringForReferenceField(IDomainProject domainProject,
                                                            IReferenceField referenceField, int elementID)
        {
            string naText = TextManager.Current["hr_NA"];
            string result = naText;

            IDomainDataSet domainDataSet = domainProject.DomainDataSet;
            object currentValue = referenceField.GetValue(elementID);

            if (currentValue != null)
            {
                int referencedElementId = 0;

                if ((currentValue is int))
                    referencedElementId = (int) currentValue;
                else if ((currentValue is double))
                {
                    if (double.IsNaN((double) currentValue))
                        referencedElementId = int.MinValue;
                    else
                        referencedElementId = System.Convert.ToInt32((double) currentValue);
                }

                // The positive test rejects both the key 0 left by unsupported value types and the
                // int.MinValue given to NaN before the existence lookup.
                if ((referencedElementId > 0) && domainDataSet.Exists(referencedElementId))
                {
                    result = ConvertToElementIdentifierFormat(domainProject, referencedElementId,
                                                              referenceField.ReferencedElementManager);
                }
                else
                {
                    result = naText;
                }
            }
            else if (referenceField.Name.Contains("Pattern"))
            {
                // string.Contains compares ordinally and case-sensitively, so "pattern" in lower
                // case falls through to hr_None.
                result = TextManager.Current["hr_Fixed"];
            }
            else
            {
                result = TextManager.Current["hr_None"];
            }

            return result;
        }

        /// <summary>
        /// Batch form of GetViewStringForReferenceField: each ID's value is read from values and
        /// mapped by the same four rules, with the data set fetched once.
        /// </summary>
        public static IDictionary GetViewStringsForReferenceField(IDomainProject domainProject,
                                                                  IReferenceField referenceField,
                                                                  HmIDCollection elementIDs, IDictionary values)
        {
            IDictionary viewStrings = DictionaryLibrary.NewHmIDToObjectDictionary(values.Count);
            string naText = TextManager.Current["hr_NA"];

            IDomainDataSet domainDataSet = domainProject.DomainDataSet;

            for (int i = 0; i < elementIDs.Count; i++)
            {
                object currentValue = values[elementIDs[i]];

                if (currentValue != null)
                {
                    int referencedElementId = 0;

                    if ((currentValue is int))
                        referencedElementId = (int) currentValue;
                    else if ((currentValue is double))
                    {
                        if (double.IsNaN((double) currentValue))
                            referencedElementId = int.MinValue;
                        else
                            referencedElementId = System.Convert.ToInt32((double) currentValue);
                    }

                    if ((referencedElementId > 0) && domainDataSet.Exists(referencedElementId))
                    {
                        viewStrings[elementIDs[i]] = ConvertToElementIdentifierFormat(domainProject, referencedElementId,
                                                                                      referenceField.
                                                                                          ReferencedElementManager);
                    }
                    else
                    {
                        viewStrings[elementIDs[i]] = naText;
                    }
                }
                else if (referenceField.Name.Contains("Pattern"))
                {
                    viewStrings[elementIDs[i]] = TextManager.Current["hr_Fixed"];
                }
                else
                {
                    viewStrings[elementIDs[i]] = TextManager.Current["hr_None"];
                }
            }

            return viewStrings;
        }

        /// <summary>
        /// The element ID is not read; the result is always an empty string.
        /// </summary>
        public static string GetNullFieldValueForField(int elementID)
        {
            return string.Empty;
        }

        /// <summary>
        /// One empty-string entry per ID, inserted with Add, with capacity sized to the ID count.
        /// </summary>
        public static IDictionary GetNullFieldValuesForField(HmIDCollection elementIDs)
        {
            IDictionary values = DictionaryLibrary.NewHmIDToObjectDictionary(elementIDs.Count);
            for (int i = 0; i < elementIDs.Count; i++)
            {
                values.Add(elementIDs[i], string.Empty);
            }

            return values;
        }

        /// <summary>
        /// Throws unless the field's data type is Collection. When the element's value is an
        /// ICollectionFieldListManager, its Count fills a localized phrase: exactly 1 uses
        /// hr_CollectionCountSingular, while 0 or 2 and above use hr_CollectionCountZeroOrPlural,
        /// so a count of 3 gives the plural text with argument "3". Any other value, null included,
        /// gives an empty string.
        /// </summary>
        public static string GetCollectionCountStringForField(IDomainProject domainProject, IField field, int elementID)
        {
            IDomainDataSet domainDataSet = domainProject.DomainDataSet;
            string result = string.Empty;

            if (field.FieldDataType != FieldDataType.Collection)
            {
                throw new System.Exception(
                    "Expecting FieldDataType.Collection in ReportingLibrary::GetCollectionCountStringsForField()");
            }
            else
            {
                object currentValue = field.GetValue(elementID);

                if ((currentValue != null) && (currentValue is ICollectionFieldListManager))
                {
                    ICollectionFieldListManager currentCollection = currentValue as ICollectionFieldListManager;

                    string currentCountString = currentCollection.Count.ToString();

                    if (currentCollection.Count == 1)
                        result = TextManager.Current["hr_CollectionCountSingular", currentCountString];
                    else
                        result = TextManager.Current["hr_CollectionCountZeroOrPlural", currentCountString];
                }
                else
                {
                    result = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Batch form of GetCollectionCountStringForField over precomputed values; the field type
        /// is checked before the loop, so a non-collection field throws even for an empty ID list.
        /// </summary>
        public static IDictionary GetCollectionCountStringsForField(IDomainProject domainProject, IField field,
                                                                    HmIDCollection elementIDs, IDictionary values)
        {
            IDictionary viewStrings = DictionaryLibrary.NewHmIDToObjectDictionary(values.Count);

            IDomainDataSet domainDataSet = domainProject.DomainDataSet;

            if (field.FieldDataType != FieldDataType.Collection)
            {
                throw new System.Exception(
                    "Expecting FieldDataType.Collection in ReportingLibrary::GetCollectionCountStringsForField()");
            }
            else
            {
                for (int i = 0; i < elementIDs.Count; i++)
                {
                    object currentValue = values[elementIDs[i]];

                    // Values that are not collection managers, null included, map to an empty
                    // string.
                    if ((currentValue != null) && (currentValue is ICollectionFieldListManager))
                    {
                        ICollectionFieldListManager currentCollection = currentValue as ICollectionFieldListManager;

                        string currentCountString = currentCollection.Count.ToString();

                        if (currentCollection.Count == 1)
                            viewStrings[elementIDs[i]] = TextManager.Current["hr_CollectionCountSingular",
                                                                             currentCountString];
                        else
                            viewStrings[elementIDs[i]] = TextManager.Current["hr_CollectionCountZeroOrPlural",
                                                                             currentCountString];
                    }
                    else
                    {
                        viewStrings[elementIDs[i]] = string.Empty;
                    }
                }
            }

            return viewStrings;
        }

        /// <summary>
        /// Builds the details report for one element. Field definitions from the editor model are
        /// grouped by category, and for each category in sorted order one ElementDetailsSection
        /// gets its non-collection domain field definitions, followed by one
        /// GenericCollectionReportSection per collection field. Definitions that are not
        /// IDomainFieldDefinition, and collection fields that are not ICollectionFieldDefinition,
        /// produce no section. With category A holding fields x and y and category B holding only
        /// collection c, the result is an A section with x and y, a B section with no fields, then
        /// a section for c.
        /// </summary>
        public static IList<IReportDefinitionSection> GetElementDetailsSections(IDomainProject domainProject,
                                                                                int scenarioID,
                                                                                IReportEditorModel reportEditorModel,
                                                                                int elementID)
        {
            IList fieldDefinitions = reportEditorModel.ReportFieldDefinitions();
            IList<int> resultFields;
            IDictionary<string, IList<int>> categories = new Dictionary<string, IList<int>>();

            // SortCategories fills categories in place, mapping each name to indices into
            // fieldDefinitions, and returns the names in output order.
            List<string> sortedCategoryNames = SortCategories(fieldDefinitions, categories, out resultFields);

            IList<IReportDefinitionSection> detailSections = new List<IReportDefinitionSection>();

            for (int i = 0; i < sortedCategoryNames.Count; i++)
            {
                string currentCategoryName = sortedCategoryNames[i];
                IList<int> currentFieldDefinitionIndices = categories[currentCategoryName];

                //Handle collections separately
                IList<int> collectionFieldDefinitionIndices = new List<int>(currentFieldDefinitionIndices.Count);
                // Collection fields are kept as indices and become their own sections after the
                // category's main section.
                IList<IDomainFieldDefinition> regularFieldDefinitions = new List<IDomainFieldDefinition>();
                for (int j = 0; j < currentFieldDefinitionIndices.Count; j++)
                {
                    IDomainFieldDefinition domainFieldDefinition =
                        fieldDefinitions[currentFieldDefinitionIndices[j]] as IDomainFieldDefinition;

                    if (domainFieldDefinition != null)
                    {
                        FieldDataType currentFieldDataType = domainFieldDefinition.FieldDataType;

                        if (currentFieldDataType == FieldDataType.Collection)
                        {
                            collectionFieldDefinitionIndices.Add(currentFieldDefinitionIndices[j]);
                        }
                        else
                        {
                            regularFieldDefinitions.Add(domainFieldDefinition);
                        }
                    }
                }

                // Built even when regularFieldDefinitions is empty, so every category yields one
                // ElementDetailsSection.
                Report_Sections.Details.ElementDetailsSection sectionForCategory =
                    new Report_Sections.Details.ElementDetailsSection(domainProject, scenarioID, SectionType.ElementDetails,
                                                                currentCategoryName, regularFieldDefinitions, elementID);

                detailSections.Add(sectionForCategory);

                for (int j = 0; j < collectionFieldDefinitionIndices.Count; j++)
                {
                    ICollectionFieldDefinition collectionFieldDefinition =
                        fieldDefinitions[collectionFieldDefinitionIndices[j]] as ICollectionFieldDefinition;
                    if (collectionFieldDefinition != null)
                        detailSections.Add(new GenericCollectionReportSection(domainProject, scenarioID,
                                                                              collectionFieldDefinition, elementID));
                }
            }           

            return detailSections;
        }

        /// <summary>
        /// Formats an element per the project's ElementIdentifierFormat option: IdLabel gives "12:
        /// Pump", IdOnly gives "12" and LabelOnly gives "Pump", with the ID written in the
        /// invariant culture. A nonexistent element, or any option value other than these three,
        /// gives an empty string.
        /// </summary>
        private static string ConvertToElementIdentifierFormat(IDomainProject domainProject, int elementID,
                                                               IModelingElementManager modelingElementManager)
        {
            if (domainProject.DomainDataSet.Exists(elementID))
            {
                string label = modelingElementManager.Element(elementID).Label;

                switch (domainProject.Options.ElementIdentifierFormat)
                {
                    case ElementIdentifierFormat.IdLabel:
                        return elementID.ToString(CultureInfo.InvariantCulture) + ": " + label;
                    case ElementIdentifierFormat.IdOnly:
                        return elementID.ToString(CultureInfo.InvariantCulture);
                    case ElementIdentifierFormat.LabelOnly:
                        return label;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Groups definition indices by category and returns the category names in display order:
        /// sorted by the default string comparer, which is culture-sensitive, except that the
        /// category named by TextManager's Results text is taken out before sorting and appended
        /// last. With categories Pipe, General and the Results text, the order is General, Pipe,
        /// then the Results text.
        /// </summary>
        private static List<string> SortCategories(IList fieldDefinitions, IDictionary<string, IList<int>> categories,
                                                   out IList<int> resultFields)
        {
            // Stays null when no Results category exists, which also tells the code below whether
            // to put it back.
            resultFields = null;

            for (int i = 0; i < fieldDefinitions.Count; i++)
            {
                IFieldDefinition fieldDefinition = (IFieldDefinition) fieldDefinitions[i];
                AddCategory(categories, fieldDefinition.Category, i, fieldDefinitions);
            }

            //Remove special member
            if (categories.ContainsKey(TextManager.Current["Results"]))
            {
                resultFields = categories[TextManager.Current["Results"]];
                // Removed only so the name stays out of the sort; it is re-added below with the
                // same index list so callers can still look it up.
                categories.Remove(TextManager.Current["Results"]);
            }

            List<string> sortedCategoryNames = new List<string>(categories.Keys);
            sortedCategoryNames.Sort();

            if (resultFields != null)
            {
                categories.Add(TextManager.Current["Results"], resultFields);
                sortedCategoryNames.Add(TextManager.Current["Results"]);
            }

            return sortedCategoryNames;
        }

        /// <summary>
        /// A null or empty category is filed under the hfwfda.General text, sharing a group with
        /// fields whose category already equals that text. Indices are appended in input order, so
        /// fields keep their definition order within each category.
        /// </summary>
        private static void AddCategory(IDictionary<string, IList<int>> categories, string category, int index,
                                        IList fields)
        {
            if (string.IsNullOrEmpty(category))
                category = TextManager.Current["hfwfda.General"];

            if (!categories.ContainsKey(category))
            {
                categories.Add(category, new List<int>());
            }

            categories[category].Add(index);
        }
    }
}
