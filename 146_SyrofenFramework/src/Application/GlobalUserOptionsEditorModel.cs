/*
 * Describes the editable global user options as three editor models in an inheritance chain. Each
 * model binds named properties of the edited options object to field definitions and lists the
 * same names in ElementProperties. Each subclass calls its base first in
 * InitializeFieldDefinitions and in ElementProperties, then appends its own entries. As a result,
 * the general options come first, then the domain options, then the graphical ones. The graphical
 * model also configures one choice field, fed by a callback, and supplies its own undoable modify
 * action that carries an application event channel.
 */
using System;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Edits a single GlobalUserOptionsBase element through ten fields: BackupLevels, ReadOnlyBack,
    /// ReadOnlyFore, RecentDocumentsMax, RecentFilesVisible, ShowStatusPane, WindowBack,
    /// WindowFore, WelcomePage and ExternalToolsVisible.
    /// </summary>
    public class GlobalUserOptionsEditorModel : SingleElementEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Hands the fixed model name "GlobalUserOptions" and the options object to the base class;
        /// the field bindings below reach that object through Element.
        /// </summary>
        public GlobalUserOptionsEditorModel( GlobalUserOptionsBase aglobaluseroptions)
            :base("GlobalUserOptions", aglobaluseroptions)
        {            
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Every block follows the same three steps. It builds a DisconnectedAttributeDefinition
        /// from a name, a value type, Unit.None, an optional validator, a label key and a default.
        /// It wraps that in an ObjectAttributeModel bound to the property of Element with the same
        /// name, then turns it into a FieldDefinition appended to FieldDefinitions. The order of
        /// the Add calls is the order of the fields.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The three locals are reassigned by each block, so a block must finish its Add before
            // the next block overwrites them.
            IAttributeDefinition adef = null;
            IField modelField = null;
            FieldDefinition field = null;

            // BackupLevels
            adef = new DisconnectedAttributeDefinition("BackupLevels", typeof(int), null, Unit.None, GlobalUserOptionsBase.BackupLevelsValidater,
                                                            "backupLevels", null, null, 0);
            // Only this field and RecentDocumentsMax carry a validator among the ten general
            // options; the rest pass null and accept any value of their type.
            modelField = new ObjectAttributeModel(adef, Element, "BackupLevels");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // ReadOnlyBack
            adef = new DisconnectedAttributeDefinition("ReadOnlyBack", typeof(int), null, Unit.None, null,
                                                            "readOnlyBack", null, null, 0);
            modelField = new ObjectAttributeModel(adef, Element, "ReadOnlyBack");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // ReadOnlyFore
            adef = new DisconnectedAttributeDefinition("ReadOnlyFore", typeof(int), null, Unit.None, null,
                                                            "readOnlyFore", null, null, 0);
            modelField = new ObjectAttributeModel(adef, Element, "ReadOnlyFore");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // RecentDocumentsMax
            adef = new DisconnectedAttributeDefinition("RecentDocumentsMax", typeof(int), null, Unit.None, RecentDocumentsListManager.RecentFilesMaxValidater,
                                                            "recentDocumentsMax", null, null, 0);
            // The limit check for this value comes from RecentDocumentsListManager rather than
            // from the options class, so the editor enforces whatever bound that manager defines.
            modelField = new ObjectAttributeModel(adef, Element, "RecentDocumentsMax");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // RecentFilesVisible
            adef = new DisconnectedAttributeDefinition("RecentFilesVisible", typeof(bool), null, Unit.None, null,
                                                            "recentFilesVisible", null, null, 0);
            modelField = new ObjectAttributeModel(adef, Element, "RecentFilesVisible");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // ShowStatusPane
            adef = new DisconnectedAttributeDefinition("ShowStatusPane", typeof(bool), null, Unit.None, null,
                                                            "showStatusPane", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "ShowStatusPane");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // WindowBack
            adef = new DisconnectedAttributeDefinition("WindowBack", typeof(int), null, Unit.None, null,
                                                            "windowBack", null, null, 0);
            modelField = new ObjectAttributeModel(adef, Element, "WindowBack");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // WindowFore
            adef = new DisconnectedAttributeDefinition("WindowFore", typeof(int), null, Unit.None, null,
                                                            "windowFore", null, null, 0);
            modelField = new ObjectAttributeModel(adef, Element, "WindowFore");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // WelcomePage
            adef = new DisconnectedAttributeDefinition("WelcomePage", typeof(bool), null, Unit.None, null,
                                                            "welcomePage", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "WelcomePage");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);


            // ExternalToolsVisible
            adef = new DisconnectedAttributeDefinition("ExternalToolsVisible", typeof(bool), null, Unit.None, null,
                                                            "externalToolsVisible", null, null, 0);
            // ExternalToolsVisible is the last general field here and the last name in
            // ElementProperties below; subclasses append after it.
            modelField = new ObjectAttributeModel(adef, Element, "ExternalToolsVisible");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

        }
        #endregion

        #region Overrides



        /// <summary>
        /// Builds a new array on every call, holding the same ten names in the same order as the
        /// fields above. Subclasses copy this array and append to it, so a property added to one
        /// list but not the other would leave the field list and the property list out of step.
        /// </summary>
        protected override string[] ElementProperties
        {
            get 
            {
                return new string[]{"BackupLevels", "ReadOnlyBack", "ReadOnlyFore", "RecentDocumentsMax", "RecentFilesVisible", "ShowStatusPane", "WindowBack", "WindowFore", "WelcomePage", "ExternalToolsVisible"};
            }
        }
        #endregion
    }

    /// <summary>
    /// Adds two domain options, OpensBetweenCompactPromptEnabled and OpensBetweenCompactPrompt, to
    /// the general ones.
    /// </summary>
    public class DomainGlobalUserOptionsEditorModel : GlobalUserOptionsEditorModel
    {
        #region Constructors

        /// <summary>
        /// Takes a DomainGlobalUserOptions, so the element being edited always has the two extra
        /// properties bound below.
        /// </summary>
        public DomainGlobalUserOptionsEditorModel(DomainGlobalUserOptions aglobaluseroptions)
            : base( aglobaluseroptions )
        {
        }
        #endregion

        #region Overrides

        protected override void InitializeFieldDefinitions()
        {
            // Runs first so the ten general fields precede the two domain fields in
            // FieldDefinitions.
            base.InitializeFieldDefinitions();

            IAttributeDefinition adef = null;
            IField modelField = null;
            FieldDefinition field = null;

            // OpensBetweenCompactPromptEnabled
            adef = new DisconnectedAttributeDefinition("OpensBetweenCompactPromptEnabled", typeof(bool), null, Unit.None, null, 
                                                            "opensBetweenCompactPromptEnabled", null, null, 0);
            // This property is bound as a field and is listed in ElementProperties below, so
            // it is part of the captured property maps.
            modelField = new ObjectAttributeModel(adef, Element, "OpensBetweenCompactPromptEnabled");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // OpensBetweenCompactPrompt
            adef = new DisconnectedAttributeDefinition("OpensBetweenCompactPrompt", typeof(int), null, Unit.None, DomainGlobalUserOptions.OpensBetweenCompactPromptValidater, 
                                                            "opensBetweenCompactPrompt", null, null, true);
            // The prompt count is checked by
            // DomainGlobalUserOptions.OpensBetweenCompactPromptValidater, while the Enabled flag
            // above is a separate bool field with no validator.
            modelField = new ObjectAttributeModel(adef, Element, "OpensBetweenCompactPrompt");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);
        }


        protected override string[] ElementProperties
        {
            get 
            {
                // Copies the base names into an ArrayList and appends two, giving 10 + 2 = 12
                // names. ToArray(typeof(string)) returns a real string array, which is what makes
                // the string[] cast valid.
                ArrayList props = new ArrayList(base.ElementProperties);
                props.Add( "OpensBetweenCompactPromptEnabled");
                props.Add( "OpensBetweenCompactPrompt");
                return (string[])props.ToArray(typeof(string));
            }
        }
        #endregion
    }


  
    /// <summary>
    /// The graphical version of the editor model.
    /// </summary>
    public class GraphicalDomainGlobalUserOptionsEditorModel : DomainGlobalUserOptionsEditorModel
    {
        /// <summary>
        /// Set once by the constructor and read only by NewModifyAction.
        /// </summary>
        ApplicationEventChannel m_ApplicationEventChannel;

        /// <summary>
        /// Keeps the event channel so each modify action it creates can carry it.
        /// </summary>
        public GraphicalDomainGlobalUserOptionsEditorModel(GraphicalDomainGlobalUserOptions aglobaluseroptions, ApplicationEventChannel achannel)
            :base( aglobaluseroptions )
        {
            this.m_ApplicationEventChannel = achannel;

        }


        /// <summary>
        /// The chain of base calls yields 10 general, then 2 domain, then the 11 graphical fields
        /// below, 23 in all.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Writes a trace line at Debug1 level before any fields are added.
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "InitializeFieldDef for GraphicalDomainGlobalUserOptionsEditorModel");

            base.InitializeFieldDefinitions();

            IAttributeDefinition adef = null;
            IField modelField = null;
            FieldDefinition field = null;

            // AutoRefresh
            adef = new DisconnectedAttributeDefinition("AutoRefresh", typeof(bool), null, Unit.None, null,
                                                            "autoRefresh", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "AutoRefresh");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // DisplayInactiveTopology
            adef = new DisconnectedAttributeDefinition("DisplayInactiveTopology", typeof(bool), null, Unit.None, null,
                                                            "displayInactiveTopology", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "DisplayInactiveTopology");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // DrawingObjectSelectionColor
            adef = new DisconnectedAttributeDefinition("DrawingObjectSelectionColor", typeof(int), null, Unit.None, null,
                                                            "drawingObjectSelectionColor", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "DrawingObjectSelectionColor");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // DrawingObjectSelectionHandleSizeInPixels
            adef = new DisconnectedAttributeDefinition("DrawingObjectSelectionHandleSizeInPixels", typeof(int), null, Unit.None, GraphicalDomainGlobalUserOptions.DrawingObjectSelectionHandleSizeInPixelsValidater,
                                                            "drawingObjectSelectionHandleSizeInPixels", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "DrawingObjectSelectionHandleSizeInPixels");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // DrawingObjectSelectionSizeMultiplier
            adef = new DisconnectedAttributeDefinition("DrawingObjectSelectionSizeMultiplier", typeof(Double), null, Unit.None, GraphicalDomainGlobalUserOptions.DrawingObjectSelectionSizeMultiplierValidater,
                                                            "drawingObjectSelectionSizeMultiplier", null, null, 1.0);
            // DrawingObjectSelectionSizeMultiplier is the only Double field here, with a default
            // of 1.0, and its range is checked by
            // GraphicalDomainGlobalUserOptions.DrawingObjectSelectionSizeMultiplierValidater.
            modelField = new ObjectAttributeModel(adef, Element, "DrawingObjectSelectionSizeMultiplier");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // InactiveTopologyLineColor
            adef = new DisconnectedAttributeDefinition("InactiveTopologyLineColor", typeof(int), null, Unit.None, null,
                                                            "inactiveTopologyLineColor", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "InactiveTopologyLineColor");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // StickyToolPalette
            adef = new DisconnectedAttributeDefinition("StickyToolPalette", typeof(bool), null, Unit.None, null,
                                                            "stickyToolPalette", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "StickyToolPalette");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // SelectPolygonsByEdge
            adef = new DisconnectedAttributeDefinition("SelectPolygonsByEdge", typeof(bool), null, Unit.None, null,
                                                            "selectPolygonsByEdge", null, null, false);
            modelField = new ObjectAttributeModel(adef, Element, "SelectPolygonsByEdge");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // ZoomExtentsOnOpen
            adef = new DisconnectedAttributeDefinition("ZoomExtentsOnOpen", typeof(bool), null, Unit.None, null,
                                                            "zoomExtentsOnOpen", null, null, true);
            modelField = new ObjectAttributeModel(adef, Element, "ZoomExtentsOnOpen");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);

            // DrawingStyle
            adef = new DisconnectedAttributeDefinition("DrawingStyle", typeof(int), string.Empty, Unit.None,
                ChoiceValidaterFactory.Current.None(), "DrawingStyleLabel", string.Empty, string.Empty, (int)DrawingStyleEnum.ACAD);
            modelField = new ObjectAttributeModel(adef, Element, "DrawingStyle");
            // Created directly as a ChoiceFieldDefinition instead of through NewFieldDefinition so
            // it can be configured as a choice list. The casts that follow depend on this. The
            // display member "Key" shows the translated text and the value member "Value" stores
            // the int of DrawingStyleEnum, matching the entries built by HandleDrawingStylList.
            // PickOnly limits the value to those entries.
            field = new ChoiceFieldDefinition(this, modelField, modelField.Name);
            // Tell the field definition where to get the choices from, and what type they are
            ((ChoiceFieldDefinition)field).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)field).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)field).PickOnly = true; // Allow only choices in the the list
            ((ChoiceFieldDefinition)field).ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(HandleDrawingStylList);
            // Added after its choice settings are in place, so the field is complete when it joins
            // FieldDefinitions.
            FieldDefinitions.Add(field);


            // Allow Partial Redraw
            adef = new DisconnectedAttributeDefinition("AllowPartialRedraw", typeof(bool), null, Unit.None, null,
                                                                "AllowPartialRedrawLabel", null, null, true);
            // AllowPartialRedraw and DrawingStyle are bound as fields and are added to
            // ElementProperties.
            modelField = new ObjectAttributeModel(adef, Element, "AllowPartialRedraw");
            field = FieldDefinition.NewFieldDefinition(this, modelField);
            this.FieldDefinitions.Add(field);
        }


        /// <summary>
        /// Builds an UndoableGlobalUserOptionsModifyAction from four things: the element at
        /// Position, the base's BeforePropertyMap, the after map passed in and the event channel
        /// stored by the constructor.
        /// </summary>
        protected override UndoableDisconnectedElementModifyAction NewModifyAction(PropertyMap apmAfter)
        {
            return new UndoableGlobalUserOptionsModifyAction(ElementAt(Position), BeforePropertyMap, apmAfter, m_ApplicationEventChannel);
        }

        protected override string[] ElementProperties
        {
            get 
            {
                // Same copy-and-append pattern as the domain model: 12 inherited names plus 11
                // graphical ones gives 23, in the same order as the fields.
                ArrayList props = new ArrayList(base.ElementProperties);
                props.Add("AutoRefresh");
                props.Add("DisplayInactiveTopology");
                props.Add("DrawingObjectSelectionColor");
                props.Add("DrawingObjectSelectionHandleSizeInPixels");
                props.Add("DrawingObjectSelectionSizeMultiplier");
                props.Add("InactiveTopologyLineColor");
                props.Add("StickyToolPalette");
                props.Add("SelectPolygonsByEdge");
                props.Add("ZoomExtentsOnOpen");
                props.Add("DrawingStyle");
                props.Add("AllowPartialRedraw");
                return (string[])props.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Callback to handle the choices list and value type.
        /// </summary>
        private IList HandleDrawingStylList( IFieldDefinition fd, int id )
        {
            // Ignores both parameters and builds a fresh list on each call, with GIS first and
            // ACAD second.
            IList list = new ArrayList(2);
            // Each entry pairs a translated label looked up from TextManager with the enum's int
            // value, which is what the field stores.
            list.Add( new DictionaryEntryEx( TextManager.Current["drawingStyle_GIS"], 
                (int)DrawingStyleEnum.GIS, 
                DictionaryEntryExStringType.Key) );
            list.Add( new DictionaryEntryEx( TextManager.Current["drawingStyle_ACAD"], 
                (int)DrawingStyleEnum.ACAD, 
                DictionaryEntryExStringType.Key) );

            return list;
        }
    }

}
