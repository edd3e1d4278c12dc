using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Steema.Components;

namespace Syrofen.StormSewer.Components.PondMaker
{
    /// <summary>
    /// User control allowing the user to manage composite outlet structures, plus select a DesignOutletStructure from
    /// that list. This outlet will be the one used in the PondMaker calculations.
    /// </summary>
    public class PondMakerOutletStructureUserControl : SyrofenUserControl
    {
        #region Constructors

        public PondMakerOutletStructureUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Controls events

        private void m_compositeOutletStructureUserControl_CompositeOutletStructuresChanged(object sender, EventArgs e)
        {
            // The list of structures changed, so the design structure combo is refreshed to pick
            // up added, removed or renamed entries.
            RefreshControlIfVisible(m_fdcOutletStructureForDesign);
        }

        private void m_compositeOutletStructureUserControl_CompositeOutletStructureTreeNodeMenuRequested_1(object aobject, TreeNodeMenuEventArgs e)
        {
            // Scan backwards up the tree until we find a structure node.
	        StructureTreeNodeModelBase structNode = e.Node as StructureTreeNodeModelBase;
	        // The walk climbs while the parent is still a structure node, so it stops at the
	        // topmost structure node and the menu acts on the whole structure even when a child
	        // element was clicked. It assumes the clicked node is itself a structure node; any
	        // other node type leaves structNode null here.
	        while(structNode.Parent is StructureTreeNodeModelBase)
	        {
                structNode = structNode.Parent as StructureTreeNodeModelBase;
	        }
        	
	        // The identifier is unboxed straight to int, so a structure node whose identifier is
	        // not a boxed int throws here.
	        int nStructId = (int)structNode.Identifier;

            // A separator keeps the "make current" item apart from the menu items already added by
            // the composite outlet structure control.
            e.ContextMenu.MenuItems.Add("-");

            TaggedMenuItem mi = new TaggedMenuItem(TextManager.Current["makeOutletStructureCurrent"], 
                    new EventHandler(HandleMakeOutletStructureCurrent));
            // The structure id travels on the menu item itself, so the click handler does not
            // depend on which tree node is selected when the item is clicked.
            mi.Tag = nStructId;
            e.ContextMenu.MenuItems.Add(mi);
        }

        /// <summary>
        /// Makes the currently selected composite outlet structure 'Current'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMakeOutletStructureCurrent(object sender, EventArgs e)
        {
            TaggedMenuItem tmi = sender as TaggedMenuItem;
            // The tag is always set to a boxed int when the item is built, so this unbox matches
            // that.
            int nStructId = (int)tmi.Tag;
            // Writing the field value makes this structure the one used by the pond sizing
            // calculations.
            m_fdcOutletStructureForDesign.FieldDefinition.Value = nStructId;
            // Refreshing afterwards updates the combo box text and highlights the new structure in
            // the tree.
            RefreshBoundControls();
        }

        private void HandleOutletStructure_ValueSet(object sender, EventArgs e)
        {
            // highlight the corresponding outlet structure
            HighlightSelectedCompositeOutletStructure();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the user controls 'non-model' layout settings to the 'FormSettingsStorageElement'.
        /// These 'non-model' values include things such as column width, sorting state, and so on. 
        /// </summary>
        /// <param name="formSettings">The FormSettingsStorageElement to save the 'non-model' values 
        /// in. The FormSettingsStorageElement is stored in which ever settings store is being used.</param>
        public void SaveLayoutSettingsOn(FormSettingsStorageElement formSettings)
        {
            m_compositeOutletStructureUserControl.SaveLayoutSettingsOn(formSettings);
        }

        /// <summary>
        /// Loads the user controls 'non-model' layout settings using the 
        /// 'formSettingsStorageElement' retrieved from the setting store.
        /// </summary>
        /// <remarks>
        /// These 'non-model' values include things such as column width, sorting state, and so on.
        /// </remarks>
        /// <param name="formSettings">The FormSettingsStorageElement to load the 'non-model' values from.</param>
        public void LoadLayoutSettings(FormSettingsStorageElement formSettings)
        {
            m_compositeOutletStructureUserControl.LoadLayoutSettings(formSettings);
        }

        /// <summary>
        /// Loads the 'SyrofenContainerControlModel' used by this object as its underlying data model.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            // NOTE: There is no 'Model' for this control. No controls are directly bound to any CompentInfo fields.
            // However, we need to pass an 'SyrofenContainerControlModel' to CompositeOutletStructureUserControl,
            // which IS bound to CompositeOutletStructure info fields. Until all composite outlet structures are moved
            // to use the new property manager we need to pass the old SyrofenControlModel to it, which, in this case, is a 
            // CompositeOutletStructureUserControlModel.
            m_compositeOutletStructureUserControl.LoadUserControl(PondMakerOutletStructureUserControlModel.CompositeOutletStructureUserControlModel);
        }

