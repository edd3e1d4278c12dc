/*
 * Provides the land use editor window: a split container holds the land use list on the left and a
 * tab set on the right with general fields, a buildup collection grid and a washoff collection
 * grid. Every binding reaches the data through FormModel, cast to LandUseManagerEditorFormModel,
 * then its list view control model and that model's list view editor model. Format, position and
 * item changes on that editor model all funnel into RefreshBoundControls. Position changes also
 * save the selected element id, which SyrofenForm_Load uses to restore the selection. Closing
 * commits pending edits.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application; 
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using System;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.SWMM
{
    public class LandUseManagerEditorForm : SyrofenForm
    {
        private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStreetCleaningInterval;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAvailability;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLastCleaned;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl
            collectionFieldDefinitionControlBuildup;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl
            collectionFieldDefinitionControlWashoff;
        private System.Windows.Forms.TabControl tabControlLandUse;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageBuildup;
        private System.Windows.Forms.TabPage tabPageWashoff;
        private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl
            collectionEditorToolbarUserControlBuildup;
        private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl
            collectionEditorToolbarUserControlWashoff;
        private System.Windows.Forms.SplitContainer splitContainerLandUses;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUnitSystem;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Device context created only on demand by the Graphics property; its one consumer here is
        /// the MeasureString delegate handed to the list model on a report click.
        /// </summary>
        private System.Drawing.Graphics m_graphics = null;

        public LandUseManagerEditorForm(SyrofenFormModel aformmodelSyrofen)
            : base(aformmodelSyrofen)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form disposes its FormModel as well as its controls. Any other holder of that model
        /// must not use it after the form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (FormModel != null) {
                    FormModel.Dispose();
                }
                if (m_graphics != null) {
                    m_graphics.Dispose();
                }
                // Nulled after disposal, so a later read of Graphics creates a new context instead
                // of returning a disposed one.
                m_graphics = null;
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (LandUseManagerEditorForm));
            this.supportElementListViewControl =
                new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.fieldDefinitionControlLastCleaned =
                new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlAvailability =
                new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStreetCleaningInterval =
                new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControlBuildup =
                new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionFieldDefinitionControlWashoff =
                new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.tabControlLandUse = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlUnitSystem =
                new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageBuildup = new System.Windows.Forms.TabPage();
            this.collectionEditorToolbarUserControlBuildup =
                new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.tabPageWashoff = new System.Windows.Forms.TabPage();
            this.collectionEditorToolbarUserControlWashoff =
                new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.splitContainerLandUses = new System.Windows.Forms.SplitContainer();
            this.tabControlLandUse.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageBuildup.SuspendLayout();
            this.tabPageWashoff.SuspendLayout();
            this.splitContainerLandUses.Panel1.SuspendLayout();
            this.splitContainerLandUses.Panel2.SuspendLayout();
            this.splitContainerLandUses.SuspendLayout();
            this.SuspendLayout();
            // 
            // supportElementListViewControl
            // 
            this.supportElementListViewControl.CanEditDelegate = null;
            this.supportElementListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControl, "supportElementListViewControl");
            this.supportElementListViewControl.SyrofenContainerControlModel = null;
            this.supportElementListViewControl.IncludeEditContextMenuItem = true;
            this.supportElementListViewControl.IsDuplicable = false;
            this.supportElementListViewControl.IsEditable = false;
            this.supportElementListViewControl.IsGraphable = false;
            this.supportElementListViewControl.IsReportable = true;
            this.supportElementListViewControl.IsSynchronizableObject = false;
            this.supportElementListViewControl.Name = "supportElementListViewControl";
            this.supportElementListViewControl.SupportsBatchLibraryImport = false;
            this.supportElementListViewControl.SupportsComputations = false;
            this.supportElementListViewControl.SupportsHelpButton = true;
            this.supportElementListViewControl.SupportsImport = false;
            this.supportElementListViewControl.HelpClicked += new System.EventHandler(this.supportElementListViewControl_HelpClicked);
            // 
            // fieldDefinitionControlLastCleaned
            // 
            this.fieldDefinitionControlLastCleaned.FieldDefinition = null;
            this.fieldDefinitionControlLastCleaned.FieldDefinitionName = null;
            this.fieldDefinitionControlLastCleaned.InputBackColor =
                System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlLastCleaned,
                "fieldDefinitionControlLastCleaned");
            this.fieldDefinitionControlLastCleaned.ManualSizing = true;
            this.fieldDefinitionControlLastCleaned.Name = "fieldDefinitionControlLastCleaned";
            this.fieldDefinitionControlLastCleaned.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLastCleaned.StandardCheckBox = false;
            this.fieldDefinitionControlLastCleaned.SupportsTooltips = false;
            this.fieldDefinitionControlLastCleaned.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLastCleaned.UseDropdownButton = false;
            this.fieldDefinitionControlLastCleaned.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlAvailability
            // 
            this.fieldDefinitionControlAvailability.FieldDefinition = null;
            this.fieldDefinitionControlAvailability.FieldDefinitionName = null;
            this.fieldDefinitionControlAvailability.InputBackColor =
                System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlAvailability,
                "fieldDefinitionControlAvailability");
            this.fieldDefinitionControlAvailability.ManualSizing = true;
            this.fieldDefinitionControlAvailability.Name = "fieldDefinitionControlAvailability";
            this.fieldDefinitionControlAvailability.ReadOnlyDelegate = null;
            this.fieldDefinitionControlAvailability.StandardCheckBox = false;
            this.fieldDefinitionControlAvailability.SupportsTooltips = false;
            this.fieldDefinitionControlAvailability.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlAvailability.UseDropdownButton = false;
            this.fieldDefinitionControlAvailability.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlStreetCleaningInterval
            // 
            this.fieldDefinitionControlStreetCleaningInterval.FieldDefinition = null;
            this.fieldDefinitionControlStreetCleaningInterval.FieldDefinitionName = null;
            this.fieldDefinitionControlStreetCleaningInterval.InputBackColor =
                System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStreetCleaningInterval,
                "fieldDefinitionControlStreetCleaningInterval");
            this.fieldDefinitionControlStreetCleaningInterval.ManualSizing = true;
            this.fieldDefinitionControlStreetCleaningInterval.Name =
                "fieldDefinitionControlStreetCleaningInterval";
            this.fieldDefinitionControlStreetCleaningInterval.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStreetCleaningInterval.StandardCheckBox = false;
            this.fieldDefinitionControlStreetCleaningInterval.SupportsTooltips = false;
            this.fieldDefinitionControlStreetCleaningInterval.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStreetCleaningInterval.UseDropdownButton = false;
            this.fieldDefinitionControlStreetCleaningInterval.UseExtraEditButton2 = false;
            // 
            // collectionFieldDefinitionControlBuildup
            // 
            this.collectionFieldDefinitionControlBuildup.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlBuildup,
                "collectionFieldDefinitionControlBuildup");
            this.collectionFieldDefinitionControlBuildup.Name =
                "collectionFieldDefinitionControlBuildup";
            this.collectionFieldDefinitionControlBuildup.NoCollectionDisplayText =
                "<No Collection>";
            // 
            // collectionFieldDefinitionControlWashoff
            // 
            this.collectionFieldDefinitionControlWashoff.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlWashoff,
                "collectionFieldDefinitionControlWashoff");
            this.collectionFieldDefinitionControlWashoff.Name =
                "collectionFieldDefinitionControlWashoff";
            this.collectionFieldDefinitionControlWashoff.NoCollectionDisplayText =
                "<No Collection>";
            // 
            // tabControlLandUse
            // 
            this.tabControlLandUse.Controls.Add(this.tabPageGeneral);
            this.tabControlLandUse.Controls.Add(this.tabPageBuildup);
            this.tabControlLandUse.Controls.Add(this.tabPageWashoff);
            resources.ApplyResources(this.tabControlLandUse, "tabControlLandUse");
            this.tabControlLandUse.Name = "tabControlLandUse";
            this.tabControlLandUse.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.fieldDefinitionControlUnitSystem);
            this.tabPageGeneral.Controls.Add(this.fieldDefinitionControlStreetCleaningInterval);
            this.tabPageGeneral.Controls.Add(this.fieldDefinitionControlLastCleaned);
            this.tabPageGeneral.Controls.Add(this.fieldDefinitionControlAvailability);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            // 
            // fieldDefinitionControlUnitSystem
            // 
            this.fieldDefinitionControlUnitSystem.ExpandInputControlOverUnitLabel =
                true;
            this.fieldDefinitionControlUnitSystem.FieldDefinition = null;
            this.fieldDefinitionControlUnitSystem.FieldDefinitionName = null;
            this.fieldDefinitionControlUnitSystem.InputBackColor =
                System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUnitSystem,
                "fieldDefinitionControlUnitSystem");
            this.fieldDefinitionControlUnitSystem.ManualSizing = true;
            this.fieldDefinitionControlUnitSystem.Name =
                "fieldDefinitionControlUnitSystem";
            this.fieldDefinitionControlUnitSystem.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUnitSystem.SupportsTooltips = false;
            this.fieldDefinitionControlUnitSystem.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUnitSystem.UnitsContextMenu = false;
            this.fieldDefinitionControlUnitSystem.UseDropdownButton = false;
            this.fieldDefinitionControlUnitSystem.UseExtraEditButton2 = false;
            // 
            // tabPageBuildup
            // 
            this.tabPageBuildup.Controls.Add(this.collectionFieldDefinitionControlBuildup);
            this.tabPageBuildup.Controls.Add(this.collectionEditorToolbarUserControlBuildup);
            resources.ApplyResources(this.tabPageBuildup, "tabPageBuildup");
            this.tabPageBuildup.Name = "tabPageBuildup";
            // 
            // collectionEditorToolbarUserControlBuildup
            // 
            this.collectionEditorToolbarUserControlBuildup.DeleteStatusDelegate =
                null;
            resources.ApplyResources(this.collectionEditorToolbarUserControlBuildup,
                "collectionEditorToolbarUserControlBuildup");
            this.collectionEditorToolbarUserControlBuildup.SyrofenContainerControlModel =
                null;
            this.collectionEditorToolbarUserControlBuildup.IsGraphable = false;
            this.collectionEditorToolbarUserControlBuildup.IsReportable = false;
            this.collectionEditorToolbarUserControlBuildup.IsTablable = false;
            this.collectionEditorToolbarUserControlBuildup.Name =
                "collectionEditorToolbarUserControlBuildup";
            // 
            // tabPageWashoff
            // 
            this.tabPageWashoff.Controls.Add(this.collectionFieldDefinitionControlWashoff);
            this.tabPageWashoff.Controls.Add(this.collectionEditorToolbarUserControlWashoff);
            resources.ApplyResources(this.tabPageWashoff, "tabPageWashoff");
            this.tabPageWashoff.Name = "tabPageWashoff";
            // 
            // collectionEditorToolbarUserControlWashoff
            // 
            this.collectionEditorToolbarUserControlWashoff.DeleteStatusDelegate =
                null;
            resources.ApplyResources(this.collectionEditorToolbarUserControlWashoff,
                "collectionEditorToolbarUserControlWashoff");
            this.collectionEditorToolbarUserControlWashoff.SyrofenContainerControlModel =
                null;
            this.collectionEditorToolbarUserControlWashoff.IsGraphable = false;
            this.collectionEditorToolbarUserControlWashoff.IsReportable = false;
            this.collectionEditorToolbarUserControlWashoff.IsTablable = false;
            this.collectionEditorToolbarUserControlWashoff.Name =
                "collectionEditorToolbarUserControlWashoff";
            // 
            // splitContainerLandUses
            // 
            resources.ApplyResources(this.splitContainerLandUses, "splitContainerLandUses");
            this.splitContainerLandUses.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLandUses.Name = "splitContainerLandUses";
            // 
            // splitContainerLandUses.Panel1
            // 
            this.splitContainerLandUses.Panel1.Controls.Add(this.supportElementListViewControl);
            // 
            // splitContainerLandUses.Panel2
            // 
            this.splitContainerLandUses.Panel2.Controls.Add(this.tabControlLandUse);
            // 
            // LandUseManagerEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainerLandUses);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LandUseManagerEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this,
                (bool) (resources.GetObject("$this.ShowHelp")));
            this.ShowInTaskbar = false;
            this.tabControlLandUse.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageBuildup.ResumeLayout(false);
            this.tabPageWashoff.ResumeLayout(false);
            this.splitContainerLandUses.Panel1.ResumeLayout(false);
            this.splitContainerLandUses.Panel2.ResumeLayout(false);
            this.splitContainerLandUses.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Order matters: each collection control must receive its field definition before its
        /// toolbar is loaded, because LoadToolbar reads that definition's Value and casts it to
        /// ITableEditorModel. A missing definition fails with a NullReferenceException, and a value
        /// of another type fails the cast.
        /// </summary>
        protected override void InitializeBindings()
        {
            this.supportElementListViewControl.LoadUserControl(this.ListViewControlModel);

            this.fieldDefinitionControlStreetCleaningInterval.FieldDefinition =
                this.ListViewEditorModel.BindingFieldDefinitionNamed("LandUse_StreetCleaningInterval");
            this.fieldDefinitionControlAvailability.FieldDefinition =
                this.ListViewEditorModel.BindingFieldDefinitionNamed("LandUse_PollutantAvailability");
            this.fieldDefinitionControlLastCleaned.FieldDefinition =
                this.ListViewEditorModel.BindingFieldDefinitionNamed("LandUse_LastCleaned");
            this.fieldDefinitionControlUnitSystem.FieldDefinition =
                this.ListViewEditorModel.BindingFieldDefinitionNamed("LandUse_UnitSystem");

            // Collections use FieldDefinitionNamed rather than BindingFieldDefinitionNamed, and
            // the result is cast directly, so a definition of another type throws
            // InvalidCastException here.
            this.collectionFieldDefinitionControlBuildup.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)ListViewEditorModel.FieldDefinitionNamed("BuildupCollection");
            this.collectionFieldDefinitionControlWashoff.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)ListViewEditorModel.FieldDefinitionNamed("WashoffCollection");

            this.collectionEditorToolbarUserControlBuildup.LoadToolbar(
                (ITableEditorModel)this.collectionFieldDefinitionControlBuildup.CollectionDomainFieldDefinition.Value);
            this.collectionEditorToolbarUserControlBuildup.DeleteClicked +=
                new EventHandler(collectionEditorToolbarUserControlBuildup_DeleteClicked);
            this.collectionEditorToolbarUserControlWashoff.LoadToolbar(
                (ITableEditorModel)this.collectionFieldDefinitionControlWashoff.CollectionDomainFieldDefinition.Value);
            this.collectionEditorToolbarUserControlWashoff.DeleteClicked +=
                new EventHandler(collectionEditorToolbarUserControlWashoff_DeleteClicked);

            // One explicit refresh sets the controls and toolbar enabled state before any model
            // event has fired.
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each subscription here must be removed in DisposeEvents. The help id is the same one
        /// HelpClicked shows.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.ListViewEditorModel.FormatChanged += ListViewEditorModel_FormatChanged;
            this.ListViewEditorModel.PositionChanged += ListViewEditorModel_PositionChanged;
            this.ListViewEditorModel.ItemsChanged += ListViewEditorModel_ItemsChanged; 
            this.supportElementListViewControl.ReportClicked += new EventHandler(this.supportElementListViewControl_ReportClicked);
            this.InitializeHelpEx(this,"35088"); 
        }

        protected override void InitializeText()
        {
            Text = Syrofen.Support.Support.TextManager.Current[Name];
            tabPageGeneral.Text = Syrofen.Support.Support.TextManager.Current["hmfss.LandUseManagerEditorFormTabGeneral"];
            tabPageBuildup.Text = Syrofen.Support.Support.TextManager.Current["hmfss.LandUseManagerEditorFormTabBuildup"];
            tabPageWashoff.Text = Syrofen.Support.Support.TextManager.Current["hmfss.LandUseManagerEditorFormTabWashoff"];

        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually(); 
            Icon = (System.Drawing.Icon) Syrofen.Support.Support.GraphicResourceManager.Current["landuse"];
        }

        protected override void DisposeEvents()
        {
            this.ListViewEditorModel.FormatChanged -= ListViewEditorModel_FormatChanged;
            this.ListViewEditorModel.PositionChanged -= ListViewEditorModel_PositionChanged;
            this.ListViewEditorModel.ItemsChanged -= ListViewEditorModel_ItemsChanged;
            // Removing a freshly constructed handler still works, because delegates compare equal
            // when target and method match.
            this.supportElementListViewControl.ReportClicked -= new EventHandler(this.supportElementListViewControl_ReportClicked);
        }

        /// <summary>
        /// Both collection toolbars depend only on whether any land use exists. For example, Count
        /// 0 disables both, and Count 3 enables both, whatever element is selected.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.fieldDefinitionControlStreetCleaningInterval.RefreshControls();
            this.fieldDefinitionControlAvailability.RefreshControls();
            this.fieldDefinitionControlLastCleaned.RefreshControls();
            this.fieldDefinitionControlUnitSystem.RefreshControls();
            this.collectionEditorToolbarUserControlWashoff.Enabled =
                ListViewEditorModel.Count > 0;
            this.collectionEditorToolbarUserControlBuildup.Enabled =
                ListViewEditorModel.Count > 0;
        }

        /// <summary>
        /// Focus moves to the list, then the editor model commits, and only after that does the
        /// base closing logic run. Anything the base does with the closing event therefore happens
        /// after the commit.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            supportElementListViewControl.Select(); 
            ListViewEditorModel.Commit();
            base.SyrofenForm_Closing(sender, e); 
        }



        /// <summary>
        /// Cast throws InvalidCastException if the form was built with any other kind of
        /// SyrofenFormModel.
        /// </summary>
        private Syrofen.StormSewerProduct.Application.Components.SWMM.LandUseManagerEditorFormModel
            EditorFormModel
        {
            get {
                return (Syrofen.StormSewerProduct.Application.Components.SWMM.
                    LandUseManagerEditorFormModel) FormModel;
            }
        }

        private
            Syrofen.StormSewerProduct.Application.Components.SWMM.
            LandUseManagerListViewControlModel
            ListViewControlModel
        {
            get { return EditorFormModel.LandUseListViewControlModel; }
        }

        /// <summary>
        /// Each read walks FormModel, then the list view control model, then its editor model, so
        /// the value always reflects the form model's current objects.
        /// </summary>
        private
            Syrofen.StormSewerProduct.EditorModel.Components.SWMM.LandUseElementListViewEditorModel
            ListViewEditorModel
        {
            get {
                return (Syrofen.StormSewerProduct.EditorModel.Components.SWMM.
                    LandUseElementListViewEditorModel)ListViewControlModel.ListViewEditorModel;
            }
        }

        /// <summary>
        /// Created from this form on first access and reused afterwards until Dispose releases it.
        /// </summary>
        private System.Drawing.Graphics Graphics
        {
            get {
                // Lazy instantiation
                if (m_graphics == null) {
                    m_graphics = CreateGraphics();
                }

                return m_graphics;
            }
        }

        protected override void SyrofenForm_Load(System.Object sender, System.EventArgs e)
        {
            // Saved form settings load before the base load handler runs.
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            // Restores the selection from the id saved by PositionChanged:
            // InitializePositionFromID turns that id into a list position.
            EditorFormModel.LandUseListViewControlModel.LandUseElementListViewEditorModel.Position =
                EditorFormModel.LandUseListViewControlModel.LandUseElementListViewEditorModel.InitializePositionFromID(
                    EditorFormModel.SelectedElementId);
        }

        private void ListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, afea);
        }

        /// <summary>
        /// The measure delegate is assigned only when the list model has none, so the first report
        /// click binds it to this form's Graphics and later clicks reuse it.
        /// </summary>
        private void supportElementListViewControl_ReportClicked(object sender, System.EventArgs e)
        {
            // Lazy instantiation of the measure string delegate. 
            if (EditorFormModel.LandUseListViewControlModel.MeasureStringDelegate == null) {
                EditorFormModel.LandUseListViewControlModel.MeasureStringDelegate =
                    new MeasureStringDelegate(Graphics.MeasureString);
            }

            // Focus returns to the list view after the click.
            supportElementListViewControl.Select();
        }

        /// <summary>
        /// Every position change writes the current element id back to the form model.
        /// SyrofenForm_Load reads that id the next time the form opens.
        /// </summary>
        private void ListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Refresh runs first, then the new element id is stored.
            RefreshBoundControls(aobject, apea);
            EditorFormModel.SelectedElementId = ListViewEditorModel.ElementId;
        }

        private void ListViewEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            RefreshBoundControls(aobject, e);
        }

        /// <summary>
        /// Deletes only the row at the toolbar table's current position. RemoveIndices takes a
        /// list, so that single index is wrapped; for example, Position 2 gives the list [2].
        /// </summary>
        private void collectionEditorToolbarUserControlBuildup_DeleteClicked(object sender, System.EventArgs e)
        {
            System.Collections.IList toDelete = new System.Collections.ArrayList(1);
            toDelete.Add(this.collectionEditorToolbarUserControlBuildup.Table.Position);
            this.collectionEditorToolbarUserControlBuildup.Table.RemoveIndices(toDelete);
        }

        /// <summary>
        /// Same single-row delete as the buildup tab, applied to the washoff table.
        /// </summary>
        private void collectionEditorToolbarUserControlWashoff_DeleteClicked(object sender, System.EventArgs e)
        {
            System.Collections.IList toDelete = new System.Collections.ArrayList(1);
            toDelete.Add(this.collectionEditorToolbarUserControlWashoff.Table.Position);
            this.collectionEditorToolbarUserControlWashoff.Table.RemoveIndices(toDelete);
        }

        private void supportElementListViewControl_HelpClicked(object sender, EventArgs e)
        {
            // Opens topic "35088", the same id registered in InitializeEvents, in a topic-only
            // help window.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly,
                "35088");
        }

    }
}
