/*
 * Exports domain elements and their field values to an IExporterDataTarget, following a map that
 * the base class reads from the target's map driver stream. For each manager section, the element
 * IDs are walked in one of two orders. By default the order is field-first: each field is written
 * for every element. If the target's ExportFieldsThenElementIds is false, the order is
 * element-first: every field is written for each element. In both orders, a should-add trigger
 * decides whether the target creates a new element, and the source-to-target ID is recorded. Each
 * value then goes through ExportValue, which transforms it, writes it through the target setter
 * for the field's kind, and recurses into sub-fields attached to enumerated members; ReadEnumField
 * builds those members from the map. ExporterDataTargetBase gives concrete targets a back
 * reference to the exporter and loads the map from an embedded resource.
 */
namespace Syrofen.Domain.DataExchange {
    #region Using directives
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Library;
    using Syrofen.Support.User;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Application;
    using System.Diagnostics;
    #endregion


    public class Exporter : DataExchangeBase
    {
        #region Fields

        /// <summary>
        /// Receives every Add and value-setting call, chooses the export order, and supplies the
        /// map stream.
        /// </summary>
        private IExporterDataTarget m_exporterDataTarget;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Value tables for enumerated sub-fields, keyed by field name. It is created lazily by
        /// ExportSubEnumeratedFields and set to null after each outer field in field-first order,
        /// or at the end of the section in element-first order, so later tables are built fresh.
        /// </summary>
        IDictionary m_enumSubFieldValuesCache;

        #endregion


        #region Constructors

        /// <summary>
        /// The source goes to the base class. A target that also implements IExporterDataTargetEx
        /// is handed this exporter before any export call, so its Exporter property is set by the
        /// time Add or a setter runs. The reflection assembly is set to the assembly that defines
        /// the target's concrete type.
        /// </summary>
        public Exporter(IImporterDataSource exporterDataSource,
            IExporterDataTarget exporterDataTarget,
            IDomainDataSet domainDataSet,
            NumericPresentationManager npm)
            :
            base(exporterDataSource, domainDataSet, npm)
        {
            m_exporterDataTarget = exporterDataTarget;

            IExporterDataTargetEx exporterDataTargetEx = exporterDataTarget as IExporterDataTargetEx;
            if (exporterDataTargetEx != null)
            {
                exporterDataTargetEx.SetExporter(this);
            }
     
            this.SetReflectionAssembly(m_exporterDataTarget.GetType().Assembly);
        }

        /// <summary>
        /// Same as the other constructor, except that the base receives a project instead of a
        /// numeric presentation manager.
        /// </summary>
        public Exporter(IImporterDataSource exporterDataSource,
            IExporterDataTarget exporterDataTarget,
            IDomainDataSet domainDataSet,
            IProject project )
            :
            base(exporterDataSource, domainDataSet, project )
        {
            m_exporterDataTarget = exporterDataTarget;

            IExporterDataTargetEx exporterDataTargetEx = exporterDataTarget as IExporterDataTargetEx;
            if (exporterDataTargetEx != null)
            {
                exporterDataTargetEx.SetExporter(this);
            }

            this.SetReflectionAssembly(m_exporterDataTarget.GetType().Assembly);

        }

        #endregion


        #region Properties