        /// <summary>
        /// Selects the provided composite outlet structure in the data tree and displays
        /// its contents in the composite outlet structure data grid.
        /// </summary>
        /// <param name="structureId"></param>
        /// <returns>True if the structure was displayed, false if the structure did not exist</returns>
        public bool SelectCompositeOutletStructure(int structureId)
        {
            return m_compositeOutletStructureUserControl.SelectCompositeOutletStructure(structureId);
        }

        /// <summary>
        /// Highlights the heirarchy element containing the currently selected DesignOutletStructure.
        /// The control combo box in this case is the 'PondMaker_DesignOutletStructureID' field, not the combo box in the 
        /// CompositeOutletStructureUserControl.
        /// </summary>
        /// <returns>True if the DesignOutletStructure ID was highlighted, false if the control combo box points to
        /// an outlet ID that doesn't exist.</returns>
        public bool HighlightSelectedCompositeOutletStructure()
        {
            object objStructureId = null;
            objStructureId = m_fdcOutletStructureForDesign.FieldDefinition.Value;

            // A null or non-int field value, for example when no design structure has been chosen,
            // returns false without touching the tree selection.
            return objStructureId is int && m_compositeOutletStructureUserControl.SelectCompositeOutletStructure((int)objStructureId);
        }

        /// <summary>
        /// Computes and displays the results of the specified composite structure.
        /// </summary>
        public bool ComputeCompositeOutletStructure(int outletStructureId)
        {
            return m_compositeOutletStructureUserControl.ComputeCompositeOutletStructure(outletStructureId);
        }

        /// <summary>
        /// Refreshes the user control  
        /// </summary>
        public override void RefreshUserControl()
        {
            base.RefreshUserControl();
            // The nested control is refreshed before the bound controls so that the highlight in
            // RefreshBoundControls selects from an up-to-date tree.
            m_compositeOutletStructureUserControl.RefreshUserControl();
            RefreshBoundControls();
        }

        /// <summary>
        /// Selects the composite outlet structures control.
        /// </summary>
        public void SelectCompositeOutletStructureControl()
        {
            // This control is selected first so that focus can then move to the nested composite
            // outlet structure control.
            this.Select();
            m_compositeOutletStructureUserControl.Focus();
        }

        /// <summary>
        /// Returns the graph user control from the composite outlet structure user conttol.
        /// </summary>
        /// <returns></returns>
        public ComponentGraphUserControl GetGraphUserControl()
        {
            return m_compositeOutletStructureUserControl.GetGraphUserControl();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns 'true' if the user control is loaded, 'false' otherwise
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // The model is set in LoadUserControl, so this is false until that has been
                // called.
                return UserControlModel != null;
            }
        }

        /// <summary>
        /// Returns the CompositeOutletStructureUserControl.
        /// </summary>
        public CompositeOutletStructureUserControl CompositeOutletStructureUserControl
        {
            get
            {
                return m_compositeOutletStructureUserControl;
            }
        }

        #endregion

        #region Overridable methods

        /// <summary>
        /// Loads the bindings. This method is called from within the Load Model method, _after_ the model has been loaded.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The combo is bound to the worksheet field that stores the design outlet structure
            // id; HighlightSelectedCompositeOutletStructure and the context menu handler both read
            // and write this same field.
            m_fdcOutletStructureForDesign.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_DesignOutletStructureID");
        }

