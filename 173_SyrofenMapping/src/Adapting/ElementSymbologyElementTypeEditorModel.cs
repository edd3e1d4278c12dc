/*
 * Base for per-element-type symbology editors, whose items can be edited but not added or removed.
 * Besides the Label it adds a default color and, when the feature manager supports various drawing
 * styles, display style and zoom-visibility definitions. For models that also implement
 * IPropertyGridEditorModel an ItemsChanged handler pushes edits to the feature annotation manager:
 * a DefaultColor write flagged by HandleValueSet triggers RefreshColorCoding, then each changed
 * item's zoom settings are sent for the active symbology definition and the project is marked
 * dirty.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public abstract class ElementSymbologyElementTypeEditorModel : ElementSymbologyEditorModel
    {
        #region Member Variables
        /// <summary>
        /// Set when DefaultColor is written and cleared after the next ItemsChanged handler
        /// recolors, so recoloring happens once per item change instead of on every value write.
        /// </summary>
        private bool m_defaultColorChanged;
        #endregion Member Variables

        #region Construction
        public ElementSymbologyElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
            : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {
            // Runs after the base constructor has already called InitializeFieldDefinitions and
            // InitializeEvents.
            m_defaultColorChanged = false;
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// For the item at Position: for each symbology definition in use it reapplies that
        /// definition's default color for the element type, then for each pair in use it has the
        /// color-coding manager refresh with the default color of the pair's definition; Position
        /// must point to a valid item.
        /// </summary>
        public void RefreshColorCoding()
        {
            ElementSymbologyElementTypeManager manager = (ElementSymbologyElementTypeManager)ListManager;
            ElementSymbologyElementType symbology = (ElementSymbologyElementType)manager.ElementAt(Position);
            int elementTypeID = symbology.ElementTypeID;
            IDomainElementManager domainManager = DomainElementManager(elementTypeID);
            int[] symbologyDefinitionIDs;
            FeatureAnnotationManager.GetSymbologyDefinitionsInUse((IMappingProject)CurrentProject, out symbologyDefinitionIDs);

            // Each in-use definition gets its own default color lookup, so the same element type
            // can get different colors per definition.
            for (int i = 0; i < symbologyDefinitionIDs.Length; i++)
            {
                int index = ElementSymbologyManagerCollection.GetDefaultColor(elementTypeID, symbologyDefinitionIDs[i]);
                FeatureAnnotationManager.UpdateElementTypeColor(CurrentProject, symbologyDefinitionIDs[i], elementTypeID, index);
            }

            GenericPair<int,int>[] scenarioSymbologyDefinitionPairs;
            FeatureAnnotationManager.GetScenarioSymbologyDefinitionPairsInUse((IMappingProject)CurrentProject, out scenarioSymbologyDefinitionPairs);

            for(int i = 0; i < scenarioSymbologyDefinitionPairs.Length; i++)
            {
                // Second is used as the symbology definition id for the default color lookup, and
                // First and Second are both passed on to RefreshColorCoding.
                int index = ElementSymbologyManagerCollection.GetDefaultColor(elementTypeID, scenarioSymbologyDefinitionPairs[i].Second);
                ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(
                    CurrentProject, elementTypeID, FeatureAnnotationManager, domainManager, index, scenarioSymbologyDefinitionPairs[i].First, scenarioSymbologyDefinitionPairs[i].Second);
            }
            
        }
        #endregion Public Methods

        #region Public Properties
        /// <summary>
        /// Indicates whether or not Editing is permitted.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates whether or not New items are permitted.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether or not item Removal is permitted.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        #endregion Public Properties

        #region Protected Methods
        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            // Other models never subscribe, so only property-grid models push color and zoom
            // changes from this handler.
            if (this is IPropertyGridEditorModel)
            {
                ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyElementTypeEditorModel_ItemsChanged);
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            FieldDefinitions.Add(NewDefaultColorFieldDefinition());
            // The zoom definitions exist only with drawing-style support, but the ItemsChanged
            // handler reads the zoom fields through FieldNamed regardless, so the list manager
            // must support those fields.
            if( FeatureAnnotationManager.HasSupportForVariousDrawingStyles )
            {
                FieldDefinitions.Add(NewDisplayStyleFieldDefinition());
                FieldDefinitions.Add(NewZoomDependentVisibilityEnabledFieldDefinition());
                FieldDefinitions.Add(NewMinimumZoomThresholdFieldDefinition());
                FieldDefinitions.Add(NewMaximumZoomThresholdFieldDefinition());
                FieldDefinitions.Add(NewApplyZoomThresholdToLayerSymbolFieldDefinition());
                FieldDefinitions.Add(NewApplyZoomThresholdToDecorationsFieldDefinition());
                FieldDefinitions.Add(NewApplyZoomThresholdToAnnotationFieldDefinition());
            }
        }
        #endregion Protected Methods

        #region Protected Methods

        protected IFieldDefinition NewDefaultColorFieldDefinition()
        {
            IField field = FieldNamed("DefaultColor");
            return new ColorDomainFieldDefinition(this, field, field.Name, "");
        }

        protected IFieldDefinition NewDisplayStyleFieldDefinition()
        {
            IField field = FieldNamed("DisplayStyle");
            ChoiceDomainFieldDefinition result = new ChoiceDomainFieldDefinition(this, field, field.Name, 1);
            ArrayList choices = new ArrayList();
            // Each choice pairs localized display text with its SymbolStyle value.
            choices.Add (new Pair(TextManager.Current["hma.ElementSymbologyElementSymbolStyleCAD"], SymbolStyle.CAD));
            choices.Add(new Pair(TextManager.Current["hma.ElementSymbologyElementSymbolStyleGIS"], SymbolStyle.GIS));
            result.Choices = choices;
            result.ChoiceDisplayMember = "Key";
            result.ChoiceValueMember = "Value";
            
            return result;
        }

        protected IFieldDefinition NewZoomDependentVisibilityEnabledFieldDefinition()
        {
            IField field = FieldNamed("ZoomDependentVisibilityEnabled");
            return new DomainFieldDefinition(this, field, field.Name, false);
        }

        protected IFieldDefinition NewMinimumZoomThresholdFieldDefinition()
        {
            IField field = FieldNamed("MinimumZoomThreshold");
            // Both thresholds are shown with the "percent" numeric presentation.
            return new UnitizedDomainFieldDefinition(this, field, field.Name, String.Empty, NumericPresentationManager["percent"]);
        }

        protected IFieldDefinition NewMaximumZoomThresholdFieldDefinition()
        {
            IField field = FieldNamed("MaximumZoomThreshold");
            return new UnitizedDomainFieldDefinition(this, field, field.Name, String.Empty, NumericPresentationManager["percent"]);
        }

        protected IFieldDefinition NewApplyZoomThresholdToLayerSymbolFieldDefinition()
        {
            IField field = FieldNamed("ApplyZoomThresholdToLayerSymbol");
            // The three apply flags default to true.
            return new DomainFieldDefinition(this, field, field.Name, true);
        }

        protected IFieldDefinition NewApplyZoomThresholdToDecorationsFieldDefinition()
        {
            IField field = FieldNamed("ApplyZoomThresholdToDecorations");
            return new DomainFieldDefinition(this, field, field.Name, true);
        }

        protected IFieldDefinition NewApplyZoomThresholdToAnnotationFieldDefinition()
        {
            IField field = FieldNamed("ApplyZoomThresholdToAnnotation");
            return new DomainFieldDefinition(this, field, field.Name, true);
        }
        #endregion Protected Methods

        #region Helper Methods

        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            // The base handling runs first; only then is the color change flagged.
            base.HandleValueSet(afielddefinitionbase);

            string fieldName = afielddefinitionbase.Name;
            // Only DefaultColor sets the flag; other field writes don't cause recoloring.
            if (fieldName == "DefaultColor")
            {
                m_defaultColorChanged = true;
            }
        }

        protected virtual void ElementSymbologyElementTypeEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Recoloring uses Position, not the changed indices, so only the item at Position is
            // recolored.
            if (m_defaultColorChanged)
            {
                RefreshColorCoding();
                m_defaultColorChanged = false;
            }

           
            // Read once, so every changed item is updated under the same active symbology
            // definition.
            int symbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

            for (int x = 0, count = e.ItemIndices.Count; x < count; x++)
            {
                // get the element symbology element
                int index = (int)e.ItemIndices[x];
                // Items that are not element-type symbologies are skipped.
                ElementSymbologyElementType elementsymbology = ((IElementListManager)ListManager).ElementAt(index) as ElementSymbologyElementType;

                if (elementsymbology != null)
                {
                    int ElementTypeID = elementsymbology.ElementTypeID;

                    // get the new values
                    bool zoomDependentVisibilityEnabled =
                        (bool)FieldNamed("ZoomDependentVisibilityEnabled").GetValue(index);

                    // Values are read from the list manager's fields at the changed index, not
                    // from the editor's definitions; the casts throw if the stored values are not
                    // bool or double.
                    double minimumZoomThreshold =
                        (double)FieldNamed("MinimumZoomThreshold").GetValue(index);

                    double maximumZoomThreshold =
                        (double)FieldNamed("MaximumZoomThreshold").GetValue(index);

                    // When zoom visibility is disabled all three flags become false whatever is
                    // stored; for example, disabled with ApplyZoomThresholdToDecorations stored as
                    // true still sends false for decorations.
                    bool applyZoomThresholdToLayerSymbol = zoomDependentVisibilityEnabled; 
                    bool applyZoomThresholdToDecorations = zoomDependentVisibilityEnabled;
                    bool applyZoomThresholdToAnnotation = zoomDependentVisibilityEnabled;

                    if( zoomDependentVisibilityEnabled )
                    {
                        applyZoomThresholdToLayerSymbol = (bool)FieldNamed ("ApplyZoomThresholdToLayerSymbol").GetValue(index);
                        applyZoomThresholdToDecorations = (bool)FieldNamed ("ApplyZoomThresholdToDecorations").GetValue(index);
                        applyZoomThresholdToAnnotation  = (bool)FieldNamed ("ApplyZoomThresholdToAnnotation").GetValue(index);
                    }

                    //
                    // Call into the annotation manager to process the update
                    //
                    FeatureAnnotationManager.UpdateZoomDependentVisibility( CurrentProject,
                                                                            symbologyDefinitionID,
                                                                            ElementTypeID,
                                                                            applyZoomThresholdToLayerSymbol,
                                                                            minimumZoomThreshold,
                                                                            maximumZoomThreshold );
                    
                    // The same minimum and maximum thresholds go to the layer symbol, decorations
                    // and annotation; only the per-target on/off flag differs.
                    FeatureAnnotationManager.UpdateSubObjectZoomDependentVisibility( CurrentProject,
                                                                        symbologyDefinitionID,
                                                                        ElementTypeID,
                                                                        SubDrawingObject.AllDecorations,
                                                                        applyZoomThresholdToDecorations,
                                                                        minimumZoomThreshold,
                                                                        maximumZoomThreshold);
                    
                    FeatureAnnotationManager.UpdateSubObjectZoomDependentVisibility (CurrentProject,
                                                                        symbologyDefinitionID,
                                                                        ElementTypeID,
                                                                        SubDrawingObject.Annotation,
                                                                        applyZoomThresholdToAnnotation,
                                                                        minimumZoomThreshold,
                                                                        maximumZoomThreshold);
                }
            }
            // Runs once after the loop, even when no changed item was an element-type symbology.
            MakeDirty();
        }
        #endregion Helper Methods
    }
}