        public IExporterDataTarget ExporterDataTarget
        {
            get { return m_exporterDataTarget; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Field-first export of one manager section. The outer loop runs over the map's fields and
        /// the inner loop over the section's element IDs, with one progress task per field. Per
        /// element, the trigger can create the target element, the value is written through
        /// ExportValue, and the on-add trigger fires. The trigger runs once per field for each
        /// element, so whether Add is called again for the same element depends on the trigger's
        /// answer on the later passes.
        /// </summary>
        protected override void ImportFieldsAndElementsBasic(string managerType, IDictionary managerAttributes, IList fieldList)
        {
           // Hack to see if we should add by field then element ids
           if (!m_exporterDataTarget.ExportFieldsThenElementIds)
           {
                // The target asked for element-first order, so the whole section goes through the
                // other method instead.
                ImportElementsAndFieldsBasic(managerType, managerAttributes, fieldList);
                return;
            }

            IModelingElementManager manager = null;
            HmIDCollection elementIDs = null;

            // Fills manager and elementIDs by reference for the section described by managerType
            // and its attributes.
            GetManagerAndElementIDs(managerType,
                                    managerAttributes,
                                    ref manager,
                                    ref elementIDs);

            // The manager's "type" attribute is passed to both triggers alongside managerType.
            string debugType = (string)managerAttributes["type"];
   
            // With no elements, no progress task is added and nothing is exported for this
            // section.
            if (elementIDs.Count > 0)
            {
                string sectionName = GetLabelForManager(manager);

                for (int n = 0; n < fieldList.Count; n++)
                {
                    // Each map entry is a Pair: First is the IField and Second is its attribute
                    // dictionary.
                    Pair pair = (Pair)fieldList[n];

                    IField field = (IField)pair.First;
                    IDictionary fieldAttributes = (IDictionary)pair.Second;

                    ProgressIndicator.AddTask(TextManager.Current["importer.info.ProgressSectionName",
                        sectionName, field.Label]);

                    ProgressIndicator.IncrementTask();
                    // Each field's task has one step per element; every path through the element
                    // loop, including skipped elements, advances it.
                    ProgressIndicator.BeginTask(elementIDs.Count);

                    try
                    {
                        // A "debug" attribute in the map stops at this field under a debugger in
                        // DEBUG builds; Debug.Assert calls are compiled out otherwise.
                        if (fieldAttributes.Contains("debug"))
                        {
                            Debug.Assert( false );
                        }

                        // Get the transformation for the field
                        IDataTransformation transf = GetDataTransformation(field, fieldAttributes);

                        // formatting support
                        IUnitizedDataTransformation uField = transf as IUnitizedDataTransformation;
                        // For a unitized transformation, the formatter named by the field type
                        // gets the transformation's display unit. A null or empty formatter name,
                        // or an unknown formatter, leaves things as they are.
                        if (NumericPresentationManager != null && uField != null)
                        {
                            IFieldType ft = ((IDomainField)field).FieldType;
                            if (ft.NumericFormatterName != null && !ft.NumericFormatterName.Equals(string.Empty))
                            {
                                NumericFormatter formatter = NumericPresentationManager[ft.NumericFormatterName];
                                if (formatter != null)
                                {
                                    formatter.DisplayUnit = uField.GetDisplayUnit();
                                }
                            }
                        }

                        // When present, this map constant replaces the field's own value for every
                        // element.
                        string sourceConstantValue = (string)fieldAttributes["sourceconstantvalue"];
                        IAlternativeField altField = field as IAlternativeField;
 
                        // Only a non-collection alternative field without a constant reads all its
                        // values at once with GetValues. Every other field fills a one-entry table
                        // per element and empties it again, so at most one value is held at a
                        // time.
                        bool useCachedElementField = ( ( sourceConstantValue == null ) &&
                            (altField != null) && ( field.FieldDataType != FieldDataType.Collection ) );

                        if (altField != null)
                        {
                            // This must come before GetValues on the next line and before GetValue
                            // in the loop, because the alternative ID selects which alternative's
                            // values are read. It is looked up by the active scenario and the
                            // alternative type name.
                            altField.ActiveAlternativeID = ImporterDataSource.GetAlternativeID(
                                DomainDataSet.ScenarioManager.ActiveScenarioID,
                                altField.AlternativeType.Name);
                        }

                        IDictionary values = useCachedElementField ? field.GetValues() : new Hashtable(1); 

                        for (int i = 0; i < elementIDs.Count; i++)
                        {
                            int sourceElementID = elementIDs[i];
                            int finalElementID = 0;
                            // The trigger may return false and still set finalElementID to an
                            // existing target element; in that case the value is written to that
                            // element without an Add.
                            bool callAddForElement = InvokeShouldAddTrigger( debugType, managerType, managerAttributes, sourceElementID, ref finalElementID );

                            if (callAddForElement)
                            {
                                // The target creates the element using the source ID as a
                                // suggestion and returns the ID it actually used; the pair is
                                // recorded so later references to the source ID resolve to it.
                                finalElementID = m_exporterDataTarget.Add(managerAttributes,
                                                                          fieldAttributes,
                                                                          sourceElementID);
                                SetAssignedIDForSourceID(sourceElementID, finalElementID);
                            }
                            else if (finalElementID == 0)
                            {
                                // The trigger declined and named no target element, so this
                                // element is skipped, but the progress step still advances.
                                ProgressIndicator.IncrementStep();
                                continue;
                            }

                            // this stops this method from consuming a boatload of memory
                            if (!useCachedElementField)
                            {
                                // The constant string or this element's value is stored under the
                                // source ID, which is the key ExportValue reads.
                                object obj = sourceConstantValue != null ?
                                    sourceConstantValue :
                                    field.GetValue(sourceElementID);

                                values[sourceElementID] = obj;
                            }

                            ExportValue(sourceElementID,
                                finalElementID,
                                field,
                                fieldAttributes,
                                values,
                                transf,
                                managerType,
                                managerAttributes);

                            // this stops this method from consuming a boatload of memory
                            if (!useCachedElementField)
                            {
                                values.Remove(sourceElementID);
                            }


                            if (callAddForElement)
                            {
                                // Fires only for elements this pass added, and only after the
                                // field's value has been written.
                                InvokeOnAddTrigger( managerType, debugType, managerAttributes, new DataTransformationContext( sourceElementID, finalElementID ) );
                            }

                            ProgressIndicator.IncrementStep();
                            // Cancellation is checked after each element. The ApplicationException
                            // carries the localized message, and the finally block still ends the
                            // task.
                            if (ProgressIndicator.IsAborted)
                            {
                                throw new ApplicationException(TextManager.Current["importer.error.OperationCancelled"]);
                            }
                        }

                        // Transformations that hold resources are disposed once all elements of
                        // this field are done, because a new one is built for each field.
                        if (transf is IDisposable)
                        {
                            // dispose of the data transfer if it can be disposed
                            ((IDisposable)transf).Dispose();
                        }

                        // The next field's enumerated sub-fields must not reuse value tables built
                        // for this field.
                        m_enumSubFieldValuesCache = null;
                    }
                    finally
                    {
                        ProgressIndicator.EndTask();
                    }
                }
                
            }
        }


        /// <summary>
        /// Element-first export of one manager section. Each element is added at most once, with
        /// null field attributes, and then every mapped field is written for it before the on-add
        /// trigger fires. Transformations are built once per field ID and reused for all elements,
        /// and they are disposed after the section. The progress task counts elements, but
        /// cancellation is checked after each field.
        /// </summary>
        protected virtual void ImportElementsAndFieldsBasic(string managerType, IDictionary managerAttributes, IList fieldList)
        {
            IModelingElementManager manager = null;
            HmIDCollection elementIDs = null;
            IDataTransformation transf = null;
            object sourceValue = null;

            Exception ex = null;

            GetManagerAndElementIDs(managerType,
                                    managerAttributes,
                                    ref manager,
                                    ref elementIDs);

            string debugType = (string)managerAttributes["type"];
   
            if (elementIDs.Count > 0)
            {
                string sectionName = GetLabelForManager(manager);

                ProgressIndicator.AddTask(TextManager.Current["importer.info.ProgressElementsSectionName", sectionName]);
                ProgressIndicator.IncrementTask();
                ProgressIndicator.BeginTask(elementIDs.Count);

                // Holds at most one entry at a time: the current element's value for the current
                // field.
                IDictionary values = new Hashtable(1);

                // Cache keyed by field.Id, so GetDataTransformation runs once per field for the
                // whole section rather than once per element.
                Dictionary<int, IDataTransformation> transformations = new Dictionary<int, IDataTransformation>(fieldList.Count);

                try
                {
                    for (int i = 0; i < elementIDs.Count; i++)
                    {
                        int sourceElementID = elementIDs[i];
                        int finalElementID = 0;

                        bool callAddForElement = InvokeShouldAddTrigger( debugType, managerType, managerAttributes, sourceElementID, ref finalElementID );

                        if (callAddForElement)
                        {
                            // Field attributes are null because the element is created once for
                            // all fields, not per field as in the field-first path.
                            finalElementID = m_exporterDataTarget.Add(managerAttributes,
                                                                      null,
                                                                      sourceElementID);

                            SetAssignedIDForSourceID(sourceElementID, finalElementID);
                        }
                        else if (finalElementID == 0)
                        {
                            // The trigger declined and gave no existing target, so no field of
                            // this element is exported.
                            ProgressIndicator.IncrementStep();
                            continue;
                        }

                        for (int n = 0; n < fieldList.Count; n++)
                        {
                            Pair pair = (Pair)fieldList[n];

                            IField field = (IField)pair.First;
                            IDictionary fieldAttributes = (IDictionary)pair.Second;

                            if (fieldAttributes.Contains("debug"))
                            {
                                Debug.Assert(false);
                            }

                            // The first element to reach a field builds its transformation; later
                            // elements reuse it.
                            if ( !transformations.TryGetValue( field.Id, out transf ) )
                            {
                                // Get the transformation for the field
                                transf = GetDataTransformation(field, fieldAttributes);
                                transformations.Add(field.Id, transf);
                            }
                            IUnitizedDataTransformation uField = transf as IUnitizedDataTransformation;
                            // Unlike the transformation, the formatter's display unit and the
                            // alternative ID below are set again for every field of every element.
                            if (NumericPresentationManager != null && uField != null)
                            {
                                IFieldType ft = ((IDomainField)field).FieldType;
                                if (ft.NumericFormatterName != null && !ft.NumericFormatterName.Equals(string.Empty))
                                {
                                    NumericFormatter formatter = NumericPresentationManager[ft.NumericFormatterName];
                                    if (formatter != null)
                                    {
                                        formatter.DisplayUnit = uField.GetDisplayUnit();
                                    }
                                }
                            }

                            string sourceConstantValue = (string)fieldAttributes["sourceconstantvalue"];
                            IAlternativeField altField = field as IAlternativeField;

                            if (altField != null)
                            {
                                altField.ActiveAlternativeID = ImporterDataSource.GetAlternativeID(
                                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                                    altField.AlternativeType.Name);
                            }

                            // this stops this method from consuming a boatload of memory

                            object dic = sourceElementID;

                            // GetValue may throw when a tree element does not
                            // have a parent; such values are skipped
                            try
                            {
                                // A constant from the map wins over the field's value; otherwise
                                // the value is read for this single element.
                                sourceValue = sourceConstantValue != null ?
                                    sourceConstantValue :
                                    field.GetValue(sourceElementID);
                            }
                            catch (Exception m_ex)
                            {
                                ex = m_ex;
                                // The failure is written to the trace at release level, and only
                                // this field of this element is skipped; the remaining fields and
                                // elements continue.
                                TraceLibrary.WriteLine(HmTraceLevel.Release,
                                    this, "Exporter::ImportElementsAndFieldsBasic", ex);
                                // this case is regardless of fieldAttributes, therefore it cannot be handled at a  higher level
                                continue;
                            }
                      
                            // The key is the boxed element ID. ExportValue indexes with the int
                            // ID, which boxes to an equal key, so the Hashtable lookup matches by
                            // value.
                            values[dic] = sourceValue;

                            try
                            {
                                ExportValue(sourceElementID,
                                    finalElementID,
                                    field,
                                    fieldAttributes,
                                    values,
                                    transf,
                                    managerType,
                                    managerAttributes);
                            }
                            finally
                            {
                                // this stops this method from consuming a boatload of memory
                                values.Remove(dic);
                            }


                            // Here cancellation is checked after every field rather than after
                            // every element.
                            if (ProgressIndicator.IsAborted)
                            {
                                throw new ApplicationException(TextManager.Current["importer.error.OperationCancelled"]);
                            }
                        }

                        // The on-add trigger sees the element only after all its fields have been
                        // written.
                        if (callAddForElement)
                        {
                            InvokeOnAddTrigger( managerType, debugType, managerAttributes, new DataTransformationContext( sourceElementID, finalElementID ) );
                        }

                        ProgressIndicator.IncrementStep();
                    }
                }
                finally
                {
                    // Runs on success, on cancellation and on any exception; it also drops the
                    // enumerated sub-field cache built during this section.
                    ProgressIndicator.EndTask();
                    m_enumSubFieldValuesCache = null;
                }

                // Disposal runs after the progress task has ended, once per distinct field ID.
                foreach (KeyValuePair<int, IDataTransformation> pair in transformations)
                {
                    if (pair.Value is IDisposable)
                    {
                        // dispose of the data transfer if it can be disposed
                        ((IDisposable)pair.Value).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The base class reads the export map from whatever stream the target provides.
        /// </summary>
        protected override Stream GetMapDriverStream()
        {
            return m_exporterDataTarget.GetExportMapDriverStream();
        }


        /// <summary>
        /// Parses the members of an enumfield map element into fieldAttributes["enummembers"]. Each
        /// member is an enum child that has a targetvalue, a comma-separated sourcevalue and nested
        /// regular fields. For example, sourcevalue "1,3" registers the same attribute dictionary
        /// under the int keys 1 and 3, and its "sourcevalue" entry ends up holding 3, the last
        /// token. A token that is not an integer throws FormatException. A source value that
        /// repeats one already registered makes Hashtable.Add throw.
        /// </summary>
        protected override void ReadEnumField(XmlTextReader xmlReader,
            IDictionary fieldAttributes,
            IDomainDataSet domainDataSet,
            string managerType,
            IDictionary managerAttributes,
            string fieldType,
            IDictionary fieldTypeAttributes)
        {
            // Steps past the enumfield start tag to its first child, or to its end tag when it has
            // no children.
            ReadNextNode(xmlReader);

            IDictionary tagAttributes;
            IDictionary enumMembers = new Hashtable(); ;
            // The table is attached before parsing, so every enumerated field carries the
            // "enummembers" key that ExportValue checks, even when it has no members.
            fieldAttributes["enummembers"] = enumMembers;

            // An enumfield with no children yields an empty member table.
            if (xmlReader.NodeType != XmlNodeType.EndElement)
            {
                while (!xmlReader.Name.Equals("enumfield"))
                {
                    // Every child before the closing enumfield must be an enum tag.
                    CheckForTag(xmlReader.Name, "enum");

                    tagAttributes = ReadAttributes(xmlReader);
                    string target = (string)tagAttributes["targetvalue"];
                    // A whole-number target such as "5" is stored as the int 5; anything else
                    // stays a string.
                    if (StringLibrary.IsWholeNumber(target))
                    {
                        tagAttributes["targetvalue"] = int.Parse(target);
                    }

                    string source = (string)tagAttributes["sourcevalue"];
                    string[] tokens = StringLibrary.GetTokens(source, new char[] {','});

                    for (int n = 0; n < tokens.Length; n++)
                    {
                        object obj = int.Parse(tokens[n]);
                        tagAttributes["sourcevalue"] = obj;
                        enumMembers.Add(obj, tagAttributes);
                    }

                    // The member's sub-fields are read into this list, stopping at the enum end
                    // tag; ExportSubEnumeratedFields later exports them.
                    IList fields = new ArrayList();
                    tagAttributes.Add("fields", fields);
                    ReadNextNode(xmlReader);
                    ReadRegularFields(xmlReader, "enum", fields, domainDataSet, managerType, managerAttributes, fieldType, fieldTypeAttributes);
                    // Consumes the member's closing tag, if present, so the next iteration starts
                    // at the following sibling.
                    if (xmlReader.Name.Equals("enum") && (xmlReader.NodeType == XmlNodeType.EndElement))
                    {
                        ReadNextNode(xmlReader);
                    }

                    // Reaching an end element here means the enumfield is closed, so member
                    // parsing stops.
                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
            }
        }

        protected override object CustomActionTargetInstance
        {
            get
            {
                // The base class's custom-action target is the data target itself.
                return m_exporterDataTarget;
            }
        }

        /// <summary>
        /// Writes one value to the target. The source value is read from values by source ID, and
        /// the context carries both IDs plus, for alternative fields, the active alternative ID.
        /// The transformed value is then sent to the setter matching the first interface the field
        /// implements, in the order tested here. Setters receive the source ID, not the assigned
        /// ID. A result field is written only when the target implements
        /// IExporterDataTargetResults, and nothing is written when the map marks the field
        /// "readonly".
        /// </summary>
        private void ExportValue(int sourceID,
            int assignedID,
            IField field,
            IDictionary fieldAttributes,
            IDictionary values,
            IDataTransformation transf,
            string managerType,
            IDictionary managerAttributes)
        {
            object sourceValue = values[sourceID];

            object value;
            IExporterDataTargetResults resultsTarget;
            DataTransformationContext context;

            IAlternativeField altField = field as IAlternativeField;
            if (altField != null)
            {
                context = new DomainElementDataTransformationContext(sourceID, assignedID, altField.ActiveAlternativeID);
            }
            else
            {
                context = new DataTransformationContext(sourceID, assignedID);
            }

            value = transf.TransformValue( context, sourceValue );

            if (!fieldAttributes.Contains("readonly"))
            {
                if (field is IAlternativeField)
                {
                    // The alternative ID argument is always 0 here; the active alternative was
                    // already put into the transformation context.
                    m_exporterDataTarget.SetAlternativeFieldValue(sourceID, value, 0, fieldAttributes);
                }
                else if (field is ISupportElementField)
                {
                    m_exporterDataTarget.SetSupportElementFieldValue(sourceID, value, fieldAttributes);
                }
                else if (field is IModelingElementField)
                {
                    m_exporterDataTarget.SetModelingElementFieldValue(sourceID, value, fieldAttributes);
                }
                else if (field is ISystemRecordField)
                {
                    m_exporterDataTarget.SetSystemRecordFieldValue(sourceID, value, fieldAttributes);
                }
                else if (field is IResultField)
                {
                    resultsTarget = m_exporterDataTarget as IExporterDataTargetResults;
                    if (resultsTarget != null)
                    {
                        resultsTarget.SetResultFieldValue(sourceID, value, fieldAttributes);
                    }
                }
            }

            // Sub-fields are exported even for read-only fields. The member is chosen by the raw
            // source value, or by the transformed value when the map asks for it. For example, if
            // a transformation turns 2 into 5, the flag makes the lookup use 5.
            if (fieldAttributes.Contains("enummembers"))
            {
                if (fieldAttributes.Contains("usetargetvalueinenummap"))
                {
                    sourceValue = value;
                }

                ExportSubEnumeratedFields(sourceID, assignedID, sourceValue, fieldAttributes, managerType, managerAttributes);
            }
        }

        /// <summary>
        /// Exports the sub-fields attached to the enumerated member selected by sourceValue, to the
        /// same source and assigned element IDs. Each sub-field goes back through ExportValue, so
        /// an enumerated sub-field recurses into its own members. Value tables are reused across
        /// elements through m_enumSubFieldValuesCache until one of the export loops resets it.
        /// </summary>
        private void ExportSubEnumeratedFields(int sourceElementID,
            int assignedElementID,
            object sourceValue,
            IDictionary fieldAttributes,
            string managerType,
            IDictionary managerAttributes)
        {
            object tmp = null;
            IDictionary values;
            IField field;
            string sourceConstantValue;
            IAlternativeField altField;
            IDictionary fieldAttrs;

            IList fields;
            IDictionary enumMembers = (IDictionary)fieldAttributes["enummembers"];
            if (enumMembers != null)
            {
                // The source value must be a key of the member table; the member's "fields" list
                // holds Pairs of a field and its attributes, as built by ReadEnumField.
                fields = (IList)((IDictionary)enumMembers[sourceValue])["fields"];
                // This is the source type for the manager. (PointInformation, SystemRecords, etc...)
                string sourceManagerType = (string)managerAttributes["type"];


                // The cache starts with room for this member's field count and is then shared by
                // every sub-field and member until it is reset.
                if (m_enumSubFieldValuesCache == null )
                {
                    // The cache is keyed by field name and lives until the outer per-field loop,
                    // or the end of the section, clears it.
                    m_enumSubFieldValuesCache = new Hashtable( fields.Count );
                }

                for (int n = 0; n < fields.Count; n++)
                {
                    Pair fieldPair = (Pair)fields[n];

                    field = (IField)fieldPair.First;
                    fieldAttrs = (IDictionary)fieldPair.Second;
                    if (fieldAttrs.Contains("debug"))
                    {
                        Debug.Assert( false );
                    }

                    sourceConstantValue = (string)fieldAttrs["sourceconstantvalue"];
                    // Unlike the outer field-first test, this applies to any non-collection field
                    // without a constant, not only alternative fields.
                    bool useCachedElementField = ((sourceConstantValue == null) &&
                        (field != null) && (field.FieldDataType != FieldDataType.Collection));

                    // A transformation is built for every sub-field on every call; none is cached
                    // or disposed here.
                    IDataTransformation transf = GetDataTransformation(field, fieldAttrs);

                    // If this is an alternative field then we don't want to call GetValues for
                    // every call to ExportSubEnumeratedFields.  Instead, we want to cache
                    // the alternative field values for each element so that each item in a larger table   
                    // may recycle the values (useful in the case of modeling elements accessing 3 GB 
                    // NetworPoints.db or another alternative data store - ie, Wastewater ExtDB = OxVal).

                    // Get cached alt values instead of GetValues for each item in a list.
                    // This will not stop memory consumption on large datasets if the data transformation is for
                    // a NestedDataTransformation.
                    values = (IDictionary)m_enumSubFieldValuesCache[field.Name];

                    altField = field as IAlternativeField;
                    if (altField != null)
                    {
                        // Only an alternative field that is not yet cached gets here. A cached
                        // table is reused as it is for every later element until the cache is
                        // reset.
                        if (values == null)
                        {
                            // An unset alternative ID (0) is filled in from the active scenario's
                            // alternative of this field's alternative type.
                            if (altField.ActiveAlternativeID == 0)
                            {
                                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
                                altField.ActiveAlternativeID = scenario.AlternativeID(altField.AlternativeType.Id);
                            }

                            // Create a new value collection and cache it
                            if (useCachedElementField)
                            {
                                // The whole field is read once and then serves every element in
                                // the section, or in the outer field, until the cache is cleared.
                                values = field.GetValues();
                                m_enumSubFieldValuesCache[field.Name] = values;
                            }
                            else
                            {
                                // This stops this method from consuming a boatload of memory
                                values = new Hashtable();
                                // Not cached, so the next element reads its own value afresh.
                                values[sourceElementID] = altField.GetValue(sourceElementID);
                            }
                        }
                    }
                    else
                    {
                        // Non-alternative fields share one cached table per field name; each
                        // element adds its entry, and entries stay until the cache is reset.
                        if (values == null)
                        {
                            values = new Hashtable();
                            m_enumSubFieldValuesCache[field.Name] = values;
                        }
                        if (!useCachedElementField)
                        {
                            object obj;
                            
                            obj = sourceConstantValue != null ?
                                sourceConstantValue :
                                field.GetValue(sourceElementID);

                            values[sourceElementID] = obj;
                        }
                        else
                        {
                            values[sourceElementID] = field.GetValue(sourceElementID);
                        }
                    }
                    //===================================================
                    if (sourceConstantValue != null)
                    {
                        // we want to restore the field value inside the object
                        // in order to behave transparently in nested scenario
                        // that is also why we memorize and restore the old
                        // value
                        tmp = values[sourceElementID];

                        // A Real constant is parsed with the invariant culture, so "1.5" becomes
                        // 1.5 whatever the current culture; other types keep the string.
                        if (field.FieldDataType == FieldDataType.Real)
                        {
                            values[sourceElementID] = double.Parse( sourceConstantValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture );
                        }
                        else
                        {
                            values[sourceElementID] = sourceConstantValue;
                        }
                    }

                    ExportValue(sourceElementID,
                        assignedElementID,
                        field,
                        fieldAttrs,
                        values,
                        transf,
                        managerType,
                        managerAttributes);

                    // Puts back the value saved in tmp, so a cached table shared with other
                    // elements or nested members keeps the field's real value.
                    if (sourceConstantValue != null)
                    {
                        // restore the old value of the field in the object
                        values[sourceElementID] = tmp;
                    }
                }
            }
        }

        #endregion
    }

    #region ExporterDataTargetBase class

    /// <summary>
    /// Base for export targets. The Exporter hands itself over through SetExporter at construction,
    /// the map comes from an embedded resource that the subclass names, and the default export
    /// order is field-first.
    /// </summary>
    public abstract class ExporterDataTargetBase : IExporterDataTarget, IExporterDataTargetEx
    {
        #region Fields

        Exporter m_exporter;

        #endregion

        #region Constructors

        public ExporterDataTargetBase()
        {

        }

        #endregion

        #region Methods

        public virtual void SetExporter(object exporter)
        {
            // Throws InvalidCastException for anything that is not an Exporter.
            m_exporter = (Exporter)exporter;
        }

        #region IExporterDataTarget protected members

        public virtual Stream GetExportMapDriverStream()
        {
            // GetType() is the concrete subclass, so the resource is looked up in the subclass's
            // assembly; GetManifestResourceStream returns null when no resource has that name.
            return GetType().Assembly.GetManifestResourceStream(MapDriverResourceName);
        }

        public virtual bool ExportFieldsThenElementIds
        {
              // True selects Exporter's field-first path; override it to get element-first export.
              get { return true; }
        }

#endregion


        #region IExporterDataTarget members

        public abstract int Add(IDictionary managerAttributes,
            IDictionary fieldAttributes,
            int suggestedID);

        public abstract void SetAlternativeFieldValue(int sourceElement, object value, int sourceAlternativeID, IDictionary fieldAttributes);

        public abstract void SetSupportElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes);        

        public abstract void SetModelingElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes);

        public abstract void SetSystemRecordFieldValue(int sourceAlternativeID, object value, IDictionary fieldAttributes);

        public abstract void Open(string fileName);

        public abstract void Close();

        #endregion


        #endregion

        #region Properties

        protected Exporter Exporter
        {
            // Null until SetExporter runs, which Exporter's constructors do.
            get{ return m_exporter; }
        }

        protected abstract string MapDriverResourceName { get; }
        #endregion
    }
       #endregion

}