#endregion

        #region Protected methods

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            // Only a committed combo selection triggers the highlight, so browsing the drop-down
            // list does not move the tree selection.
            m_fdcOutletStructureForDesign.ComboSelectionCommitted += new ComboSelectionCommittedHandler(HandleOutletStructure_ValueSet);
        }

        /// <summary>
        /// Disposes the events.
        /// </summary>
        protected override void DisposeEvents()
        {
            // The handler is removed before the base teardown, in reverse order from
            // InitializeEvents. Removing a new delegate instance works because delegates with the
            // same target and method compare equal.
            m_fdcOutletStructureForDesign.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(HandleOutletStructure_ValueSet);

            base.DisposeEvents();
        }

        /// <summary>
        /// Reloads the bound controls
        /// </summary>
        protected override void RefreshBoundControls()
        {
            RefreshControlIfVisible(m_fdcOutletStructureForDesign);

            // Highlighting runs even when the combo is hidden, because the field value is read
            // directly rather than from the combo.
            HighlightSelectedCompositeOutletStructure();
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Returns whether the user control is operating in design mode. If the FieldDefinitionControl
        /// that manages outletStructureForDesign is visible, assume we're in design mode.
        /// </summary>
        /// <returns>true if the control is operating in design mode, false otherwise</returns>
        private bool IsDesignMode()
        {
            // Visibility of the design structure combo is the only signal used for design mode.
            return m_fdcOutletStructureForDesign.Visible;
        }

        /// <summary>
        /// Refreshes the control, only if visible
        /// </summary>
        /// <remarks>
        /// Calling fdc.RefreshControls() on a control that is not visible can result in the control
        /// not being properly refreshed. When the control becomes visible, it may be missing such
        /// properties as its text property
        /// </remarks>
        /// <param name="fdc">the field definition control to refresh, if visible</param>
        private void RefreshControlIfVisible(FieldDefinitionControl fdc)
        {
            if (fdc.Visible)
            {
                fdc.RefreshControls();
            }
        }
        #endregion

        #region Private Properties

        private PondMakerOutletStructureUserControlModel PondMakerOutletStructureUserControlModel
        {
            get
            {
                // This is a direct cast, so it throws if the loaded model is of another type and
                // returns null before a model is loaded.
                return (PondMakerOutletStructureUserControlModel)UserControlModel;
            }
        }

        /// <summary>
        /// Returns the PondMakerWorksheetEditorModel which is bound to the controls in this user control
        /// </summary>
        private PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
        {
            get
            {
                return PondMakerOutletStructureUserControlModel.PondMakerWorksheetEditorModel;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerOutletStructureUserControl));
            this.m_fdcOutletStructureForDesign = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_compositeOutletStructureUserControl = new Syrofen.StormSewer.Components.Hydraulics.CompositeOutletStructureUserControl();
            this.SuspendLayout();
            // 
            // m_fdcOutletStructureForDesign
            // 
            this.m_fdcOutletStructureForDesign.ExpandInputControlOverUnitLabel = true;
            this.m_fdcOutletStructureForDesign.FieldDefinition = null;
            this.m_fdcOutletStructureForDesign.FieldDefinitionName = null;
            this.m_fdcOutletStructureForDesign.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcOutletStructureForDesign, "m_fdcOutletStructureForDesign");
            this.m_fdcOutletStructureForDesign.Name = "m_fdcOutletStructureForDesign";
            this.m_fdcOutletStructureForDesign.ReadOnlyDelegate = null;
            // 
            // m_compositeOutletStructureUserControl
            // 
            resources.ApplyResources(this.m_compositeOutletStructureUserControl, "m_compositeOutletStructureUserControl");
            this.m_compositeOutletStructureUserControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_compositeOutletStructureUserControl.SyrofenContainerControlModel = null;
            this.m_compositeOutletStructureUserControl.Name = "m_compositeOutletStructureUserControl";
            this.m_compositeOutletStructureUserControl.CompositeOutletStructureTreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.m_compositeOutletStructureUserControl_CompositeOutletStructureTreeNodeMenuRequested_1);
            this.m_compositeOutletStructureUserControl.CompositeOutletStructuresChanged += new System.EventHandler(this.m_compositeOutletStructureUserControl_CompositeOutletStructuresChanged);
            //
            // Control Collection
            //
            this.Controls.Add(this.m_compositeOutletStructureUserControl);
            this.Controls.Add(this.m_fdcOutletStructureForDesign);
            this.Name = "PondMakerOutletStructureUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #region Private variables
        private System.ComponentModel.IContainer components;
        CompositeOutletStructureUserControl m_compositeOutletStructureUserControl;
        FieldDefinitionControl m_fdcOutletStructureForDesign;

        #endregion
    }
}
