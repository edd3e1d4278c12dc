using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Editor that shows values for multiple elements in a table.  The multiple item in this case 
    /// is defined by the permissible list of domain element types defined within HAMMS.  
    /// </summary>
    /// <remarks>
    /// <para>The table shows elements from more than one source element manager type. Each column
    /// is mapped to the element manager that supplied its field, and values are read through the
    /// field of the element type of the row being shown.</para>
    /// </remarks>
    /// <seealso cref="DomainMultipleElementsEditorModelBase"/>
    public abstract class DomainMultipleElementsEditorModelBase : DomainElementEditorModelBase, ISelectableTableEditorModel, IEditorModel, IDisposable
    {
        #region Private Members
        private HmIDCollection m_selectedIds = null;
        // This map provides a number to a source element manager relationship for calculation fillings.
        private IDictionary m_dictionaryTableFieldToDomainManagerMapping = null;
        private IList m_listColumnDefinitions = null;
        private TableEditorFilterContext[] m_tableEditorFilterContext;
        private TableEditorSortContext[] m_tableEditorSortContext;

        private IDictionary<int, IDictionary<string, IField>> m_fieldMap;
        // Position in the merged field collection of the field each definition was built from.
        private IDictionary<IFieldDefinition, int> m_fieldDefinitionToFieldCounter = new Dictionary<IFieldDefinition, int>();
        #endregion

        #region Constructors

        /// <overloads>Creators of a new instance of the multiple element editor model
        /// that uses an element manager from the DomainDataSet to represent the complete
        /// set of elements represented by the domain.</overloads>
        /// <summary>
        /// Creator of a new instance of the multiple element editor model that uses an 
        /// element manager from the DomainDataSet to represent the complete set of elements
        /// represented by the domain.
        /// </summary>
        /// <param name="astrName">Any single element editor defines a name, in this case
        /// the name to use is simply a fixed string and not a specific element name.</param>
        /// <param name="anpm">Numeric presentation manager used to control output presentation 
        /// using unit system and formatting properties.</param>
        /// <param name="adomainElementEventChannel">Event channel which manages the flow of event
        /// messages between listening separate objects.</param>
        /// <param name="adomainProject">Pre domain refactor domain project, is now the app project.</param>
        /// <exception cref="ArgumentNullException">Raised if any of the supplied arguments are null.</exception>
        public DomainMultipleElementsEditorModelBase(string astrName, NumericPresentationManager anpm,
            DomainElementEventChannel adomainElementEventChannel, IDomainProject adomainProject)
            : base(astrName, FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID, null, anpm, 
            adomainElementEventChannel,null, adomainProject)
        {}

        #endregion

        #region Define fields from the domain protected members.


        /// <summary>
        /// Returns a DomainElementField for a specific type of element that has the field to edit.
        /// The helper within this object goes through all the default element managers to 
        /// ask for the field based on the field name and alternative type name provided.
        /// </summary>
        /// <param name="astringName">The field name to be searched for.</param>
        /// <param name="astringAlternativeTypeName">The alternative type name required for the target
        /// field.</param>
        /// <param name="aiFieldCounter">Field counter which keeps track of the specific field commenting
        /// upon from the outer column manager.  This property cannot be null.</param>
        /// <returns>Returns an edit field based on the requirements provided.
        /// </returns>
        protected virtual IEditField EditableDomainElementField(string astringName, string astringAlternativeTypeName, 
            int aiFieldCounter)
        {
            // This cast throws if the manager returns a field that is not editable.
            return (IEditField)DomainElementField(astringName, astringAlternativeTypeName, aiFieldCounter);
        }

        /// <summary>
        /// Returns a DomainElementField for a specific type of elements that has the field to edit.
        /// The helper within this object goes through all the default element managers to 
        /// ask for the field based on the field name and alternative type name provided.
        /// </summary>
        /// <param name="astringName">The field name to be searched for.</param>
        /// <param name="astringAlternativeTypeName">The alternative type name required for the 
        /// target field.</param>
        /// <param name="aiFieldCounter">Field counter which keeps track of the specific field 
        /// commenting upon from the outer column manager.  This property cannot be null.</param>
        /// <returns>Returns a domain element field manager based on the requirements provided.
        /// </returns>
        protected virtual IField DomainElementField(string astringName, 
            string astringAlternativeTypeName, int aiFieldCounter)
        {
            // Retrieve the Domain element manager from the field to Domain collection.
            // It cannot be null and it should be of the type IDomainElementManager.
            IDomainElementManager idomainelementmanager = FieldToDomainManagerMapping[aiFieldCounter] 
                as IDomainElementManager;
            // > Depending on if it's alternative type or not retrieve the element field
            // accordingly.
            if(astringAlternativeTypeName != string.Empty)
            {
                if(idomainelementmanager != null)
                {
                    return idomainelementmanager.DomainElementField(astringName, 
                        astringAlternativeTypeName);
                }
                return null;
            }
            
            if(idomainelementmanager != null)
            {
                return idomainelementmanager.DomainElementField(astringName);
            }
            return null;
        }


        #endregion

        #region Standard Field Definition generation from Domain data set

        /// <summary>
        /// If the data set does not exist, then standard data set field definitions are to 
        /// be created using the standard attribute objects defined within the field collection.
        /// These standard attributes do not yet have element editor model field definitions 
        /// defined.  
        /// </summary>
        /// <param name="afieldCollection">The original collection of fields that we are basing
        /// our customized columns off of.</param>
        /// <remarks>Result fields are included as well.</remarks>
        protected virtual void InitializeStandardFieldDefinitions(FieldCollection afieldCollection)
        {
            // Track the field counter in a 0 offset number.
            int iFieldCounter = 0;
            // Go through the supplied attribute collection.
            foreach(IField field in afieldCollection)
            {
                IFieldDefinition fieldDefinition = null;

                if(field is IDomainElementField)
                {
                    // > We first check to see if this is a standard type of field.
                    if(((IDomainField)field).FieldType.IsStandardType)
                    {
                        // > > Attempt to see if an editable field exists.
                        if(field is IEditField)
                        {
                            fieldDefinition = NewFieldDefinition(
                                EditableDomainElementField(field.Name, 
                                ((IDomainElementField) field).AlternativeType.Name, iFieldCounter));
                        }
                        // Non-editable count fields get a collection count field definition.
                        else if (field.Name.EndsWith("Count"))
                        {
                            fieldDefinition = new Syrofen.Framework.EditorModel.MultipleElementsCollectionCountFieldDefinition(this, field, field.Name,
                                0, new Syrofen.Framework.EditorModel.IsFieldSupportedDelegate(
                                IsFieldSupported));
                        }
                        else
                        {
                            fieldDefinition = NewFieldDefinition(
                                DomainElementField(field.Name, 
                                ((IDomainElementField) field).AlternativeType.Name, iFieldCounter));
                        }
                    }
                    else
                    {
                        fieldDefinition = FieldDefinitionFactory.NewUserDataExtensionFieldDefinitions(
                            field, this, NumericPresentationManager);
                    }
                }

                else if(field is IModelingElementField
                    && (((IModelingElementField)field).SupportedModelingElementType ==
                         ModelingElementType.DomainElement
                         || ((IModelingElementField)field).SupportedModelingElementType == 
                         ModelingElementType.All))
                {
                    // This field is looked up through its element manager with no alternative
                    // type, so the editable domain field is used rather than the modeling field
                    // itself.
                    if(field.Name == "Outfall_Station")
                    {
                        fieldDefinition = NewFieldDefinition(
                            EditableDomainElementField(field.Name, string.Empty, iFieldCounter));
                    }
                    else
                    {
                        if(field is IEditField)
                        {
                            fieldDefinition = NewFieldDefinition((IEditField)field);
                        }
                        else
                        {
                            // A non-editable modeling field other than ElementID or a "Count"
                            // field gets no definition, so it produces no column. The counter
                            // still advances below.
                            if (field.Name == "ElementID")
                            {
                                fieldDefinition = new DomainFieldDefinition(this, field, field.Name,
                                    0);
                            }
                            else if (field.Name.EndsWith("Count"))
                            {
                                fieldDefinition = new Syrofen.Framework.EditorModel.MultipleElementsCollectionCountFieldDefinition(this, field, field.Name, 
                                    0, new Syrofen.Framework.EditorModel.IsFieldSupportedDelegate(
                                    IsFieldSupported));
                            }
                        }
                    }
                }

                // > > Results fields are included in the multiple element table editor.
                else if(field is IResultField)
                {
                    if (field.Name.EndsWith("Count"))
                    {
                        fieldDefinition = new Syrofen.Framework.EditorModel.MultipleElementsCollectionCountFieldDefinition(this, field, field.Name, 
                            0, new Syrofen.Framework.EditorModel.IsFieldSupportedDelegate(
                            IsFieldSupported));
                    }
                    else
                    {
                        fieldDefinition = NewResultFieldDefinition(field as IResultField);
                    }
                }

                // > Add the definition if it's not null.
                if(fieldDefinition != null)
                {
                    // Only domain field definitions get their value reader redirected. Result,
                    // count and user data extension definitions keep their own way of reading
                    // values.
                    if(fieldDefinition is DomainFieldDefinition)
                    {
                        AddGetValueDelegate(fieldDefinition);
                    }
                    FieldDefinitions.Add(fieldDefinition);
                    m_fieldDefinitionToFieldCounter[fieldDefinition] = iFieldCounter;
                }
                // > Increment the field counter.
                iFieldCounter++;
            }
        }

        /// <summary>
        /// Generating a new unitized editor field definition.
        /// </summary>
        /// <param name="afieldEdit">Editable domain field to be shown as part of the unitized editor
        /// field definition.</param>
        /// <param name="aobjectParams">The default value to be set.</param>
        /// <returns>Returns an IFieldDefinition if the type is supported, null otherwise.</returns>
        protected virtual IFieldDefinition NewFieldDefinition(IEditField afieldEdit, params object[] aobjectParams)
        {
            if(afieldEdit == null)
            {
                return null;
            }

            IFieldDefinition ifieldDefinition = null;
            // Each supported data type gets its own kind of definition. Any other type returns
            // null, and no column is created.
            FieldDataType fieldType = afieldEdit.FieldDataType;

            switch(fieldType)
            {
                case FieldDataType.Boolean:
                case FieldDataType.TypeDouble:
                case FieldDataType.Integer:
                case FieldDataType.Text:
                    ifieldDefinition = NewDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;
                case FieldDataType.Real:
                    IFieldType ifieldtype = ((IDomainField)afieldEdit).FieldType;
                    ifieldDefinition = NewUnitizedDomainFieldDefinition(this, afieldEdit,
                        afieldEdit.Name, afieldEdit.DefaultValue,
                        NumericPresentationManager[ifieldtype.NumericFormatterName]);
                    break;
                case FieldDataType.TypeEnum:
                    ifieldDefinition = new ChoiceDomainFieldDefinition(this,
                        afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    ((ChoiceDomainFieldDefinition)ifieldDefinition).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)ifieldDefinition).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)ifieldDefinition).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)ifieldDefinition).ChoicesDelegate =
                        new ChoicesDelegate(HandleChoices);
                    break;
                case FieldDataType.Enumerated:
                    ifieldDefinition = ChoiceFieldDefinitionFactory.New(
                        afieldEdit.Name, this, 
                        (IEnumeratedField)afieldEdit);
                    break;
                case FieldDataType.DateTime:
                    ifieldDefinition = new DomainDateTimeFieldDefinition(this, afieldEdit,
                        afieldEdit.Name, afieldEdit.DefaultValue);
                    break;
                case FieldDataType.Collection:
                    ifieldDefinition = new CollectionDomainFieldDefinition(
                        afieldEdit.Name,
                        typeof(EmptyCollectionElementTableEditorModel),
                        this,
                        NumericPresentationManager,
                        afieldEdit
                        );
                    break;
                default:
                    return null;
            }
            return ifieldDefinition;
        }

        /// <summary>
        /// Generating a new result editor field definition.
        /// </summary>
        /// <param name="aresultField">Result field to be shown as part of the results
        /// field definition.</param>
        /// <returns>Returns an IFieldDefinition if the type is supported, null otherwise.</returns>
        protected virtual IFieldDefinition NewResultFieldDefinition(IResultField aresultField)
        {
            FieldDataType fieldType = aresultField.FieldDataType;
            switch (fieldType)
            {
                case FieldDataType.Boolean:
                case FieldDataType.TypeDouble:
                case FieldDataType.Integer:
                case FieldDataType.Text:
                    return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField, null,
                         double.NaN, this, Project.DomainDataSet);
                case FieldDataType.Real:
                    return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField,
                        NumericPresentationManager[
                        ((aresultField as IDomainField).FieldType.NumericFormatterName)],
                         double.NaN, this, Project.DomainDataSet);
                case FieldDataType.Enumerated:
                    return FieldDefinitionFactory.NewResultsFieldDefinition(aresultField, null,
                         double.NaN, this, Project.DomainDataSet);
                case FieldDataType.TypeEnum:
                    ChoiceDomainFieldDefinition cdfd = new ChoiceDomainFieldDefinition(this,
                        aresultField, aresultField.Name, DBNull.Value);
                    cdfd.ChoiceDisplayMember = "Key";
                    cdfd.ChoiceValueMember = "Value";
                    cdfd.PickOnly = true;
                    cdfd.ChoicesDelegate = new ChoicesDelegate(HandleChoices);
                    return cdfd;
                case FieldDataType.Collection:
                    return new CollectionDomainFieldDefinition(
                        aresultField.Name,
                        typeof(EmptyCollectionElementTableEditorModel),
                        this,
                        NumericPresentationManager,
                        aresultField,
                        aresultField.Name,
                        (aresultField as ICollectionField).GetEmptyCollectionFieldListManager()
                        );
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a new field definition based on a supplied field.  The created field definition 
        /// is assumed to be a standard object with key and name properties within the domain framework, 
        /// and therefore we wrap around the mechanisms already in existence.
        /// </summary>
        /// <param name="field">IField which either originates from a domain element or
        /// field definition.</param>
        /// <returns>A custom or standard IFieldDefinition specific for the value provided.
        /// </returns>
        protected virtual IFieldDefinition NewFieldDefinition(IField field)
        {
            IFieldDefinition fieldDefinition = null;

            switch(field.FieldDataType)
            {
                case FieldDataType.Real:
                    // If the formatter lookup or the construction fails, the failure is traced and
                    // no column is made for the field. The exception does not abort the whole
                    // table.
                    try
                    {
                        fieldDefinition = NewUnitizedDomainFieldDefinition(this, field, field.Name, 0d, 
                            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
                    }
                    catch(Exception e)
                    {
                        Syrofen.Support.Library.TraceLibrary.WriteLine(
                            Syrofen.Support.Library.HmTraceLevel.Release, this, "NewFieldDefinition", e);
                        fieldDefinition = null;
                    }
                    break;
                case FieldDataType.Integer:
                    try
                    {
                        fieldDefinition = NewDomainFieldDefinition(this, field, field.Name, 0);
                    }
                    catch(Exception e)
                    {
                        Syrofen.Support.Library.TraceLibrary.WriteLine(
                            Syrofen.Support.Library.HmTraceLevel.Release, this, "NewFieldDefinition", e);
                        fieldDefinition = null;
                    }
                    break;
                case FieldDataType.DateTime:
                    // Date columns built this way default to the time when the definition is
                    // created.
                    fieldDefinition = new DomainDateTimeFieldDefinition(this, field, field.Name, DateTime.Now);
                    break;
                default:
                    break;
            }
            return fieldDefinition;
        }
        #endregion

        #region Initialize member methods overrides.

        /// <summary>
        /// Helper method which helps to initialize the hmi id collection based on the domain element
        /// type.
        /// </summary>
        protected override void InitializeElementIds()
        {
            // Ids from every listed element type are joined into one list, grouped in the order of
            // the element type enumeration.
            HmIDCollection hmiidcollection = new HmIDCollection();
            DomainElementTypeCollection domainelementtypecollection = Project.DomainDataSet.DomainDataSetType().DomainElementTypes();
            DomainElementTypeCollection.IDomainElementTypeCollectionEnumerator enumerator = domainelementtypecollection.GetEnumerator();
            // Go through the list of all the element types.
            while(enumerator.MoveNext())
            {
                // Exclude the cross section and IWS element types (they don't apply to the
                // multiple elements editor).
                if (enumerator.Current.Id != 6 && enumerator.Current.Id != 10)
                {
                    IDomainElementManager idomainelementmanager = Project.DomainDataSet.DomainElementManager(enumerator.Current.Id);
                    hmiidcollection.AddRange(idomainelementmanager.ElementIDs());
                }
            }

            ElementIds = hmiidcollection;
        }

        /// <summary>
        /// Handles specific functionality for the changed elements event. In this implementation for 
        /// multiple elements, it calls the domain element base method but passes the element type of
        /// this editor model so that the change applies to the multiple element table.
        /// </summary>
        /// <param name="asender">Source of the event.</param>
        /// <param name="e">A DomainElementsChangedEventArgs from this project if the element types are 
        /// acceptable.</param>
        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            // Before the element ids are first built there is no table to refresh, so change
            // events are ignored.
            if(ElementIds == null)
            {
                return;
            }
            // Changes to the cross section and IWS element types don't affect this editor.
            if (e.ElementTypeID == 6 || e.ElementTypeID == 10)
            {
                return;
            }
            // The event is passed on with this editor's element type id in place of the original
            // one, so the base handler accepts changes from any listed element type as changes to
            // this table.
            base.HandleElementsChanged(asender, new DomainElementsChangedEventArgs(ElementTypeID,
                    e.ElementChangeType, e.ElementIds, e.AttributeIds, e.Project));
        }
        #endregion

        #region Overridden Methods.

        /// <summary>
        /// The name of this editor model is used as the label key.
        /// </summary>
        protected override string LabelKey
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// It is not supported to check the edit status on any multiple type listing.
        /// </summary>
        /// <returns>Returns false always.</returns>
        protected override bool IsEditStatusModified()
        {
            return false;
        }

        /// <summary>
        /// Initialization of column definitions can always be overriden by the outside
        /// object but it allows a number of read only values to be calculated to preserve
        /// the original column sequence from the domain data set.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            // Command field definitions are left out, so the column list can be shorter than
            // FieldDefinitions.
            m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
            for(int i = 0; i < FieldDefinitions.Count; i++)
            {
                // Do not include CommandFieldDefinition(s) which don't have field values because
                // they are not bound to anything.
                if(!(FieldDefinitions[i] is CommandFieldDefinition))
                {
                    if (FieldDefinitions[i] is DomainFieldDefinition)
                    {
                        ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
                        ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsStatistics(false);
                    }
                    else if (FieldDefinitions[i] is Syrofen.Framework.EditorModel.ResultFieldDefinitionBase)
                    {
                        ((Syrofen.Framework.EditorModel.ResultFieldDefinitionBase)FieldDefinitions[i]).SetSupportsStatistics(false);
                    }

                    // Columns keep the order of the field definitions, which is the order of the
                    // merged domain field collection.
                    ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 10));

                    // A geometry column is dropped again right after it is added when the mapped
                    // manager's geometry is a point field. In that case no HMIGeometry column is
                    // shown.
                    if (((INamable)FieldDefinitions[i]).Name == "HMIGeometry")
                    {
                        int iFieldCounter;
                        if (!m_fieldDefinitionToFieldCounter.TryGetValue((IFieldDefinition)FieldDefinitions[i], out iFieldCounter))
                        {
                            iFieldCounter = i;
                        }
                        IDomainElementManager dem = FieldToDomainManagerMapping[iFieldCounter] as IDomainElementManager;
                        bool action = dem.DomainElementField("HMIGeometry", "HmiDataSetGeometry") is IGeometryPointField;
                        if (action)
                        {
                            ColumnDefinitions.RemoveAt(ColumnDefinitions.Count - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method initializes the field definition collection. This method first loads up
        /// all the relevant attribute definitions provided by the element definitions. If
        /// the outside object refuses to provide a particular attribute definition, then the
        /// operation attempts to create one using the DomainElementManager and the attribute
        /// from it.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            InitializeStandardFieldDefinitions(FieldCollection);
        }

        /// <summary>
        /// Method which returns a domain field definition.
        /// </summary>
        /// <param name="aeditormodel">Editor model that is represented by this field definition
        /// which must implement IElementEditorModel.</param>
        /// <param name="anattribute">Domain object that is used to retrieve and read/write
        /// modeling element data.</param>
        /// <param name="aname">Name of the field definition Active this value is used to display the field
        /// definition in the column header.</param>
        /// <param name="adefaultValue">Default field value used when creating a column from a
        /// domain that does not support the currently selected element type.</param>
        /// <returns>Returns a new domain field definition.</returns>
        protected virtual DomainFieldDefinition NewDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
        {
            return new DomainFieldDefinition(aeditormodel, anattribute, aname, adefaultValue);

        }

        /// <summary>
        /// Method which returns a unitized domain field definition
        /// </summary>
        /// <param name="aeditormodel">Editor model that is represented by this field definition
        /// which must implement IElementEditorModel.</param>
        /// <param name="anattribute">Domain object that is used to retrieve and read/write
        /// modeling element data.</param>
        /// <param name="aname">Name of the field definition Active this value is used to display the field
        /// definition in the column header.</param>
        /// <param name="adefaultValue">Default field value used when creating a column from a
        /// domain that does not support the currently selected element type.</param>
        /// <param name="aformatter">NumericFormatter used to properly format the unit value
        /// being presented.</param>
        /// <returns>Returns a new unitized domain field definition.</returns>
        protected virtual UnitizedDomainFieldDefinition NewUnitizedDomainFieldDefinition(
            IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue,
            NumericFormatter aformatter)
        {
            return new UnitizedDomainFieldDefinition(aeditormodel, anattribute, aname,
                        adefaultValue, aformatter);
        }

        /// <summary>
        /// Collects the supported input and result fields of all the element types shown
        /// within this editor model.
        /// </summary>
        protected override FieldCollection GetSupportedFieldsCollection()
        {
            FieldCollection fieldcollection = new FieldCollection();
            DomainElementTypeCollection domainelementtypecollection = 
                Project.DomainDataSet.DomainDataSetType().DomainElementTypes();
            DomainElementTypeCollection.IDomainElementTypeCollectionEnumerator enumerator =
                domainelementtypecollection.GetEnumerator();

            int fieldCounter = 0;
            while(enumerator.MoveNext())
            {
                // Exclude the cross section and IWS element types.
                if (enumerator.Current.Id != 6 && enumerator.Current.Id != 10)
                {
                    IDomainElementManager idomainelementmanager = Project.DomainDataSet.DomainElementManager(enumerator.Current.Id);

                    // > Merge the result fields, store them within temporary collection.
                    FieldCollection fieldcollectionTemporary = idomainelementmanager.SupportedFields();
                    fieldcollectionTemporary.AddRange(idomainelementmanager.SupportedResultFields());

                    // Each element type gets its own name-to-field map before its fields are
                    // stored, so the indexers below always find an entry.
                    if (!FieldMap.ContainsKey(idomainelementmanager.DomainElementType().Id))
                    {
                        FieldMap.Add(idomainelementmanager.DomainElementType().Id, new Dictionary<string, IField>());
                    }

                    // > Fill it in with complete collection, synchronize both, the collection field
                    // and map.
                    foreach(IField field in fieldcollectionTemporary)
                    {
                        // > > Make sure we don't have duplicate fields.
                        if(fieldcollection.Contains(field) == false)
                        {
                            fieldcollection.Add(field);
                            // The key is the field's position in the merged collection, so it only
                            // advances when a field is actually added.
                            // InitializeStandardFieldDefinitions walks the same collection in the
                            // same order and counts every field, so its counter matches this key.
                            // If a field is skipped here without also being left out of the
                            // collection, every later column would map to the wrong element
                            // manager.
                            FieldToDomainManagerMapping.Add(fieldCounter++, idomainelementmanager);
                        }

                        // > > Store the mapping from elementtype id to new field.
                        if (FieldMap[idomainelementmanager.DomainElementType().Id].ContainsKey(field.Name) == false)
                        {
                            FieldMap[idomainelementmanager.DomainElementType().Id].Add(field.Name, field);
                        }

                    }
                }
            }
            return fieldcollection;
        }

        private void AddGetValueDelegate(IFieldDefinition afieldDefinition)
        {
            DomainFieldDefinition dfd = afieldDefinition as DomainFieldDefinition;
            dfd.GetValueDelegate = new GetValueDelegate(GetMultiElementTypeValue);
        }

        /// <summary>
        /// Each cell is read through the field of the row's own element type, not the field that
        /// created the column. The result is null when the element no longer exists or when its
        /// type has no field with the column's name, so unsupported cells come out empty.
        /// </summary>
        private object GetMultiElementTypeValue(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (Project.DomainDataSet.Exists(aintIdOrPosition))
            {
                int elementTypeid = Project.DomainDataSet.DomainElementTypeID(aintIdOrPosition);
                if (FieldMap.ContainsKey(elementTypeid) &&
                    FieldMap[elementTypeid].ContainsKey(aifd.Name))
                {
                    return FieldMap[elementTypeid][aifd.Name].GetValue(aintIdOrPosition);
                }
            }
            return null;
        }

        #region Validation methods.

        /// <summary>
        /// Helper delegate for selectively editing the cells.
        /// </summary>
        /// <param name="position">The position of the record we are checking.</param>
        /// <param name="selectedColumn">The column that we are observing.</param>
        /// <returns>True if the cell supports editing false otherwise.</returns>
        private bool IsFieldSupported(int position, FlexTableColumnDefinition selectedColumn)
        {
            // A generic modeling field applies to every element type, so its cell is shown for
            // every row.
            if (selectedColumn.Field is IModelingElementField)
            {
                if (((IModelingElementField)selectedColumn.Field).SupportedModelingElementType == ModelingElementType.All)
                {
                    return true;
                }
            }
            int id = ElementIdAt(position);
            int elementTypeid = Project.DomainDataSet.DomainElementTypeID(id);
            IDomainField df = selectedColumn.Field as IDomainField;
            if (df != null)
            {
                IDomainElementType det = Project.DomainDataSet.DomainDataSetType().DomainElementType(elementTypeid);

                // Check the shape of the element for the geometry coordinate fields
                // (some elements do have geometry, it's just not a point).
                if (selectedColumn.Field.Name == "HMIGeometryXCoordinate" || selectedColumn.Field.Name == "HMIGeometryYCoordinate")
                {
                    DomainElementShapeType ddst = det.DomainElementShapeType();
                    switch (ddst)
                    {
                        case DomainElementShapeType.Polyline:
                        case DomainElementShapeType.None:
                            return false;
                        default:
                            return true;
                    }
                }

                // Result fields and input fields are checked against separate support lists of the
                // row's element type.
                if (df is IResultField)
                {
                    return det.SupportsResultFieldType(df.FieldType.Id, true);
                }
                else
                {
                    return det.SupportsFieldType(df.FieldType.Id, true);
                }
            }
            // A column whose field is neither generic nor a domain field is never shown.
            return false;
        }
        #endregion
        #region Choice field delegate.
        /// <summary>
        /// When we use a multi-element type editor, we register a choice delegate handler for
        /// the generic choice field to work because it cannot handle multiple types by default.
        /// Without this additional handler, this multi-element editor will not support the choice
        /// objects.
        /// </summary>
        /// <param name="fd">Field definition that will show the choices from this type of element.</param>
        /// <param name="id">Specific id that will determine which list to present.</param>
        /// <returns>Choices available for that particular element type.</returns>
        /// <seealso cref="Syrofen.Framework.Adapting.ModelingElementManagerWrapper"/>
        private IList HandleChoices(IFieldDefinition fd, int id)
        {
            IList ilistDictionaryEntryEx = new ArrayList();
            int elementTypeID = Project.DomainDataSet.DomainElementTypeID(id);
            IDomainElementType det = Project.DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID);
            bool resultField = false;
            if (fd is Syrofen.Framework.EditorModel.ResultFieldDefinitionBase)
            {
                // Choices are only offered when the row's element type supports the column's
                // attribute. Other rows get the blank list at the end.
                resultField = det.SupportsResultFieldType(((DomainFieldDefinitionBase)fd).AttributeId, true);
            }
            else
            {
                resultField = det.SupportsFieldType(((DomainFieldDefinitionBase)fd).AttributeId, true);
            }
            if (resultField)
            {
                IDomainFieldDefinition idfd = (IDomainFieldDefinition)fd;
                object o = idfd.GetValue(id);
                // An integer value is taken as the id of a referenced element. Its choices come
                // from the manager of that element's type.
                if (o is int)
                {
                    int iid = (int)o;
                    ModelingElementType met = Project.DomainDataSet.ModelingElementType(iid);
                    IModelingElementManager dem = null;
                    int elementManagerID = 0;
                    HmIDCollection hmiidc = new HmIDCollection();
                    hmiidc.Add(iid);
                    // Cross section elements are held by a support element manager, so their
                    // manager is looked up through the support type id.
                    if (met == ModelingElementType.SupportElement)
                    {
                        elementManagerID = Project.DomainDataSet.SupportElementTypeID(iid);
                        dem = Project.DomainDataSet.SupportElementManager(elementManagerID);
                    }
                    else
                    {
                        elementManagerID = Project.DomainDataSet.DomainElementTypeID(iid);
                        dem = Project.DomainDataSet.DomainElementManager(elementManagerID);
                    }
                    // The wrapper is built for the single referenced element. List caching is
                    // turned on before the choices are asked for.
                    ModelingElementManagerWrapper mewrapper = new ModelingElementManagerWrapper(hmiidc, dem, true, null, this.Project.Options.ElementIdentifierFormat);
                    mewrapper.CacheList = true;
                    return mewrapper.AvailableChoices(fd, id);
                }
                // Both DBNull and 0 are listed with the same none label, so an unset reference
                // shows as none whichever of the two is stored.
                ilistDictionaryEntryEx.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], DBNull.Value, DictionaryEntryExStringType.Key));
                ilistDictionaryEntryEx.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key));
                return ilistDictionaryEntryEx;
            }
            IList ilist = new ArrayList();
            // Rows whose type does not support the field get blank labels for both DBNull and 0,
            // so the cell shows nothing.
            ilist.Add(new DictionaryEntryEx(string.Empty, DBNull.Value, DictionaryEntryExStringType.Key));
            ilist.Add(new DictionaryEntryEx(string.Empty, 0, DictionaryEntryExStringType.Key));
            return ilist;
        }
        #endregion

        #region Sort/filter helper methods.
        /// <summary>
        /// Applies the selected ids as the element ids when a selection is set.
        /// </summary>
        private void BasicSortAndFilterElementIds()
        {
            if (SelectedIds == null)
            {
                return;
            }
            // The selection replaces the element ids. If the assignment leaves ElementIds null,
            // every element id is rebuilt.
            ElementIds = SelectedIds;
            if(ElementIds == null)
            {
                InitializeElementIds();
            }
        }
        #endregion

        #endregion

        #region Private properties
        // Internal hashmap which stores the default element manager to the fields in the columns
        // in a 0-index offset within this object.
        private IDictionary FieldToDomainManagerMapping
        {
            get
            {
                // Created on first use, so GetSupportedFieldsCollection can fill the mapping
                // before anything else touches it.
                if(m_dictionaryTableFieldToDomainManagerMapping == null)
                {
                    m_dictionaryTableFieldToDomainManagerMapping = new Hashtable();
                }
                return m_dictionaryTableFieldToDomainManagerMapping;
            }
        }

        private IDictionary<int, IDictionary<string, IField>> FieldMap
        {
            get
            {
                // Created on first use, so the value reader and the field collection builder share
                // one map.
                if(m_fieldMap == null)
                {
                    m_fieldMap = new Dictionary<int, IDictionary<string, IField>>();
                }
                return m_fieldMap;
            }
        }
        #endregion

        #region Override Stuff.

        /// <summary>
        /// Returns the element type this editor model edits.
        /// </summary>
        public override int ElementTypeID
        {
            get { return FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID; }
        }

        /// <summary>
        /// Not supported operation on this type of editor model since more than one element 
        /// type is shown within it.
        /// </summary>
        /// <returns>Returns the exception always.</returns>
        public override int AddNew()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Edit operation is not supported in this editor model.
        /// </summary>
        public override bool AllowEdit
        {
            get 
            {
                return false; 
            }
        }

        /// <summary>
        /// New operation is not supported in this editor model.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Remove operation is not supported in this editor model.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Count property, how many members are in this editor model.
        /// </summary>
        public override int Count
        {
            get 
            {
                // Rows are the current element ids. Calling this before they are initialized
                // throws.
                return ElementIds.Count; 
            }
        }

        /// <summary>
        /// Removal of a set of indices from this object is not supported in this editor
        /// model.
        /// </summary>
        /// <param name="aindices"></param>
        public override void RemoveIndices(IList aindices)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The commit method ends and restarts the edit and returns one meaning that the operation
        /// succeeded.  There is nothing to commit.
        /// </summary>
        /// <returns>Returns always 1.</returns>
        public override int Commit()
        {
            // Nothing is stored. Ending and restarting the edit keeps the edit calls balanced for
            // callers, and 1 is returned as success.
            this.EndEdit();
            this.BeginEdit();
            return 1;
        }

        /// <summary>
        /// Method which support the editable feature in the domain element editor.
        /// </summary>
        public override void BeginEdit()
        {
        }

        /// <summary>
        /// Method which support the editable feature in the domain element editor.
        /// </summary>
        public override void CancelEdit()
        {
        }

        /// <summary>
        /// Method which support the editable feature in the domain element editor.
        /// </summary>
        public override void EndEdit()
        {
        }

        /// <summary>
        /// Returns the currently active edit id, which is always -1 for this editor model.
        /// </summary>
        public override int EditId
        {
            // -1 marks that no single element is being edited.
            get { return -1; }
        }
        #endregion

        /// <summary>
        /// Returns the column definitions being used for this editor model in an item list.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// Method which helps retrieve the specific row header label at a given index.
        /// </summary>
        /// <param name="aindex">Index 0-based.</param>
        /// <returns>Returns a string with the row header label.</returns>
        public string GetRowLabelAt(int aindex)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Indicates whether column name editing is available, currently not supported.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether columns support reordering, currently not supported.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether column width resizing is allowed, currently not supported.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether rows support height resizing, currently not supported.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether rows support drag and drop reordering, currently not supported.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether sorting is supported, currently not supported.
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }

        string IEditorModel.Validate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            // The id collection is disposed only when it supports disposal. It is then cleared
            // together with the cached maps and column list before the base dispose runs.
            if(ElementIds is IDisposable)
            {
                ((IDisposable)ElementIds).Dispose();
            }
            ElementIds = null;

            m_dictionaryTableFieldToDomainManagerMapping = null;
            m_listColumnDefinitions = null;
            m_tableEditorSortContext = null;
            m_tableEditorFilterContext = null;
            Project = null;
            
            base.Dispose();
        }

        #endregion

        #region ITableEditorModel Members
        /// <summary>
        /// Triggered before the sorting and filtering events, this handler provides
        /// a hook to add some additional steps.
        /// </summary>
        public event EventHandler BeforeSortAndFilter;

        /// <summary>
        /// Triggered after the sorting and filtering events, this handler provides
        /// a hook to add some additional steps.
        /// </summary>
        public event EventHandler AfterSortAndFilter;

        public TableEditorSortContext[] SortContext
        {
            get
            {
                return m_tableEditorSortContext;
            }
            set
            {
                m_tableEditorSortContext = value;
            }
        }

        public TableEditorFilterContext[] FilterContext
        {
            get
            {
                return m_tableEditorFilterContext;
            }
            set
            {
                m_tableEditorFilterContext = value;
            }
        }

        /// <summary>
        /// Sorting and filtering are applied in this method.  This method assumes that those 
        /// properties are already set.  This method is closely associated with the 
        /// ITableEditorModel.ApplySortFilter() method and is meant to be called after 
        /// changes to sorting and filtering are made.
        /// </summary>
        /// <seealso cref="ITableEditorModel"/>
        public void ApplySortFilter()
        {
            // With no sort, filter or selection set, all element ids are reloaded. Otherwise only
            // the selection is applied, between the before and after events.
            if(SortContext == null && FilterContext == null && SelectedIds == null)
            {
                InitializeElementIds();
            }
            else
            {
                OnBeforeSortAndFilter(EventArgs.Empty);
                BasicSortAndFilterElementIds();
                OnAfterSortAndFilter(EventArgs.Empty);
            }

            // The grid is reset after either path, so it rereads the row count and every cell.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
            
            // The position is only set when rows exist. An empty table leaves it unchanged.
            if(Count > 0)
            {
                Position = 0;
            }
        }

        /// <summary>
        /// Filtering by a query element is not supported in this editor model; this method
        /// does nothing.
        /// </summary>
        /// <param name="queryElement">The DomainQueryElement to filter by.</param>
        /// <seealso cref="Syrofen.Framework.Manager.DomainQueryElement"/>
        public void ApplySortFilter(DomainQueryElement queryElement)
        {
        }

        /// <summary>
        /// No field definition is selectable in this editor model.
        /// </summary>
        /// <param name="fieldDefinition">The field definition to test.</param>
        /// <returns>False</returns>
        public bool IsSelectable(IFieldDefinition fieldDefinition)
        {
            return false;
        }

        /// <summary>
        /// Support for the ISelectableTableEditorModel which is called after a global edit
        /// of a field definition.
        /// </summary>
        /// <param name="dfd">Domain field definition which is being shown within
        /// the multi element editor model.</param>
        public void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
        {
            // No action.
        }
        #endregion

        #region ISortableEditorModel Members

        /// <summary>
        /// OnBeforeSortAndFilter method should be in this base class but we cannot
        /// overload event properties in this particular compiler ( C# 2.0 )
        /// </summary>
        /// <param name="e">The event arguments passed in the event</param>
        protected void OnBeforeSortAndFilter(EventArgs e)
        {
            if (BeforeSortAndFilter != null)
            {
                BeforeSortAndFilter(this, e);
            }
        }

        /// <summary>
        /// OnAfterSortAndFilter method should be in this base class but we cannot
        /// overload event properties in this particular compiler ( C# 2.0 )
        /// </summary>
        /// <param name="e">The event arguments passed in the event</param>
        protected void OnAfterSortAndFilter(EventArgs e)
        {
            if (AfterSortAndFilter != null)
            {
                AfterSortAndFilter(this, e);
            }
        }

        public bool AllowSaveSortAsDefault
        {
            get { return false; }
        }

        /// <summary>
        /// Null implementation of the ISortableEditorModel interface's apply default
        /// sort method.  This method always returns false because there is no ability
        /// to permanently store sorting information for this editor model.
        /// </summary>
        /// <returns>Returns false always.</returns>
        public bool ApplyDefaultSort()
        {
            return false;
        }
        #endregion

        #region ISelectableTableEditorModel Members

        public HmIDCollection SelectedIds
        {
            get
            {
                return m_selectedIds;
            }
            set
            {
                m_selectedIds = value;
            }
        }

        #endregion
    }
}
