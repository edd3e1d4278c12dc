/*
 * Shows a catalogue of culvert inlet coefficient records and edits them: a list in the left panel
 * picks the record, and field controls on the right-hand tabs show and edit that record's fields.
 * All binding goes through one list-view editor model, reached through the form model, and the
 * list control and the editor model are kept on the same position. List events for position, item
 * and format changes all lead to RefreshBoundControls, which redraws every bound field. Closing
 * the form commits pending edits. A button builds a popup menu of SWMM culvert codes, grouped by
 * category, for the current barrel shape; picking an entry writes its code through the form model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.Calculations.StormSewer.Library;

namespace Syrofen.StormSewer.Forms.Components.Hydraulics
{
    /// <summary>
    /// Form for a catalogue of synchronizable records; the designer sets the list control as
    /// duplicable, editable and reportable.
    /// </summary>
    public class CulvertInletCoefficientsForm : SyrofenForm
    {
        #region Windows Designer Members

        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerCulvertInletCoefficients;
        private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl listViewControlCulvertInletCoefficients;
        private System.Windows.Forms.TabControl tabControlCulvertInletCoefficients;
        private System.Windows.Forms.TabPage tabPageCulvertInletCoefficients;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private System.Windows.Forms.TabPage tabPageNotes;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletDescription;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBarrelShape;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertKr;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertKe;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertSlopeCorrection;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertY;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertC;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertM;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertK;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertEquationForm;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNomograph;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletChart;
        /// <summary>
        /// Group box captions are not fixed in the designer; InitializeText looks them up by each
        /// box's Name.
        /// </summary>
        private GroupBox groupBoxSwmmSolver;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCulvertCode;
        private GroupBox groupBoxImpRatCnvx;
        private GroupBox groupBoxGeneral;
        private Button cmdSwmmCulvertCode;

        #endregion

        /// <summary>
        /// Builds the controls only; the field controls keep a null FieldDefinition until
        /// InitializeBindings assigns one.
        /// </summary>
        public CulvertInletCoefficientsForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // Topic "80023" is the same one the HelpClicked handler opens, so the two strings must
            // change together.
            base.InitializeHelpEx(this, "80023");
                       
            //Pass the position that was selected in the Catalogue View
            int culvertPosition = CulvertInletCoefficientsListViewEditorModel.InitializePositionFromID(CulvertInletCoefficientsFormModel.SelectedElementId);

            // InitializePositionFromID turns the element id selected in the catalogue view into a
            // list index, and the same index goes to both the editor model and the list control so
            // that the highlighted row and the edited record agree.
            CulvertInletCoefficientsListViewEditorModel.Position = culvertPosition;
            listViewControlCulvertInletCoefficients.ListViewControl.Position = culvertPosition;

            // The control model is loaded after the position has been set.
            listViewControlCulvertInletCoefficients.LoadUserControl(CulvertInletCoefficientsFormModel.CulvertInletCoefficientsControlModel);

            // Each control is bound by a field name string that must match a name the editor model
            // knows; the control then edits that field of the record at the current position.
            fieldDefinitionControlBarrelShape.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("BarrelShape");
            fieldDefinitionControlInletDescription.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_InletDescription");
            fieldDefinitionControlInletChart.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletChart");
            fieldDefinitionControlNomograph.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertNomographType");
            fieldDefinitionControlCulvertEquationForm.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("InletEquationForm");
            fieldDefinitionControlCulvertK.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertK");
            fieldDefinitionControlCulvertM.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertM");
            fieldDefinitionControlCulvertC.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertC");
            fieldDefinitionControlCulvertY.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertY");
            fieldDefinitionControlCulvertKe.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertKe");
            fieldDefinitionControlCulvertKr.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertKr");
            fieldDefinitionControlCulvertSlopeCorrection.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_CulvertSlopeCorrection");
			fieldDefinitionControlCulvertCode.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("CulvertInletCoefficients_SwmmCulvertCode");
            notesFieldDefinitionControlNotes.FieldDefinition = CulvertInletCoefficientsListViewEditorModel.BindingFieldDefinitionNamed("Notes");
            // The Library tab shows the synchronization details of the synchronizable element
            // editor model, and BindToListViewModel must follow the assignment of ListViewModel.
            listViewControlLibrary.ListViewModel = CulvertInletCoefficientsFormModel.CulvertInletCoefficientsControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();
        }

        protected override void InitializeText()
        {
            //Set Title of Form
            this.Text = FormModel.Label;

            //Set Titles for tabs & groupboxes
            tabPageCulvertInletCoefficients.Text = TextManager.Current[this.FormModel.Name];
            // Captions are keyed on each control's Name, so renaming a control in the designer
            // changes which text is shown; the first tab instead uses the form model's Name.
            tabPageLibrary.Text = TextManager.Current[this.tabPageLibrary.Name];
            tabPageNotes.Text = TextManager.Current[this.tabPageNotes.Name];
            groupBoxGeneral.Text = TextManager.Current[this.groupBoxGeneral.Name];
            groupBoxImpRatCnvx.Text = TextManager.Current[this.groupBoxImpRatCnvx.Name];
            groupBoxSwmmSolver.Text = TextManager.Current[this.groupBoxSwmmSolver.Name];
        }

        protected override void InitializeVisually()
        {
            //Set Icon to catalogue image
            this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalog"];

            //Pass images which indicate whether object is synchronized or not
            ImageList culvertCatImages = new ImageList();
            // The order sets the image indices: index 0 is the plain catalogue icon and index 1 is
            // the synced icon.
            culvertCatImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalog"]);
            culvertCatImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalogsynced"]);

            // The image list is created here and assigned to the list control.
            listViewControlCulvertInletCoefficients.ListViewControl.ListViewSmallImageList = culvertCatImages;
        }

        #region Helper Members

        //Get the Inlet Coefficient Form Model.
        CulvertInletCoefficientsFormModel CulvertInletCoefficientsFormModel
        {
            // Uses an `as` cast, so a form model of another type gives null, and every helper that
            // goes through it, such as the editor-model property below, would then throw.
            get { return FormModel as CulvertInletCoefficientsFormModel; }
        }

        //Get the Inlet Coefficient ListViewEditorModel.
        CulvertInletCoefficientsListViewEditorModel CulvertInletCoefficientsListViewEditorModel
        {
            // Walks the model chain again on each access instead of caching the result, so it
            // always reflects the form model's current control model.
            get { return CulvertInletCoefficientsFormModel.CulvertInletCoefficientsControlModel.CulvertInletCoefficientsListViewEditorModel; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handle the form load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Adds nothing beyond the base load handling.
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Handle commit of data on the form closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Focus is moved off any field control still being edited before Commit runs, and the
            // commit is done before the base closing logic.
            listViewControlCulvertInletCoefficients.Focus();
            CulvertInletCoefficientsListViewEditorModel.Commit();

            base.SyrofenForm_Closing(sender, e);
        }

        #region Intermediary Control Events
        /// <summary>
        /// Format, item and position changes all need the same full redraw of the bound fields.
        /// </summary>
        private void listViewControlCulvertInletCoefficients_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, afea); 
        }

        private void listViewControlCulvertInletCoefficients_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls(this, e); 
        }

        private void listViewControlCulvertInletCoefficients_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls(this, apea); 
        }

        private void listViewControlCulvertInletCoefficients_HelpClicked(object sender, EventArgs e)
        {
            // Opens the help index at the same topic that InitializeHelpEx registered.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Index, "80023");
        }

        /// <summary>
        /// Refreshes all fourteen bound controls and ignores its arguments; any field control added
        /// in InitializeBindings must also be added here, or it will keep showing the previous
        /// record after the position changes.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.fieldDefinitionControlBarrelShape.RefreshControls();
            this.fieldDefinitionControlInletDescription.RefreshControls();
            this.fieldDefinitionControlInletChart.RefreshControls();
            this.fieldDefinitionControlNomograph.RefreshControls();
            this.fieldDefinitionControlCulvertEquationForm.RefreshControls();
            this.fieldDefinitionControlCulvertC.RefreshControls();
            this.fieldDefinitionControlCulvertK.RefreshControls();
            this.fieldDefinitionControlCulvertM.RefreshControls();
            this.fieldDefinitionControlCulvertY.RefreshControls();
            this.fieldDefinitionControlCulvertKe.RefreshControls();
            this.fieldDefinitionControlCulvertKr.RefreshControls();
            this.fieldDefinitionControlCulvertSlopeCorrection.RefreshControls();
            fieldDefinitionControlCulvertCode.RefreshControls();
            this.notesFieldDefinitionControlNotes.RefreshControls();
        }
        #endregion

        #region Individual Control Events

        private void fieldDefinitionControlBarrelShape_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // Commits as soon as a barrel shape is chosen rather than waiting for the form to
            // close; the SWMM code menu is built for the current shape.
            CulvertInletCoefficientsListViewEditorModel.Commit();
        }

		private void cmdSwmmCulvertCode_Click(object sender, EventArgs e)
		{
            // A negative position means no record is selected, so no menu is built.
            if (CulvertInletCoefficientsListViewEditorModel.Position < 0)
            {
                return;
            }
            
            // A new menu is built on every click, so it always reflects the shape at that moment.
            ContextMenu popupMenu = new ContextMenu();
            SwmmCulvertCodeMap.SwmmCulvertCodeCategoryMap categoryMap = CulvertInletCoefficientsFormModel.GetCulvertCodeCategoryMapForCurrentShape();
            foreach (string category in categoryMap.Categories)
            {
                MenuItem mi = new MenuItem(category);
                IList<SwmmCulvertCodeMap.SwmmCulvertCodeEntry> entries = categoryMap.GetEntriesForCategory(category);
                fieldDefinitionControlCulvertCode.RefreshControls();
                // The extremes are seeded so that the first entry sets both values; for example,
                // codes 4, 2 and 7 give min 2 and max 7. A category with no entries leaves them at
                // the int limits.
                int min = int.MaxValue;
                int max = int.MinValue;
                foreach (SwmmCulvertCodeMap.SwmmCulvertCodeEntry entry in entries)
                {
                    min = Math.Min(entry.SwmmCulvertCode, min);
                    max = Math.Max(entry.SwmmCulvertCode, max);
                    // Each item reads as "name - code", for example "X - 5".
                    string itemText = string.Format("{0} - {1}", entry.SwmmName, entry.SwmmCulvertCode.ToString());
                    MenuItem entryMenuItem = new MenuItem(itemText, CulvertCodeItemClicked);
                    // The entry rides on Tag so that CulvertCodeItemClicked can read the code back
                    // without a lookup.
                    entryMenuItem.Tag = entry;
                    mi.MenuItems.Add(entryMenuItem);
                }
                // Appends the code range to the category caption, so codes 2 to 7 turn "Cat" into
                // "Cat 2-7".
                mi.Text += string.Format(" {0}-{1}", min.ToString(), max.ToString());
                popupMenu.MenuItems.Add(mi);
            }
            
            // The point is in the button's own coordinates, so the menu opens at the button's
            // right edge, level with its top.
            popupMenu.Show(cmdSwmmCulvertCode, new Point(cmdSwmmCulvertCode.Width, 0));
		}
        #endregion 

        private void CulvertCodeItemClicked(object sender, EventArgs args)
        {
            MenuItem sendingItem = sender as MenuItem;
            // The direct cast relies on this handler being attached only to the entry items built
            // in cmdSwmmCulvertCode_Click, each of which carries a SwmmCulvertCodeEntry in Tag.
            SwmmCulvertCodeMap.SwmmCulvertCodeEntry culvertInfo = (SwmmCulvertCodeMap.SwmmCulvertCodeEntry)sendingItem.Tag;
            // The code is written through the form model rather than the field control, so the
            // field has to be refreshed afterwards to show the new value.
            CulvertInletCoefficientsFormModel.UpdateCulvertCode(culvertInfo.SwmmCulvertCode);
            fieldDefinitionControlCulvertCode.RefreshControls();
        }

        #endregion

        #region Windows Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CulvertInletCoefficientsForm));
            this.splitContainerCulvertInletCoefficients = new System.Windows.Forms.SplitContainer();
            this.listViewControlCulvertInletCoefficients = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.tabControlCulvertInletCoefficients = new System.Windows.Forms.TabControl();
            this.tabPageCulvertInletCoefficients = new System.Windows.Forms.TabPage();
            this.groupBoxSwmmSolver = new System.Windows.Forms.GroupBox();
            this.cmdSwmmCulvertCode = new System.Windows.Forms.Button();
            this.fieldDefinitionControlCulvertCode = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxImpRatCnvx = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlInletChart = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNomograph = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertSlopeCorrection = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertKr = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertEquationForm = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertKe = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertK = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertM = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertY = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCulvertC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlBarrelShape = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlInletDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.splitContainerCulvertInletCoefficients.Panel1.SuspendLayout();
            this.splitContainerCulvertInletCoefficients.Panel2.SuspendLayout();
            this.splitContainerCulvertInletCoefficients.SuspendLayout();
            this.tabControlCulvertInletCoefficients.SuspendLayout();
            this.tabPageCulvertInletCoefficients.SuspendLayout();
            this.groupBoxSwmmSolver.SuspendLayout();
            this.groupBoxImpRatCnvx.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerCulvertInletCoefficients
            // 
            resources.ApplyResources(this.splitContainerCulvertInletCoefficients, "splitContainerCulvertInletCoefficients");
            this.splitContainerCulvertInletCoefficients.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerCulvertInletCoefficients.Name = "splitContainerCulvertInletCoefficients";
            // 
            // splitContainerCulvertInletCoefficients.Panel1
            // 
            this.splitContainerCulvertInletCoefficients.Panel1.Controls.Add(this.listViewControlCulvertInletCoefficients);
            // 
            // splitContainerCulvertInletCoefficients.Panel2
            // 
            this.splitContainerCulvertInletCoefficients.Panel2.Controls.Add(this.tabControlCulvertInletCoefficients);
            // 
            // listViewControlCulvertInletCoefficients
            // 
            this.listViewControlCulvertInletCoefficients.CanEditDelegate = null;
            this.listViewControlCulvertInletCoefficients.ClearContextMenu = true;
            resources.ApplyResources(this.listViewControlCulvertInletCoefficients, "listViewControlCulvertInletCoefficients");
            this.listViewControlCulvertInletCoefficients.SyrofenContainerControlModel = null;
            this.listViewControlCulvertInletCoefficients.IncludeEditContextMenuItem = true;
            this.listViewControlCulvertInletCoefficients.IsDuplicable = true;
            this.listViewControlCulvertInletCoefficients.IsEditable = true;
            this.listViewControlCulvertInletCoefficients.IsGraphable = false;
            this.listViewControlCulvertInletCoefficients.IsReportable = true;
            this.listViewControlCulvertInletCoefficients.IsSynchronizableObject = true;
            this.listViewControlCulvertInletCoefficients.Name = "listViewControlCulvertInletCoefficients";
            this.listViewControlCulvertInletCoefficients.SupportsBatchLibraryImport = true;
            this.listViewControlCulvertInletCoefficients.SupportsComputations = false;
            this.listViewControlCulvertInletCoefficients.SupportsHelpButton = true;
            this.listViewControlCulvertInletCoefficients.SupportsImport = false;
            this.listViewControlCulvertInletCoefficients.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlCulvertInletCoefficients_PositionChanged);
            this.listViewControlCulvertInletCoefficients.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlCulvertInletCoefficients_ItemsChanged);
            this.listViewControlCulvertInletCoefficients.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.listViewControlCulvertInletCoefficients_FormatChanged);
            this.listViewControlCulvertInletCoefficients.HelpClicked += new System.EventHandler(this.listViewControlCulvertInletCoefficients_HelpClicked);
            // 
            // tabControlCulvertInletCoefficients
            // 
            this.tabControlCulvertInletCoefficients.Controls.Add(this.tabPageCulvertInletCoefficients);
            this.tabControlCulvertInletCoefficients.Controls.Add(this.tabPageLibrary);
            this.tabControlCulvertInletCoefficients.Controls.Add(this.tabPageNotes);
            resources.ApplyResources(this.tabControlCulvertInletCoefficients, "tabControlCulvertInletCoefficients");
            this.tabControlCulvertInletCoefficients.Name = "tabControlCulvertInletCoefficients";
            this.tabControlCulvertInletCoefficients.SelectedIndex = 0;
            // 
            // tabPageCulvertInletCoefficients
            // 
            this.tabPageCulvertInletCoefficients.Controls.Add(this.groupBoxSwmmSolver);
            this.tabPageCulvertInletCoefficients.Controls.Add(this.groupBoxImpRatCnvx);
            this.tabPageCulvertInletCoefficients.Controls.Add(this.groupBoxGeneral);
            resources.ApplyResources(this.tabPageCulvertInletCoefficients, "tabPageCulvertInletCoefficients");
            this.tabPageCulvertInletCoefficients.Name = "tabPageCulvertInletCoefficients";
            // 
            // groupBoxSwmmSolver
            // 
            this.groupBoxSwmmSolver.Controls.Add(this.cmdSwmmCulvertCode);
            this.groupBoxSwmmSolver.Controls.Add(this.fieldDefinitionControlCulvertCode);
            resources.ApplyResources(this.groupBoxSwmmSolver, "groupBoxSwmmSolver");
            this.groupBoxSwmmSolver.Name = "groupBoxSwmmSolver";
            this.groupBoxSwmmSolver.TabStop = false;
            // 
            // cmdSwmmCulvertCode
            // 
            resources.ApplyResources(this.cmdSwmmCulvertCode, "cmdSwmmCulvertCode");
            this.cmdSwmmCulvertCode.Name = "cmdSwmmCulvertCode";
            this.cmdSwmmCulvertCode.UseVisualStyleBackColor = true;
            this.cmdSwmmCulvertCode.Click += new System.EventHandler(this.cmdSwmmCulvertCode_Click);
            // 
            // fieldDefinitionControlCulvertCode
            // 
            this.fieldDefinitionControlCulvertCode.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertCode.FieldDefinition = null;
            this.fieldDefinitionControlCulvertCode.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertCode.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertCode.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertCode, "fieldDefinitionControlCulvertCode");
            this.fieldDefinitionControlCulvertCode.ManualSizing = true;
            this.fieldDefinitionControlCulvertCode.Name = "fieldDefinitionControlCulvertCode";
            this.fieldDefinitionControlCulvertCode.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertCode.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertCode.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertCode.UnitsContextMenu = false;
            this.fieldDefinitionControlCulvertCode.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertCode.UseExtraEditButton2 = false;
            // 
            // groupBoxImpRatCnvx
            // 
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlInletChart);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlNomograph);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertSlopeCorrection);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertKr);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertEquationForm);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertKe);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertK);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertM);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertY);
            this.groupBoxImpRatCnvx.Controls.Add(this.fieldDefinitionControlCulvertC);
            resources.ApplyResources(this.groupBoxImpRatCnvx, "groupBoxImpRatCnvx");
            this.groupBoxImpRatCnvx.Name = "groupBoxImpRatCnvx";
            this.groupBoxImpRatCnvx.TabStop = false;
            // 
            // fieldDefinitionControlInletChart
            // 
            this.fieldDefinitionControlInletChart.ControlWidthPercent = 55;
            this.fieldDefinitionControlInletChart.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlInletChart.FieldDefinition = null;
            this.fieldDefinitionControlInletChart.FieldDefinitionName = null;
            this.fieldDefinitionControlInletChart.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlInletChart.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlInletChart, "fieldDefinitionControlInletChart");
            this.fieldDefinitionControlInletChart.ManualSizing = true;
            this.fieldDefinitionControlInletChart.Name = "fieldDefinitionControlInletChart";
            this.fieldDefinitionControlInletChart.ReadOnlyDelegate = null;
            this.fieldDefinitionControlInletChart.SupportsTooltips = false;
            this.fieldDefinitionControlInletChart.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletChart.UseDropdownButton = false;
            this.fieldDefinitionControlInletChart.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNomograph
            // 
            this.fieldDefinitionControlNomograph.ControlWidthPercent = 55;
            this.fieldDefinitionControlNomograph.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlNomograph.FieldDefinition = null;
            this.fieldDefinitionControlNomograph.FieldDefinitionName = null;
            this.fieldDefinitionControlNomograph.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlNomograph.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlNomograph, "fieldDefinitionControlNomograph");
            this.fieldDefinitionControlNomograph.ManualSizing = true;
            this.fieldDefinitionControlNomograph.Name = "fieldDefinitionControlNomograph";
            this.fieldDefinitionControlNomograph.ReadOnlyDelegate = null;
            this.fieldDefinitionControlNomograph.SupportsTooltips = false;
            this.fieldDefinitionControlNomograph.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNomograph.UseDropdownButton = false;
            this.fieldDefinitionControlNomograph.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertSlopeCorrection
            // 
            this.fieldDefinitionControlCulvertSlopeCorrection.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertSlopeCorrection.FieldDefinition = null;
            this.fieldDefinitionControlCulvertSlopeCorrection.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertSlopeCorrection.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertSlopeCorrection.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertSlopeCorrection, "fieldDefinitionControlCulvertSlopeCorrection");
            this.fieldDefinitionControlCulvertSlopeCorrection.ManualSizing = true;
            this.fieldDefinitionControlCulvertSlopeCorrection.Name = "fieldDefinitionControlCulvertSlopeCorrection";
            this.fieldDefinitionControlCulvertSlopeCorrection.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertSlopeCorrection.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertSlopeCorrection.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertSlopeCorrection.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertSlopeCorrection.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertKr
            // 
            this.fieldDefinitionControlCulvertKr.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertKr.FieldDefinition = null;
            this.fieldDefinitionControlCulvertKr.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertKr.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertKr.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertKr, "fieldDefinitionControlCulvertKr");
            this.fieldDefinitionControlCulvertKr.ManualSizing = true;
            this.fieldDefinitionControlCulvertKr.Name = "fieldDefinitionControlCulvertKr";
            this.fieldDefinitionControlCulvertKr.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertKr.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertKr.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertKr.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertKr.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertEquationForm
            // 
            this.fieldDefinitionControlCulvertEquationForm.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertEquationForm.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlCulvertEquationForm.FieldDefinition = null;
            this.fieldDefinitionControlCulvertEquationForm.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertEquationForm.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertEquationForm.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertEquationForm, "fieldDefinitionControlCulvertEquationForm");
            this.fieldDefinitionControlCulvertEquationForm.ManualSizing = true;
            this.fieldDefinitionControlCulvertEquationForm.Name = "fieldDefinitionControlCulvertEquationForm";
            this.fieldDefinitionControlCulvertEquationForm.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertEquationForm.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertEquationForm.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertEquationForm.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertEquationForm.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertKe
            // 
            this.fieldDefinitionControlCulvertKe.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertKe.FieldDefinition = null;
            this.fieldDefinitionControlCulvertKe.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertKe.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertKe.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertKe, "fieldDefinitionControlCulvertKe");
            this.fieldDefinitionControlCulvertKe.ManualSizing = true;
            this.fieldDefinitionControlCulvertKe.Name = "fieldDefinitionControlCulvertKe";
            this.fieldDefinitionControlCulvertKe.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertKe.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertKe.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertKe.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertKe.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertK
            // 
            this.fieldDefinitionControlCulvertK.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertK.FieldDefinition = null;
            this.fieldDefinitionControlCulvertK.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertK.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertK.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertK, "fieldDefinitionControlCulvertK");
            this.fieldDefinitionControlCulvertK.ManualSizing = true;
            this.fieldDefinitionControlCulvertK.Name = "fieldDefinitionControlCulvertK";
            this.fieldDefinitionControlCulvertK.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertK.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertK.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertK.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertK.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertM
            // 
            this.fieldDefinitionControlCulvertM.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertM.FieldDefinition = null;
            this.fieldDefinitionControlCulvertM.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertM.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertM.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertM, "fieldDefinitionControlCulvertM");
            this.fieldDefinitionControlCulvertM.ManualSizing = true;
            this.fieldDefinitionControlCulvertM.Name = "fieldDefinitionControlCulvertM";
            this.fieldDefinitionControlCulvertM.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertM.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertM.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertM.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertM.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertY
            // 
            this.fieldDefinitionControlCulvertY.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertY.FieldDefinition = null;
            this.fieldDefinitionControlCulvertY.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertY.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertY.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertY, "fieldDefinitionControlCulvertY");
            this.fieldDefinitionControlCulvertY.ManualSizing = true;
            this.fieldDefinitionControlCulvertY.Name = "fieldDefinitionControlCulvertY";
            this.fieldDefinitionControlCulvertY.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertY.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertY.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertY.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertY.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCulvertC
            // 
            this.fieldDefinitionControlCulvertC.ControlWidthPercent = 55;
            this.fieldDefinitionControlCulvertC.FieldDefinition = null;
            this.fieldDefinitionControlCulvertC.FieldDefinitionName = null;
            this.fieldDefinitionControlCulvertC.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCulvertC.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlCulvertC, "fieldDefinitionControlCulvertC");
            this.fieldDefinitionControlCulvertC.ManualSizing = true;
            this.fieldDefinitionControlCulvertC.Name = "fieldDefinitionControlCulvertC";
            this.fieldDefinitionControlCulvertC.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCulvertC.SupportsTooltips = false;
            this.fieldDefinitionControlCulvertC.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCulvertC.UseDropdownButton = false;
            this.fieldDefinitionControlCulvertC.UseExtraEditButton2 = false;
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlBarrelShape);
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlInletDescription);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // fieldDefinitionControlBarrelShape
            // 
            this.fieldDefinitionControlBarrelShape.ControlWidthPercent = 55;
            this.fieldDefinitionControlBarrelShape.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlBarrelShape.FieldDefinition = null;
            this.fieldDefinitionControlBarrelShape.FieldDefinitionName = null;
            this.fieldDefinitionControlBarrelShape.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBarrelShape.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlBarrelShape, "fieldDefinitionControlBarrelShape");
            this.fieldDefinitionControlBarrelShape.ManualSizing = true;
            this.fieldDefinitionControlBarrelShape.Name = "fieldDefinitionControlBarrelShape";
            this.fieldDefinitionControlBarrelShape.ReadOnlyDelegate = null;
            this.fieldDefinitionControlBarrelShape.SupportsTooltips = false;
            this.fieldDefinitionControlBarrelShape.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBarrelShape.UseDropdownButton = false;
            this.fieldDefinitionControlBarrelShape.UseExtraEditButton2 = false;
            this.fieldDefinitionControlBarrelShape.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlBarrelShape_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlInletDescription
            // 
            this.fieldDefinitionControlInletDescription.ControlWidthPercent = 55;
            this.fieldDefinitionControlInletDescription.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlInletDescription.FieldDefinition = null;
            this.fieldDefinitionControlInletDescription.FieldDefinitionName = null;
            this.fieldDefinitionControlInletDescription.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlInletDescription.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlInletDescription, "fieldDefinitionControlInletDescription");
            this.fieldDefinitionControlInletDescription.ManualSizing = true;
            this.fieldDefinitionControlInletDescription.Name = "fieldDefinitionControlInletDescription";
            this.fieldDefinitionControlInletDescription.ReadOnlyDelegate = null;
            this.fieldDefinitionControlInletDescription.SupportsTooltips = false;
            this.fieldDefinitionControlInletDescription.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletDescription.UseDropdownButton = false;
            this.fieldDefinitionControlInletDescription.UseExtraEditButton2 = false;
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlLibrary.CanEditDelegate = null;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.IncludeEditContextMenuItem = true;
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            this.listViewControlLibrary.Position = -1;
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // notesFieldDefinitionControlNotes
            // 
            resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
            this.notesFieldDefinitionControlNotes.FieldDefinition = null;
            this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
            this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
            // 
            // CulvertInletCoefficientsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerCulvertInletCoefficients);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CulvertInletCoefficientsForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.splitContainerCulvertInletCoefficients.Panel1.ResumeLayout(false);
            this.splitContainerCulvertInletCoefficients.Panel2.ResumeLayout(false);
            this.splitContainerCulvertInletCoefficients.ResumeLayout(false);
            this.tabControlCulvertInletCoefficients.ResumeLayout(false);
            this.tabPageCulvertInletCoefficients.ResumeLayout(false);
            this.groupBoxSwmmSolver.ResumeLayout(false);
            this.groupBoxImpRatCnvx.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
