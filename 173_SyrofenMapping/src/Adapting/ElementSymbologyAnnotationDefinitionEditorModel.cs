/*
 * Edits annotation symbology definitions held by an ElementSymbologyAnnotationDefinitionManager,
 * which is the ListManager here. It builds the field definitions for offsets, height, prefix,
 * suffix, free-form text and the boxed flag. Annotation add, refresh, remove and update requests
 * are passed to the feature annotation manager for the current definition. It can snapshot the
 * whole manager as XML bytes and read them back, so CaptureManagerState must run before each
 * RestoreManagerState. Available fields are filtered by data type, and optionally by the active
 * solver.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Summary description for ElementSymbologyAnnotationDefinitionEditorModel.
	/// </summary>
	public class ElementSymbologyAnnotationDefinitionEditorModel : ElementSymbologyDefinitionEditorModel
	{
        #region Public Events
        /// <summary>
        /// Raised by FieldDefinition_ValueChangedRefreshUI after a commit, which is wired only in
        /// models that are not property grids and only to HeightMultiplier.
        /// </summary>
        public event EventHandler RefreshUI;
        #endregion

        #region Private Data Members

        /// <summary>
        /// XML bytes of the manager written by CaptureManagerState. RestoreManagerState reads them
        /// and then sets them to null, so each restore needs a new capture first.
        /// </summary>
        private byte[] m_capturedBytes;
        /// <summary>
        /// Manager position at capture time, reapplied after the captured XML has been read back.
        /// </summary>
        private int m_CapturedPosition;

        /// <summary>
        /// Set while Commit runs, so ValueSet events raised during that commit do not start a
        /// nested commit.
        /// </summary>
        private bool m_boolCommit;

        /// <summary>
        /// Backing value of FilterFieldsByActiveSolver, read by FilterAvailableFields.
        /// </summary>
        private bool m_boolFilterFieldsByActiveSolver;

        #endregion
        
        #region Public Constructor

		/// <summary>
		/// All arguments go to the base model; this type adds no state at construction.
		/// </summary>
		public ElementSymbologyAnnotationDefinitionEditorModel ( IElementListManager listManager, 
            string name, IDomainApplicationModel domainApplicationModel, int position, 
			IFeatureAnnotationManager featureManager, 
			ElementSymbologyManagerCollection amanagerCollection) : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {
        }

        #endregion
        
        /// <summary>
        /// Returns whether the id is a profile.
        /// </summary>
        public bool IsProfile(int id)
        {
            IDomainDataSet dataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
            // Exists is tested first, so ModelingElementType is only asked about ids present in
            // the data set; an unknown id gives false.
            if (dataSet.Exists(id) && dataSet.ModelingElementType(id) == ModelingElementType.Profile)
                return true;

            return false;
		}

		#region Public Properties

        /// <summary>Overrides property to return specific property editor model.</summary>
        public override IPropertyGridEditorModel PropertyEditorModel
        {
            // A new property editor model is built on every get, sharing this model's list manager
            // and position; nothing is cached.
            get { return new ElementSymbologyAnnotationDefinitionPropertyEditorModel((IElementListManager)ListManager,
                Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection); }
        }

        public IListViewEditorModel ListViewEditorModel
        {
            get
            {
                int position;
                int elementTypeID;
                ArrayList positionMap = new ArrayList();
                // FilteredListManager returns a new manager holding only the definitions grouped
                // with the current one. position receives the current definition's index in that
                // subset, and positionMap maps each subset index back to the source index.
                IListManager filteredManager = FilteredListManager(ListManager, Position, out position, out elementTypeID, out positionMap);

                // The list view gets both the filtered manager and the full source manager, plus
                // the map between their indexes.
                return new ElementSymbologyAnnotationDefinitionListViewEditorModel((IElementListManager)filteredManager,
                (ElementSymbologyAnnotationDefinitionManager) ListManager,
                Name, DomainApplicationModel, position, FeatureAnnotationManager, ElementSymbologyManagerCollection, elementTypeID, positionMap);
            }
        }

        /// <summary>
        /// Null when the current symbology is not an annotation definition, because of the as cast.
        /// </summary>
        public ElementSymbologyAnnotationDefinition CurrentAnnotationDefinition => CurrentElementSymbology as ElementSymbologyAnnotationDefinition;
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds the annotation for the current annotation definition.
        /// </summary>
        public void AddAnnotation()
        {
            // Ends any pending edit before the definition is read, so the annotation is built from
            // the edited values.
            EndEdit();

            RepopulateSelectedIDs();

            ElementSymbologyAnnotationDefinition annotationDefinition = 
                (ElementSymbologyAnnotationDefinition)CurrentElementSymbology;

            // The element manager is chosen by the definition's element type id, and is passed
            // with the definition to the list manager's AddAnnotation.
            int elementTypeId = annotationDefinition.ElementTypeID;
            IDomainElementManager elementManager = DomainElementManager(elementTypeId);
            
            ((ElementSymbologyAnnotationDefinitionManager)ListManager)
            .AddAnnotation(CurrentProject, annotationDefinition,
            FeatureAnnotationManager, elementManager);
        }
		
        public void RefreshAnnotation()
        {
            EndEdit();

            // As in AddAnnotation, the edit is ended and the selected ids repopulated before the
            // definition is used.
            RepopulateSelectedIDs();

            ElementSymbologyAnnotationDefinition annotationDefinition = 
                (ElementSymbologyAnnotationDefinition)CurrentElementSymbology;

            int elementTypeId = annotationDefinition.ElementTypeID;
            IDomainElementManager elementManager = DomainElementManager(elementTypeId);

            // The list manager takes these ids by ref and may replace them; the result is written
            // back to the definition below.
            HmIDCollection existingIDs = annotationDefinition.SelectedElementIDs;

            ((ElementSymbologyAnnotationDefinitionManager)ListManager)
                .RefreshAnnotation(CurrentProject, annotationDefinition, ref existingIDs,
                    FeatureAnnotationManager, elementManager);

            annotationDefinition.SelectedElementIDs = existingIDs;
        }
        
        public void RemoveAnnotation()
        {
            ElementSymbologyAnnotationDefinition annotationDefinition =
                (ElementSymbologyAnnotationDefinition)CurrentElementSymbology;

            // Does nothing when the current symbology is null; a current symbology of another type
            // fails at the cast above.
            if (annotationDefinition != null)
                FeatureAnnotationManager.RemoveAnnotation(CurrentProject, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID);
        }

        /// <summary>
        /// Same removal for a definition given by the caller instead of the current one.
        /// </summary>
        public void RemoveAnnotation(ElementSymbologyAnnotationDefinition annotationDefinition)
        {
            if (annotationDefinition != null)
                FeatureAnnotationManager.RemoveAnnotation(CurrentProject, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID);
        }

        public void UpdateAnnotationOffset()
        {
            ElementSymbologyAnnotationDefinition annotationDefinition =
                (ElementSymbologyAnnotationDefinition)CurrentElementSymbology;

            // Sends the definition's InitialOffset. The current symbology must be a non-null
            // annotation definition.
            FeatureAnnotationManager.UpdateAnnotation(CurrentProject, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID, annotationDefinition.InitialOffset);
        }

        public void UpdateAnnotationHeight()
        {
            ElementSymbologyAnnotationDefinition annotationDefinition =
                (ElementSymbologyAnnotationDefinition)CurrentElementSymbology;

            // Sends HeightMultiplier through the same UpdateAnnotation call used for the offset.
            // The same precondition holds.
            FeatureAnnotationManager.UpdateAnnotation(CurrentProject, annotationDefinition.AnnotationID, annotationDefinition.ElementTypeID, annotationDefinition.HeightMultiplier);
        }

        public void CaptureManagerState()
        {
            MemoryStream memoryStream = new MemoryStream();
            // A null encoding makes XmlTextWriter write UTF-8 without an encoding attribute in the
            // declaration.
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, null);
            xmlWriter.Formatting = Formatting.Indented;
            XmlStorageWriteStream writeStream = new XmlStorageWriteStream(null, xmlWriter);

            ((ElementSymbologyAnnotationDefinitionManager)ListManager).Write(writeStream);

            // Closing flushes the writer into the memory stream; MemoryStream.ToArray still
            // returns the data after the stream is closed.
            xmlWriter.Close();

            m_capturedBytes = memoryStream.ToArray();
            // The position is kept apart from the XML so RestoreManagerState can put the selection
            // back.
            m_CapturedPosition = ((ElementSymbologyAnnotationDefinitionManager)ListManager).Position;
        }

        public void RestoreManagerState()
        {
            MemoryStream memoryStream = new MemoryStream(m_capturedBytes);
            memoryStream.Seek(0, SeekOrigin.Begin);
            XmlTextReader xmlReader = new XmlTextReader(memoryStream);
            // With a null resolver, the reader does not fetch external resources named in the XML.
            xmlReader.XmlResolver = null;

            XmlStorageReadStream readStream = new XmlStorageReadStream(null, xmlReader);

            ElementSymbologyAnnotationDefinitionManager manager = ListManager
                as ElementSymbologyAnnotationDefinitionManager;

            // Reads the snapshot with the manager's own current Version, which assumes the bytes
            // were written by the same manager.
            manager.Read(readStream, manager.Version);

            xmlReader.Close();

            // Clears the snapshot, so a second restore needs a new capture first.
            m_capturedBytes = null;

            ((ElementSymbologyAnnotationDefinitionManager)ListManager).Position = m_CapturedPosition;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Overriden to avoid casting errors.
        /// </summary>
        public override int ElementTypeID
        {
            get
            {
                // Always 0 for this model, whatever definition is current.
                return 0;
            }
        }

        public bool SupportsBoxedAnnotation
        {
		    get {
                // Boxed annotation needs platform support and an element shape other than None or
                // Polyline. For example, a polygon element type gives true, and a polyline gives
                // false.
                bool boxedSupportedByPlatorm = FeatureAnnotationManager.HasSupportForBoxedAnnotation;

				if ( boxedSupportedByPlatorm )
			    {
				    // Uses the definition at the model's position in the list manager, not
				    // CurrentElementSymbology.
				    ElementSymbologyAnnotationDefinition annotationDefinition = 
					    (ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)(this.ListManager)).ElementAt( position );

				    int elementTypeID = annotationDefinition.ElementTypeID;
				    DomainElementShapeType elementTypeShape = 
					    DomainElementManager( elementTypeID ).DomainElementType().DomainElementShapeType();

				    if ( elementTypeShape != DomainElementShapeType.None &&
					     elementTypeShape != DomainElementShapeType.Polyline )
				    {
					    return true;
				    }
			    }
			    
			    return false;
            }
        }

        public void AddFieldForFreeFormAnnotation(IField field, IFieldDefinition freeFormAnnotationFieldDefinition, int cursorPosition)
        {
            // The free-form definition must bind to a string value, because it is cast to string
            // below.
            IBindingFieldDefinition fieldDef = (IBindingFieldDefinition)freeFormAnnotationFieldDefinition;
            string currentValueText = (string)fieldDef.Value;

            // Builds the enclosed token for the field name, the text that a free-form template
            // uses to refer to a field.
            string fieldText = FreeFormFieldFormatter.EnclosedFreeFormTextForField(field.Name);
            
            // Unitized fields get a second enclosed token, built from a localized text entry,
            // placed after a space and used for the display unit label.
            if ( field is IUnitizedField )
                fieldText = fieldText + " " + FreeFormFieldFormatter.EnclosedFreeFormTextForField(TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"]);

            string newValue = currentValueText;
            // string.Insert requires cursorPosition to be from 0 to the text length. For example,
            // with "abc" and position 0, the tokens go in front of "abc".
            newValue = newValue.Insert(cursorPosition, fieldText);

            fieldDef.Value = newValue;
        }

        /// <summary>
        /// Sets whether to filter the available fields by the active solver type.
        /// </summary>
        public bool FilterFieldsByActiveSolver
        {
            set 
            { 
                m_boolFilterFieldsByActiveSolver = value;
                // Dropping the cached list forces the next AvailableFields call to rebuild it with
                // the new filter. That call also prepends the free-form entry again.
                m_AvailableFields = null;
            }

            get { return m_boolFilterFieldsByActiveSolver; }
        }
        #endregion

        #region Initialize Field Definitions
        protected override void InitializeEvents()
        {
            base.InitializeEvents ();

            // True for the property grid subclass. There, edits to the seven listed fields only
            // mark the model dirty.
            if (this is IPropertyGridEditorModel)
            {
                // set event
                ((DomainFieldDefinition)FieldDefinitionNamed( "Prefix" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
                ((DomainFieldDefinition)FieldDefinitionNamed( "Suffix" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
                ((DomainFieldDefinition)FieldDefinitionNamed( "HeightMultiplier" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
                ((DomainFieldDefinition)FieldDefinitionNamed( "HorizontalOffset" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
                ((DomainFieldDefinition)FieldDefinitionNamed( "VerticalOffset" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
                ((DomainFieldDefinition)FieldDefinitionNamed("SelectionSet")).ValueSet += new System.EventHandler(this.FieldDefinition_ValueSet);
                ((DomainFieldDefinition)FieldDefinitionNamed( "FreeFormText" )).ValueSet += new EventHandler( FieldDefinition_ValueSet );
            }
            else
            {
                ((DomainFieldDefinition)FieldDefinitionNamed( "HeightMultiplier" )).ValueSet +=
                    new EventHandler( FieldDefinition_ValueChangedRefreshUI );
            }
        }
		
        protected override void InitializeFieldDefinitions()
        {
            // The order of the additions below, after the base definitions, fixes the indexes that
            // the property grid subclass reads from FieldDefinitions.
            base.InitializeFieldDefinitions();

            FieldDefinitions.Add( NewHorizontalOffsetFieldDefinition() );
            FieldDefinitions.Add( NewVerticalOffsetFieldDefinition() );
            FieldDefinitions.Add( NewHeightMultiplierFieldDefinition() );
            FieldDefinitions.Add( NewPrefixFieldDefinition() );
            FieldDefinitions.Add( NewSuffixFieldDefinition() );
            
            IFieldDefinition freeFormTextField = NewFreeFormTextFieldDefinition();
            // Both free-form text definitions are read-only and offer an extra edit command
            // instead. The command runs EditFreeFormText, which has no body here.
            freeFormTextField.ExtraEditCommands.Add( new CommandItem(TextManager.Current[ "EditFreeFormText" ], new SimpleCommand( EditFreeFormText )) );
            ((FieldDefinitionBase)freeFormTextField).ReadOnly = true;
            FieldDefinitions.Add( freeFormTextField );

            freeFormTextField = NewFreeFormTextWithReturnsFieldDefinition();
            freeFormTextField.ExtraEditCommands.Add( new CommandItem(TextManager.Current[ "EditFreeFormText" ], new SimpleCommand( EditFreeFormText )) );
            ((FieldDefinitionBase)freeFormTextField).ReadOnly = true;
            FieldDefinitions.Add(freeFormTextField);
            
            FieldDefinitions.Add( NewIsBoxedFieldDefinition() );
        }

        protected IFieldDefinition NewHorizontalOffsetFieldDefinition()
        {
            IField field = FieldNamed( "HorizontalOffset" );

            // The horizontal offset defaults to 0 and is formatted as a length.
            return new UnitizedDomainFieldDefinition(
                this, field,
                field.Name,
                0,
                NumericPresentationManager[ "length" ] );
        }

        protected IFieldDefinition NewVerticalOffsetFieldDefinition()
        {
            IField field = FieldNamed( "VerticalOffset" );
            // Unlike the horizontal offset, the vertical offset takes its default from the field's
            // own DefaultValue.
            return new UnitizedDomainFieldDefinition(
                this, field,
                field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[ "length" ] );
        }

        protected IFieldDefinition NewHeightMultiplierFieldDefinition()
        {
            IField field = FieldNamed( "HeightMultiplier" );
            // The height multiplier defaults to 1 and uses the coefficient formatter, not the
            // length formatter.
            return new UnitizedDomainFieldDefinition(
                this, field,
                field.Name,
                1,
                NumericPresentationManager[ "coefficient" ] );
        }

        protected IFieldDefinition NewPrefixFieldDefinition()
        {
            IField field = FieldNamed( "Prefix" );
            // Prefix, suffix and both free-form texts are plain definitions defaulting to an empty
            // string; IsBoxed defaults to false.
            return new DomainFieldDefinition(
                this, field,
                field.Name,
                string.Empty );
        }

        protected IFieldDefinition NewSuffixFieldDefinition()
        {
            IField field = FieldNamed( "Suffix" );
            return new DomainFieldDefinition(
                this, field,
                field.Name,
                string.Empty );
        }

        protected IFieldDefinition NewFreeFormTextFieldDefinition()
        {
            IField field = FieldNamed( "FreeFormText" );
            return new DomainFieldDefinition(
                this, field,
                field.Name,
                string.Empty );
        }

        protected IFieldDefinition NewFreeFormTextWithReturnsFieldDefinition()
        {
            IField field = FieldNamed("FreeFormTextWithReturns");
            return new DomainFieldDefinition(
                this, field,
                field.Name,
                string.Empty);
        }

        protected IFieldDefinition NewIsBoxedFieldDefinition()
        {
            IField field = FieldNamed( "IsBoxed" );
            return new DomainFieldDefinition(
                this, field,
                field.Name,
                false );
        }

        protected override FieldCollection FilterAvailableFields(FieldCollection aOriginalFieldCollection)
        {
            // Only Boolean, Integer, LongText, Real, Text, Collection and Geometry fields are
            // kept. For other types, continue inside the switch skips to the next loop pass, so
            // the Add is never reached.
            int originalCount = aOriginalFieldCollection.Count;
                    
            FieldCollection filteredFields = new FieldCollection(originalCount);

            for (int i = 0; i < originalCount; i++)
            {
                switch (aOriginalFieldCollection[i].FieldDataType)
                {
                    case FieldDataType.Boolean:
                    case FieldDataType.Integer:
                    case FieldDataType.LongText:
                    case FieldDataType.Real:
                    // fall to next
                    case FieldDataType.Text:
                    case FieldDataType.Collection:
                    // fall to next
                    case FieldDataType.Geometry:
                        break;
                    // all other FieldDataTypes aren't supported
                    default:
                        continue;
                }
                
                filteredFields.Add(aOriginalFieldCollection[i]);
            }

            // per line flex solver can filter available field names
            if (FlexTableLibrary.SupportsFieldFiltering(CurrentProject.DomainDataSet) 
                && FilterFieldsByActiveSolver && FieldDefinitionNamed("FieldName") != null)
            {
                IDomainDataSet dataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
                string solverType = FlexTableLibrary.GetActiveNumericalEngineName(dataSet, dataSet.ScenarioManager.ActiveScenarioID);
                filteredFields = FieldLibrary.FilterFieldsByNumericalEngineType(filteredFields, solverType);
                
                // if current fieldName no longer exists, add to the list anyway.
                var fieldDef = (ChoiceDomainFieldDefinition)FieldDefinitionNamed("FieldName");
                var fieldName = ((FieldNameProperties)fieldDef.Value).Name;
                // Empty names and names starting with "#" are never put back, even if the solver
                // filter removed them.
                if (!string.IsNullOrEmpty(fieldName) && !fieldName.StartsWith("#"))
                {
                    bool found = false;
                    for (var i = 0; i < filteredFields.Count; ++i)
                    {
                        if (filteredFields[i].Name == fieldName)
                        {
                            found = true;
                            break;
                        }
                    }

                    // A name that the solver filter dropped is put back as
                    // SelectedDomainElementField, when that is non-null, so the current choice
                    // stays selectable.
                    if (!found && SelectedDomainElementField != null) 
                    {
                        filteredFields.Add(SelectedDomainElementField);
                    }
                }
            }

            return filteredFields;
        }

        /// <summary>
        /// For Freeform annotation, always add freeform text field to Available fields.
        /// </summary>
        /// <param name="fielddef"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        protected override IList AvailableFields(IFieldDefinition fielddef, int position)
        {
            // Whether a cached list exists is checked before the base call, because that call may
            // fill the cache.
            bool addFreeFormTextField = m_AvailableFields == null;
            IList fields = base.AvailableFields(fielddef, position);

            if (addFreeFormTextField)
            {
                IField freeformTextField = new FreeFormTextField();
                // The free-form text pseudo-field is inserted at the front only when no cached
                // list existed before this call.
                fields.Insert(0, new GenericFieldNameProperties(freeformTextField.Name, freeformTextField.Label, freeformTextField.FieldDataType));
            }

            return fields;
        }

        IListManager FilteredListManager(IListManager listManager, int position, out int filteredPosition, out int elementTypeID, out ArrayList positionMap)
        {
            filteredPosition = 0;
            positionMap = new ArrayList();
            // The definition at position is the reference for grouping; a definition whose type is
            // not annotation fails at this cast.
            ElementSymbologyAnnotationDefinition symbologyDefinition = (ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)listManager).ElementAt(position);

            elementTypeID = symbologyDefinition.ElementTypeID;

            // The new manager is sized to the source count and never holds more entries than that.
            ElementSymbologyAnnotationDefinitionManager filteredListManager = 
                new ElementSymbologyAnnotationDefinitionManager(ListManager.Count, new SymbologyDefinitionsManager());

            IDomainElementManager elementManager = DomainElementManager(elementTypeID);

	        for (int index = 0; index < listManager.Count; ++index)
            {
                ElementSymbologyAnnotationDefinition symbologyDefinitionFromSource = (ElementSymbologyAnnotationDefinition)((ElementSymbologyAnnotationDefinitionManager)listManager).ElementAt(index);

                // A definition is kept when it shares the element type, parent element id and
                // parent element type with the reference. The reference always matches itself, so
                // the result is never empty.
                if (elementTypeID == symbologyDefinitionFromSource.ElementTypeID && 
                    symbologyDefinition.ParentElementID == symbologyDefinitionFromSource.ParentElementID &&
                    symbologyDefinition.ParentElementType == symbologyDefinitionFromSource.ParentElementType)
                {
                    // Only the properties assigned below are copied; anything else on the new
                    // entry keeps the value that Add gave it.
                    int newIndexInFilteredManager = filteredListManager.Add();
                    ElementSymbologyAnnotationDefinition newSymbologyDefintion = (ElementSymbologyAnnotationDefinition)filteredListManager.ElementAt(newIndexInFilteredManager);
                    newSymbologyDefintion.ElementTypeID = symbologyDefinitionFromSource.ElementTypeID;
                    newSymbologyDefintion.FieldName = symbologyDefinitionFromSource.FieldName;
                    newSymbologyDefintion.HeightMultiplier = symbologyDefinitionFromSource.HeightMultiplier;
                    newSymbologyDefintion.HorizontalOffset = symbologyDefinitionFromSource.HorizontalOffset;
                    newSymbologyDefintion.Label = symbologyDefinitionFromSource.Label;
                    newSymbologyDefintion.VerticalOffset = symbologyDefinitionFromSource.VerticalOffset;
                    // Existing annotated ids are copied into the entry's own collection instead of
                    // sharing the source collection.
                    newSymbologyDefintion.ExistingAnnotatedElementIDs.Clear();
					newSymbologyDefintion.ExistingAnnotatedElementIDs.AddRange(symbologyDefinitionFromSource.ExistingAnnotatedElementIDs); 

                    // positionMap[k] holds the source index of subset entry k. For example, if
                    // source entries 0 and 2 match, the map is [0, 2], and a reference at position
                    // 2 gives filteredPosition 1.
                    positionMap.Add(index);

                    if (symbologyDefinition.ID == symbologyDefinitionFromSource.ID)
                    {
                        filteredPosition = newIndexInFilteredManager;
                    }
                }
            }

            return filteredListManager;
        }
        #endregion

        private void EditFreeFormText()
        {
        }

        private void FieldDefinition_ValueSet(object sender, EventArgs e)
        {
            // Marks the model dirty; values are committed later by whoever commits the model.
            MakeDirty();
        }

        private void FieldDefinition_ValueChangedRefreshUI(object sender, EventArgs e)
        {
            // Skips the call when it was raised by the commit's own ValueSet events.
            if (!m_boolCommit)
            {
                try
                {
                    m_boolCommit = true;

                    Commit();

                    if (RefreshUI != null)
                        RefreshUI(sender, e);
                }
                finally
                {
                    // Resets in finally, so an exception from Commit or a RefreshUI handler leaves
                    // the guard clear.
                    m_boolCommit = false;
                }
            }
        }
    }
}
