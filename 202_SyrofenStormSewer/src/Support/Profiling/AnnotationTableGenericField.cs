/*
 * Turns a list of annotation-table field descriptors into the text shown in table cells for one
 * element. Each descriptor is resolved to an IField for the element's type: a domain, modeling or
 * result field, or a caller-supplied custom field. The resolved field, including a null "not
 * supported" answer, is cached per descriptor and element type. GetValue formats each descriptor's
 * value and merges values that share a horizontal justification into one cell, joined by a
 * backslash. For PHYSICAL_ELEMENT_TYPE_ID, two field names are computed from the link's topology
 * start and stop nodes instead. Name, Label and DisplayLabel are built lazily from the
 * descriptors, and DisplayLabel swaps unit tokens for the formatters' unit labels.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class AnnotationTableGenericField : IAnnotationTableField
    {
        #region Member Variables

        /// <summary>
        /// Order matters: it fixes cell order, label order, and the 1-based index used by the
        /// multi-unit label tokens.
        /// </summary>
        private IList<ICanvasAnnotationTableFieldDescriptorElement> m_fieldDescriptors;
        private string m_name;
        /// <summary>
        /// Null means "derive from the descriptors" in the Label getter; a non-null value passed to
        /// the constructor is used as is.
        /// </summary>
        private string m_label;
        private string m_displayLabel;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Cache keyed by descriptor, then element type id; a stored null records that the
        /// descriptor has no field for that type.
        /// </summary>
        private IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, IField>> m_fieldDescriptorToFieldMap;
        private NumericPresentationManager m_npm;
        private double m_rowHeightMultiplier;
        private bool m_isVertical;
        /// <summary>
        /// Used as a set: per descriptor, the element type ids it may resolve for. The bool values
        /// are always true.
        /// </summary>
        private IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, bool>> m_supportedDomainTypes;
        private IDictionary<string, IField> m_customFieldNameToFieldMap;
        /// <summary>
        /// Both tokens have the same text; the multi-unit form is followed by a 1-based descriptor
        /// number, as in "%u2".
        /// </summary>
        private readonly string SINGLE_UNIT_FORMATTER = "%u";
        private readonly string MULTIPLE_UNIT_FORMATTER_PREFIX = "%u";
        private const int PHYSICAL_ELEMENT_TYPE_ID = 4;
        #endregion

        #region Constructor

        /// <summary>
        /// The custom field map is only read for descriptors of type CustomElementField and must
        /// contain their FieldName keys.
        /// </summary>
        public AnnotationTableGenericField(IDomainDataSet domainDataSet, NumericPresentationManager npm,
            string label, double rowHeightMultiplier, bool isVertical, 
            IList<ICanvasAnnotationTableFieldDescriptorElement> fieldDescriptors,
            IDictionary<string, IField> customFieldNameToFieldMap)
        {
            m_domainDataSet = domainDataSet;
            m_npm = npm;
            m_label = label;
            m_rowHeightMultiplier = rowHeightMultiplier;
            m_isVertical = isVertical;
            m_fieldDescriptors = fieldDescriptors;
            m_customFieldNameToFieldMap = customFieldNameToFieldMap;
        }
         
        #endregion 

        #region IAnnotationTableField Members

        public string Name
        {
            get 
            {
                // Field names are concatenated with no separator. With no descriptors, m_name
                // stays null, so null is returned and the loop runs again on each call.
                if (m_name == null)
                {
                    foreach (ICanvasAnnotationTableFieldDescriptorElement @field in m_fieldDescriptors)
                    {
                        m_name += @field.FieldName;
                    }
                }

                return m_name;
            }
        }

        public string DisplayLabel
        {
            get
            {
                if (m_displayLabel == null)
                {
                    m_displayLabel = GetDisplayLabel();
                }

                return m_displayLabel;
            }
        }

        public string Label
        {
            get
            {
                // Each field name is translated through TextManager and the parts are joined with
                // a backslash, e.g. "Rise" and "Material" give "Rise\Material". A part counts as
                // the first one while the label built so far is still empty.
                if (m_label == null)
                {
                    m_label = string.Empty;

                    foreach (ICanvasAnnotationTableFieldDescriptorElement @field in m_fieldDescriptors)
                    {
                        if (string.Empty == m_label)
                        {
                            m_label = TextManager.Current[@field.FieldName];
                        }
                        else
                        {
                            m_label = m_label + @"\" + TextManager.Current[@field.FieldName];
                        }
                    }
                }

                return m_label;
            }
        }

        public double RowHeightMultiplier
        {
            get { return m_rowHeightMultiplier; }
        }

        public bool IsVertical
        {
            get { return m_isVertical; }
        }

        /// <summary>
        /// Returns true only when every descriptor resolves for the element's type; an empty
        /// descriptor list gives true. For each descriptor this is false exactly where
        /// GetStringValueForField would find no field.
        /// </summary>
        public bool IsValidElementId(int elementId)
        {
            int elementTypeId = DomainDataSet.DomainElementTypeID(elementId);

            IDomainElementType domainElementType = DomainDataSet.DomainDataSetType().DomainElementType(elementTypeId);

            foreach (ICanvasAnnotationTableFieldDescriptorElement fieldDescriptor in m_fieldDescriptors)
            {
                if (!IsFieldSupported(fieldDescriptor, elementTypeId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="elementId">The element id.</param>
        /// <returns></returns>
        public IList<ITableCellDataObject> GetValue(int elementId)
        {
            IList<ITableCellDataObject> listcelldata = new List<ITableCellDataObject>();

            // Group the field descriptors by justification type, to create the tableCell data
            IDictionary<HorizontalJustification, ITableCellDataObject> text = new Dictionary<HorizontalJustification, ITableCellDataObject>();
            // The first descriptor with a given justification creates the cell and fixes its
            // position in the list; later ones append to that cell. For example, A(Left)="12",
            // B(Right)="PVC", C(Left)="3" gives two cells: Left "12\3" and Right "PVC".
            foreach (ICanvasAnnotationTableFieldDescriptorElement fieldDescriptor in m_fieldDescriptors)
            {
                HorizontalJustification horizontaljustification = fieldDescriptor.HorizontalJustification;

                string valueInDisplayUnits = GetStringValueForField(fieldDescriptor, elementId);

                if (!text.ContainsKey(horizontaljustification))
                {
                    ITableCellDataObject celldata = new TableCellDataObject(valueInDisplayUnits, horizontaljustification, IsVertical);
                    text[horizontaljustification] = celldata;
                    listcelldata.Add(celldata);
                }
                else
                {
                    string textvalue = text[horizontaljustification].Text;

                    string updatedTextValue = string.Format("{0}\\{1}", textvalue, valueInDisplayUnits);

                    text[horizontaljustification].UpdateText(updatedTextValue);
                }
            }

            // Runs only after all appends are done, passing each cell's final text back through
            // UpdateText.
            AdjustPrefixSuffix(listcelldata);

            return listcelldata;
        }

        /// <summary>
        /// The start and stop node ids are read from the topology fields of the
        /// PHYSICAL_ELEMENT_TYPE_ID manager and cast to int. The adapter is then asked for the rise
        /// in the unit of the elevation formatter's display unit, so the returned rise needs no
        /// further conversion.
        /// </summary>
        protected void GetChannelRiseMaterialValuesForId(ICanvasAnnotationTableFieldDescriptorElement descriptor, int elementId, out double riseValueInDisplayUnits, out string materialStringValue)
        {
            IDomainElementManager manager = DomainDataSet.DomainElementManager(PHYSICAL_ELEMENT_TYPE_ID);
            IField field = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            int startNodeId = (int)field.GetValue(elementId);

            field = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            int stopNodeId = (int)field.GetValue(elementId);

            riseValueInDisplayUnits = ChannelProfileComponentAdapter.GetRiseAndMaterialValue(DomainDataSet, true, startNodeId, stopNodeId, GetRiseDisplayUnitIndex(), out materialStringValue);
        }

        /// <summary>
        /// Gets the string value for field.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="elementId">The element id.</param>
        /// <returns></returns>
        protected virtual string GetStringValueForField(ICanvasAnnotationTableFieldDescriptorElement descriptor, int elementId)
        {
            int elementTypeId = DomainDataSet.DomainElementTypeID(elementId);
            if (elementTypeId == PHYSICAL_ELEMENT_TYPE_ID)
            {
                // For these two names on this element type, the normal field lookup is bypassed.
                // Rise and material come from one adapter call, and only the one asked for is
                // returned.
                if (descriptor.FieldName == "DerivedPhysicalLinkResults_UnifiedRise" || descriptor.FieldName == "Physical_Material")
                {
                    double unifiedRiseInDisplayUnits;
                    string materialStringValue;
                    GetChannelRiseMaterialValuesForId(descriptor, elementId, out unifiedRiseInDisplayUnits, out materialStringValue);
                    if (descriptor.FieldName == "DerivedPhysicalLinkResults_UnifiedRise")
                    {
                        return GetFormattedUnitizedValueImpl(unifiedRiseInDisplayUnits, GetRiseNumericFormatter());
                    }
                    else
                    {
                        return materialStringValue;
                    }
                }
            }

            // The field found here must not be null; callers use IsValidElementId, which is false
            // for element types where this lookup gives null.
            IField field = GetFieldFromDescriptor(descriptor, elementTypeId);
            string value = GetValueForField(field, elementId);

            return value;
        }

        /// <summary>
        /// Refreshes the text of each table cell.
        /// </summary>
        /// <param name="listTableCellDataoObjects">List of list cell data.</param>
        private void AdjustPrefixSuffix(IList<ITableCellDataObject> listTableCellDataoObjects)
        {
            foreach (ITableCellDataObject celldata in listTableCellDataoObjects)
            {
                celldata.UpdateText(celldata.Text);
            }
        }

        /// <summary>
        /// Gets the value for field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="elementId">The element id.</param>
        /// <returns></returns>
        private string GetValueForField(IField field, int elementId)
        {
            string value = GetFormattedValue(field, elementId);

            return value;
        }

        /// <summary>
        /// Gets the rise display unit index.
        /// </summary>
        /// <returns></returns>
        private UnitConversionManager.UnitIndex GetRiseDisplayUnitIndex()
        {
            NumericFormatter formatter = GetRiseNumericFormatter();
            return UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);
        }

        /// <summary>
        /// Gets the numeric formatter to use for the rise values.
        /// </summary>
        /// <returns></returns>
        private NumericFormatter GetRiseNumericFormatter()
        {
            // The formatter is looked up by the lower-cased name of the Elevation standard
            // formatter, so rise text is formatted like elevations.
            string formatName = StandardNumericFormatters.Elevation.ToString().ToLower();
            return NumericPresentationManager[formatName];
        }

        /// <summary>
        /// Gets the value for field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="elementId">The element id.</param>
        /// <returns></returns>
        private string GetFormattedValue(IField field, int elementId)
        {
            // A result field with no results for the active scenario shows the short "not
            // available" text instead of a value.
            if (field is IResultField)
            {
                IResultField resultField = field as IResultField;
                if (!resultField.HasResults(DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    return TextManager.Current["notAvailable_short"];
                }   
            }

            // The field's WorkingUnitIndex is set to the formatter's display unit before reading.
            // The value read back is then formatted as a number in that display unit. This changes
            // the working unit on the field object itself, which stays cached in
            // FieldDescriptorToFieldMap.
            if (field is IUnitizedField && field is IDomainField)
            {
                IUnitizedField unitizedField = (IUnitizedField)field;

                string formatName = ((IDomainField)field).FieldType.NumericFormatterName;
                NumericFormatter formatter = NumericPresentationManager[formatName];

                unitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);

                return formatter.StringFromDoubleUnit((double)unitizedField.GetValue(elementId), formatter.DisplayUnit);
            }

            // Any other field falls back to the value's ToString, with no unit handling.
            return field.GetValue(elementId).ToString();
        }

        private string GetFormattedUnitizedValueImpl(double unitizedValueInDisplayUnits, NumericFormatter formatter)
        {
            return formatter.StringFromDoubleUnit(unitizedValueInDisplayUnits, formatter.DisplayUnit);
        }

        /// <summary>
        /// Determines if a field descriptor is supported by the element type id provided.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="elementTypeId">The element type id.</param>
        /// <returns></returns>
        private bool IsFieldSupported(ICanvasAnnotationTableFieldDescriptorElement descriptor, int elementTypeId)
        {
            // Matches the special case in GetStringValueForField: these two names count as
            // supported for the physical type even without a matching IField.
            if (elementTypeId == PHYSICAL_ELEMENT_TYPE_ID)
            {
                if (descriptor.FieldName == "DerivedPhysicalLinkResults_UnifiedRise" || descriptor.FieldName == "Physical_Material")
                {
                    return true;
                }
            }

            IField field = GetFieldFromDescriptor(descriptor, elementTypeId);
            return field != null;
        }

        /// <summary>
        /// Gets the field from the field descriptor.  This method will cache the returned result for future calls.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="elementTypeId">The element type id.</param>
        /// <returns></returns>
        private IField GetFieldFromDescriptor(ICanvasAnnotationTableFieldDescriptorElement descriptor, int elementTypeId)
        {
            // The indexer requires the descriptor to be one of m_fieldDescriptors, since
            // SupportedDomainTypes is built from that list. Unsupported element types return null
            // without being cached.
            if (!SupportedDomainTypes[descriptor].ContainsKey(elementTypeId))
            {
                return null;
            }

            if (!FieldDescriptorToFieldMap.ContainsKey(descriptor))
            {
                FieldDescriptorToFieldMap.Add(descriptor, new Dictionary<int, IField>());
            }

            // Once an entry is stored, including null, the lookup is not repeated. Only the four
            // cases below store an entry, and the read at the end depends on one having been
            // stored.
            if (!FieldDescriptorToFieldMap[descriptor].ContainsKey(elementTypeId))
            {
                AnnotationTableFieldType fieldType = descriptor.FieldType;
                switch (fieldType)
                {
                    case AnnotationTableFieldType.DomainElementField:
                        // For domain element fields, Descriptor1 names the alternative type. A
                        // null is cached if that alternative is missing, does not cover this
                        // element type, or lacks the named field for it.
                        string alternativeTypeName = descriptor.Descriptor1;
                        if (!DomainDataSet.DomainDataSetType().AlternativeTypeExists(alternativeTypeName))
                        {
                            FieldDescriptorToFieldMap[descriptor][elementTypeId] = null;
                            break;
                        }

                        IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName);
                        HmIDCollection supportedElementIds = alternativeType.SupportedDomainElementTypeIDs();
                        if (!supportedElementIds.Contains(elementTypeId))
                        {
                            FieldDescriptorToFieldMap[descriptor][elementTypeId] = null;
                            break;
                        }

                        string fieldName = descriptor.FieldName;
                        IDomainElementType elementType = DomainDataSet.DomainDataSetType().DomainElementType(elementTypeId);
                        if (!IsFieldTypeExistsInDomainElementType(elementType, alternativeType, fieldName))
                        {
                            FieldDescriptorToFieldMap[descriptor][elementTypeId] = null;
                            break;
                        }

                        FieldDescriptorToFieldMap[descriptor][elementTypeId] = DomainDataSet.DomainElementManager(elementTypeId).DomainElementField(fieldName, alternativeTypeName);
                        break;
                    case AnnotationTableFieldType.ModelingElementField:
                        FieldDescriptorToFieldMap[descriptor][elementTypeId] = DomainDataSet.DomainElementManager(elementTypeId).ModelingElementField(descriptor.FieldName);
                        break;
                    case AnnotationTableFieldType.ResultElementField:
                        // Descriptor1 names the result record type here. It is looked up before
                        // the support check, so an unknown record type or field name fails in that
                        // lookup rather than producing a cached null.
                        int resultFieldId = DomainDataSet.DomainDataSetType().ResultRecordType(descriptor.Descriptor1).FieldType(descriptor.FieldName).Id;
                        if (!DomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).SupportsResultFieldType(resultFieldId, true))
                        {
                            FieldDescriptorToFieldMap[descriptor][elementTypeId] = null;
                            break;
                        }

                        FieldDescriptorToFieldMap[descriptor][elementTypeId] = DomainDataSet.DomainElementManager(elementTypeId).ResultField(descriptor.FieldName, descriptor.Descriptor2, descriptor.Descriptor1);
                        break;
                    case AnnotationTableFieldType.CustomElementField:
                        // The indexer needs FieldName to be present in the caller-supplied custom
                        // field map.
                        FieldDescriptorToFieldMap[descriptor][elementTypeId] = CustomFieldNameToFieldMap[descriptor.FieldName];
                        break;
                }
            }

            return FieldDescriptorToFieldMap[descriptor][elementTypeId];
        }

        /// <summary>
        /// Determines whether [is field type exists in domain element type] [the specified domain element type].
        /// </summary>
        /// <param name="domainElementType">Type of the domain element.</param>
        /// <param name="alternativeType">Type of the alternative.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>
        /// 	<c>true</c> if [is field type exists in domain element type] [the specified domain element type]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFieldTypeExistsInDomainElementType(IDomainElementType domainElementType, IAlternativeType alternativeType, string fieldName)
        {
            // The first field type in the alternative whose name matches decides the answer; later
            // field types with the same name are not checked.
            FieldTypeCollection fieldTypes = alternativeType.FieldTypes();
            foreach (IFieldType fieldType in fieldTypes)
            {
                if (fieldType.Name == fieldName)
                {
                    return domainElementType.SupportsFieldType(fieldType.Id, true);
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the Field is suppoted in an element type.
        /// </summary>
        /// <param name="elementTypeId">Element type id.</param>
        /// <param name="fieldId">Field id.</param>
        /// <returns>
        /// 	<c>true</c> if [is field supported] [the specified element type id]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFieldSupported(int elementTypeId, int fieldId)
        {
            FieldCollection resultFields = DomainDataSet.DomainElementManager(elementTypeId).SupportedFields();
            for (int i = 0; i < resultFields.Count; i++)
            {
                IField field = resultFields[i];
                if (field.Id == fieldId)
                {
                    return true;
                }
            }

            resultFields = DomainDataSet.DomainElementManager(elementTypeId).SupportedResultFields();
            for (int i = 0; i < resultFields.Count; i++)
            {
                IField field = resultFields[i];
                if (field.Id == fieldId)
                {
                    return true;
                }
            }

            return false;
        }

        private string GetDisplayLabel()
        {
            string displayLabel = string.Empty;
            // With exactly one descriptor, every "%u" is replaced by that field's unit label.
            // Otherwise "%u1", "%u2", … are replaced by the unit label of the descriptor at that
            // 1-based position; for example, "Rise (%u1) / Flow (%u2)" gets the first and second
            // fields' units. A token whose field has no unit label is left as written.
            if (m_fieldDescriptors.Count == 1 && Label.Contains(SINGLE_UNIT_FORMATTER))
            {
                string unitSymbol = GetFieldDisplayLabel(m_fieldDescriptors[0]);
                if (unitSymbol != null)
                {
                    displayLabel = Label.Replace(SINGLE_UNIT_FORMATTER, unitSymbol);
                }
                else
                {
                    displayLabel = Label;
                }
            }
            else
            {
                displayLabel = Label;
                for (int i = 0; i < m_fieldDescriptors.Count; i++)
                {
                    string unitToken = string.Format("{0}{1}", MULTIPLE_UNIT_FORMATTER_PREFIX, i + 1);
                    if (displayLabel.Contains(unitToken))
                    {
                        string unitSymbol = GetFieldDisplayLabel(m_fieldDescriptors[i]);
                        if (unitSymbol != null)
                        {
                            displayLabel = displayLabel.Replace(unitToken, unitSymbol);
                        }
                    }
                }
            }

            return displayLabel;
        }

        private string GetFieldDisplayLabel(ICanvasAnnotationTableFieldDescriptorElement descriptor)
        {
            // Resolves the field for the descriptor's first listed supported element type, which
            // must resolve to a field. Unitized domain fields give their formatter's unit label,
            // custom annotation fields give their own formatter's label, and anything else gives
            // null.
            IField field = GetFieldFromDescriptor(descriptor, (int)descriptor.SupportedDomainElements[0]);
            string fieldName = TextManager.Current[field.Name];
            IUnitizedField unitizedField = field as IUnitizedField;
            IDomainField domainField = field as IDomainField;
            if (unitizedField != null && domainField != null)
            {
                string formatName = domainField.FieldType.NumericFormatterName;
                NumericFormatter formatter = NumericPresentationManager[formatName];

                return formatter.DisplayUnitLabel;
            }

            if (field is IAnnotationTableCustomField)
            {
                return ((IAnnotationTableCustomField)field).NumericFormatter.DisplayUnitLabel;
            }

            return null;
        }

        #endregion

        #region Accessors

        private NumericPresentationManager NumericPresentationManager
        {
            get
            {
                return m_npm;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        private IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, IField>> FieldDescriptorToFieldMap
        {
            get 
            {
                if (m_fieldDescriptorToFieldMap == null)
                {
                    m_fieldDescriptorToFieldMap = new Dictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, IField>>();
                }

                return m_fieldDescriptorToFieldMap;
            }
        }

        private IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, bool>> SupportedDomainTypes
        {
            get
            {
                if (m_supportedDomainTypes == null)
                {
                    // Built once on first use, so later changes to the descriptors' supported
                    // element lists are not picked up.
                    m_supportedDomainTypes = GetSupportedDomainTypes();
                }
                return m_supportedDomainTypes;
            }
        }

        private IDictionary<string, IField> CustomFieldNameToFieldMap
        {
            get { return m_customFieldNameToFieldMap; }
        }

        private IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, bool>> GetSupportedDomainTypes()
        {
            IDictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, bool>> supportedDomainTypes = new Dictionary<ICanvasAnnotationTableFieldDescriptorElement, IDictionary<int, bool>>();
            foreach(ICanvasAnnotationTableFieldDescriptorElement fieldDescriptor in m_fieldDescriptors)
            {
                supportedDomainTypes[fieldDescriptor] = new Dictionary<int, bool>();
                
                // Each listed element type is added together with the subtype ids returned by
                // DomainElementTypeLibrary.GetSubtypeIds, so a descriptor that lists a parent type
                // also resolves for its subtypes. ContainsKey keeps duplicates from being written
                // twice.
                foreach (DomainElementType domainType in fieldDescriptor.SupportedDomainElements)
                {
                    int typeId = (int)domainType;
                    if (!supportedDomainTypes[fieldDescriptor].ContainsKey(typeId))
                    {
                        supportedDomainTypes[fieldDescriptor][typeId] = true;
                    }
                    
                    HmIDCollection supportedTypeIds = DomainElementTypeLibrary.GetSubtypeIds(DomainDataSet, typeId, false);
                    foreach (int supportedTypeId in supportedTypeIds)
                    {
                        if (!supportedDomainTypes[fieldDescriptor].ContainsKey(supportedTypeId))
                        {
                            supportedDomainTypes[fieldDescriptor][supportedTypeId] = true;
                        }
                    }
                }
            }

            return supportedDomainTypes;
        }

        #endregion
    }
}
