/*
 * Shows the cross sections of one gutter: a section list with a toolbar on the left, a chart tab
 * and a point-data tab on the right, and a property grid below. Every control is driven by one
 * GutterSectionViewerFormModel, obtained by casting the base form model. InitializeBindings binds
 * the list, grid, chart and point control to that model. Reset rebinds all of them after the model
 * switches gutter or rebuilds its data. A change of list position moves the chart and grid to the
 * same section. The upstream and downstream buttons are filled from the model's gutter topology.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewerProduct.Application.Domain;
using Syrofen.StormSewerProduct.EditorModel.Domain.GutterSections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Domain
{
    public partial class GutterSectionsViewerForm : SyrofenModelessForm
    {
        #region Constructors

        public GutterSectionsViewerForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();

            // Clicking the main part of the split button performs a click on this item, so it runs
            // cmdBuildSections_Click without opening the drop-down.
            toolStripSplitButtonSections.DefaultItem = buildFromTerrainModelToolStripMenuItem;
        }

        #endregion

        #region Public miscellaneous

        /// <summary>
        /// Only forwards the id to the model; no control is updated here.
        /// </summary>
        public void SetCurrentElement(int elementId)
        {
            SectionsViewerFormModel.SetCurrentElement(elementId);
        }

        #endregion

        #region Overrides

        protected override void InitializeBindings()
        {
            // Uses the same help topic id as HelpClicked.
            InitializeHelpEx(this, "81810");

            // The grid and the list get the same ListViewModel, so the section selected in the
            // list is the one the grid edits.
            pg.ElementEditorModel = SectionsViewerFormModel.ListViewModel;
            pg.RefreshControls();

            cxControl.LoadUserControl(SectionsViewerFormModel.CxUserModel);

            // Needed for the per-row tooltips that ApplyTooltips writes later to be shown.
            sectionsListView.ListView.ShowItemToolTips = true;
            sectionsListView.ListViewModel = SectionsViewerFormModel.ListViewModel;
            sectionsListView.BindToListViewModel();
            sectionsListView.ListView.FullRowSelect = true;

            // Must be set after the list is bound. ApplyTooltips, at the end, walks the list's
            // rows and only sees rows that the binding has created.
            irregularGutterPointsControl.CollectionDomainFieldDefinition = SectionsViewerFormModel.GetIrregularSectionDefinition();

            SetUpNavigationData();

            Text = TextManager.Current["GutterSectionTitle",
                                       SectionsViewerFormModel.GetCurrentGutterLabel(),
                                       SectionsViewerFormModel.GetProjectLabel()];

            ApplyTooltips();
        }

        protected override void InitializeText()
        {
            cmdUp.ToolTipText = TextManager.Current["GutterSections.Previous.Station"];
            cmdDown.ToolTipText = TextManager.Current["GutterSections.Next.Station"];
            cmdMoveToUptreamGutter.ToolTipText = TextManager.Current["GutterSections.Upstream.Gutter"];
            cmdMoveToDownStreamGutter.ToolTipText = TextManager.Current["GutterSections.Downstream.Gutter"];

            toolStripSplitButtonSections.ToolTipText = TextManager.Current[toolStripSplitButtonSections.Name];
            toolStripSplitButtonSections.Text = TextManager.Current["GutterSections.Build"];

            // Uses the split button's Name as the text key, the same key as the split button's
            // tooltip, so the menu item and that tooltip show the same string.
            buildFromTerrainModelToolStripMenuItem.Text = TextManager.Current[toolStripSplitButtonSections.Name];
            optionsToolStripMenuItem.Text = TextManager.Current["GutterSections.Options"];

            toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
        }

        protected override void LoadSettings()
        {
            LoadFormSettings();
        }

        protected override void SaveSettings()
        {
            SaveFormSettings();
        }

        protected override void InitializeVisually()
        {
            // The toolbar image indexes below follow the order of the Add calls (0 shiftup up to 5
            // help). Inserting or reordering an image means updating every ImageIndex.
            Icon = (Icon)GraphicResourceManager.Current["gutter"];

            ImageList images = new ImageList();
            images.Images.Add((Icon)GraphicResourceManager.Current["shiftup"]);
            images.Images.Add((Icon)GraphicResourceManager.Current["shiftdown"]);
            images.Images.Add((Icon)GraphicResourceManager.Current["upstreamarrow"]);
            images.Images.Add((Icon)GraphicResourceManager.Current["downstreamarrow"]);
            images.Images.Add((Icon)GraphicResourceManager.Current["batchgutterx"]);
            images.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            toolStrip1.ImageList = images;

            cmdUp.ImageIndex = 0;
            cmdDown.ImageIndex = 1;
            cmdMoveToUptreamGutter.ImageIndex = 2;
            cmdMoveToDownStreamGutter.ImageIndex = 3;
            toolStripSplitButtonSections.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;

            ImageList itemImages = new ImageList();
            // Row icons are indexed 0 blank, 1 error, 2 success, 3 information, in this order.
            itemImages.Images.Add((Icon)GraphicResourceManager.Current["blankicon"]);
            itemImages.Images.Add((Icon)GraphicResourceManager.Current["error"]);
            itemImages.Images.Add((Icon)GraphicResourceManager.Current["success"]);
            itemImages.Images.Add((Icon)GraphicResourceManager.Current["information"]);
            sectionsListView.ListViewSmallImageList = itemImages;
        }

        protected override void InitializeEvents()
        {
            SectionsViewerFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            SectionsViewerFormModel.FormatChanged += new FormatChangeHandler(SectionsViewerFormModel_FormatChanged);
            SectionsViewerFormModel.RefreshGutterSectionsRequested += new EventHandler(SectionsViewerFormModel_RefreshGutterSectionsRequested);
            SectionsViewerFormModel.ResetGutterSectionsRequested += new EventHandler(SectionsViewerFormModel_ResetGutterSectionsRequested);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate removal matches on target and
        /// method, not on instance.
        /// </summary>
        protected override void DisposeEvents()
        {
            SectionsViewerFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            SectionsViewerFormModel.FormatChanged -= new FormatChangeHandler(SectionsViewerFormModel_FormatChanged);
            SectionsViewerFormModel.RefreshGutterSectionsRequested -= new EventHandler(SectionsViewerFormModel_RefreshGutterSectionsRequested);
            SectionsViewerFormModel.ResetGutterSectionsRequested -= new EventHandler(SectionsViewerFormModel_ResetGutterSectionsRequested);
        }

        protected override void LockDownForm(bool aenabled)
        {
            base.LockDownForm(aenabled);
        }

        /// <summary>
        /// During a ComputeModel lock only the list side and the property grid are disabled, so the
        /// chart and data tabs stay usable. Every other lock type is left to the base form.
        /// </summary>
        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
            switch (e.ApplicationLockType)
            {
                case ApplicationLockType.ComputeModel:
                    splitContainerGutterSections.Panel1.Enabled = false;
                    splitContainerResults.Panel2.Enabled = false;
                    break;
                default:
                    base.HandleApplicationLock(sender, e);
                    break;
            }
        }


        /// <summary>
        /// Mirrors HandleApplicationLock and re-enables the same two panels for ComputeModel.
        /// </summary>
        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
            switch (e.ApplicationLockType)
            {
                case ApplicationLockType.ComputeModel:
                    splitContainerGutterSections.Panel1.Enabled = true;
                    splitContainerResults.Panel2.Enabled = true;
                    break;
                default:
                    base.HandleApplicationUnlock(sender, e);
                    break;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Rebuilds every view after the model's data has changed. The chart is unloaded before
        /// ResetData and reloaded after it, so it takes the CxUserModel that exists after the
        /// reset. The argument tells the model whether the list currently shows any rows.
        /// </summary>
        private void Reset()
        {
            cxControl.UnloadUserControl();
            SectionsViewerFormModel.ResetData(sectionsListView.ListView.Items.Count > 0);
            cxControl.LoadUserControl(SectionsViewerFormModel.CxUserModel);

            // Clearing first means the next assignment is always a change from null, even when the
            // model returns the same instance.
            pg.ElementEditorModel = null;
            pg.ElementEditorModel = SectionsViewerFormModel.ListViewModel;
            pg.RefreshControls();

            // The list is unbound before the model swap, so its old binding is released from the
            // model it was made with.
            sectionsListView.UnbindToListViewModel();
            sectionsListView.ListViewModel = SectionsViewerFormModel.ListViewModel;
            sectionsListView.BindToListViewModel();

            // Same null-then-set pattern as the grid above.
            irregularGutterPointsControl.CollectionDomainFieldDefinition = null;
            irregularGutterPointsControl.CollectionDomainFieldDefinition = SectionsViewerFormModel.GetIrregularSectionDefinition();

            SetUpNavigationData();

            Text = TextManager.Current["GutterSectionTitle",
                                        SectionsViewerFormModel.GetCurrentGutterLabel(),
                                        SectionsViewerFormModel.GetProjectLabel()];

            ApplyTooltips();
        }

        /// <summary>
        /// Used by both drop-down handlers. The model changes gutter, then Reset reloads every
        /// control for it.
        /// </summary>
        private void MoveToGutter(int gutterID)
        {
            SectionsViewerFormModel.MoveToGutter(gutterID);
            Reset();
        }

        private void SetUpNavigationData()
        {
            // Downstream navigation uses outgoing gutter IDs; upstream uses incoming ones.
            SetNavigationData(cmdMoveToDownStreamGutter,
                              SectionsViewerFormModel.GutterTopology.OutgoingGutterIDs,
                              TextManager.Current["MoveDownstreamTooltip"]);

            SetNavigationData(cmdMoveToUptreamGutter,
                              SectionsViewerFormModel.GutterTopology.IncomingGutterIDs,
                              TextManager.Current["MoveUpstreamTooltip"]);
        }

        /// <summary>
        /// Row i gets the tooltip at index i of the ListViewModel, so the list rows must be in
        /// model order.
        /// </summary>
        private void ApplyTooltips()
        {
            ListView.ListViewItemCollection items = sectionsListView.ListView.Items;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].ToolTipText = SectionsViewerFormModel.ListViewModel.GetToolTipAt(i);
            }
        }

        /// <summary>
        /// With 0 IDs the button is disabled and keeps the plain tooltip. With 1 ID the drop-down
        /// is emptied and the tooltip becomes "text: label", so a click reaches the Click handler,
        /// which moves directly. With 3 IDs the drop-down gets three labelled items and the plain
        /// tooltip.
        /// </summary>
        private void SetNavigationData(
            ToolStripDropDownButton button,
            IList<int> adjacentIDs,
            string toolTip)
        {
            if (adjacentIDs.Count > 0)
            {
                button.Enabled = true;
                // Clearing before refilling drops items left over from the previously shown
                // gutter.
                button.DropDownItems.Clear();
                if (adjacentIDs.Count > 1)
                {
                    button.DropDownItems.AddRange(adjacentIDs.Select(id => BuildMenuItemFromGutterID(id)).ToArray());
                    button.ToolTipText = toolTip;
                }
                else
                {
                    button.ToolTipText = toolTip + ": " + SectionsViewerFormModel.GetGutterLabel(adjacentIDs[0]);
                }
            }
            else
            {
                button.Enabled = false;
                button.ToolTipText = toolTip;
            }
        }

        private ToolStripMenuItem BuildMenuItemFromGutterID(int gutterID)
        {
            ToolStripMenuItem item =
                new ToolStripMenuItem(SectionsViewerFormModel.GetGutterLabel(gutterID));
            // The drop-down handlers read this Tag back with an int cast to find the target
            // gutter.
            item.Tag = gutterID;
            return item;
        }

        /// <summary>
        /// Draws the plot for the given list position and moves the grid's model, which is the
        /// list's model, to the same position.
        /// </summary>
        private void UpdateGutterSectionPlotAt(int position)
        {
            cxControl.UpdateChart(SectionsViewerFormModel.CxUserModel.GetPlotAtPosition(position));
            pg.ElementEditorModel.Position = position;
        }
        #endregion

        #region Properties

        private GutterSectionViewerFormModel SectionsViewerFormModel
        {
            get
            {
                // The "as" cast yields null when the form model is of another type, and every
                // member access through this property would then throw.
                return FormModel as GutterSectionViewerFormModel;
            }
        }
        #endregion

        #region Event handling

        private void HelpClicked(object sender, EventArgs e)
        {
            base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "81810");

        }

        /// <summary>
        /// A position of -1 means no row is selected. The chart is then left as it is, but the grid
        /// and the point control are still refreshed.
        /// </summary>
        private void sectionsListView_PositionChanged(object aobject, PositionEventArgs apea)
        {
            if (apea.Position > -1)
            {
                int position = apea.Position;
                UpdateGutterSectionPlotAt(position);
            }

            pg.RefreshControls();
            irregularGutterPointsControl.RefeshControls();
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            // Only moves the model's position; the form does not update any control here.
            SectionsViewerFormModel.DecreasePosition();
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            SectionsViewerFormModel.IncreasePosition();
        }

        private void cmdBuildSections_Click(object sender, EventArgs e)
        {
            // A wait cursor is shown while the sections are regenerated synchronously on the UI
            // thread.
            Cursor = Cursors.WaitCursor;
            SectionsViewerFormModel.RegenerateSections();
            Cursor = Cursors.Arrow;
        }

        private void cmdMoveToUptreamGutter_Click(object sender, EventArgs e)
        {
            // Only valid if there is nothing in the dropdown.  That way an item has not been clicked.
            if (cmdMoveToUptreamGutter.DropDownItems.Count == 0)
            {
                SectionsViewerFormModel.MoveUpstream();
                Reset();
            }
        }

        private void cmdMoveToDownStreamGutter_Click(object sender, EventArgs e)
        {
            // Only valid if there is nothing in the dropdown.  That way an item has not been clicked.
            if (cmdMoveToDownStreamGutter.DropDownItems.Count == 0)
            {
                SectionsViewerFormModel.MoveDownstream();
                Reset();
            }
        }

        private void cmdMoveToUptreamGutter_DropDownItemClicked(
            object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag was set to the gutter ID by BuildMenuItemFromGutterID.
            MoveToGutter((int)e.ClickedItem.Tag);
        }

        private void cmdMoveToDownStreamGutter_DropDownItemClicked(
            object sender, ToolStripItemClickedEventArgs e)
        {
            MoveToGutter((int)e.ClickedItem.Tag);
        }

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // Whether this form's project is the active one is passed straight to LockDownForm,
            // whose handling of the flag is defined by the base form.
            bool isThisProjectActive = SectionsViewerFormModel.IsProjectActive(apea.Project);

            LockDownForm(isThisProjectActive);
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Makes the same call as LoadSettings, before the base load handling runs.
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Makes the same call as SaveSettings, before the base close handling runs.
            SaveFormSettings();

            base.SyrofenForm_Closed(sender, e);
        }

        private void SectionsViewerFormModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {

            // Elevation and relative-distance formats affect the chart, so it is redrawn at the
            // list's current position. Both checks below can match for the same event.
            if (afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)) ||
                afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DistanceRelativeDisplay)))
            {
                UpdateGutterSectionPlotAt(sectionsListView.ListViewModel.Position);
            }

            // Side-slope, length and area formats affect the grid columns. The cast assumes the
            // list's model is a GutterSectionPropertyGridEditorModel and throws
            // InvalidCastException otherwise.
            if (afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SideSlope)) ||
                afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)) ||
                afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area)))
            {
                ((GutterSectionPropertyGridEditorModel)sectionsListView.ListViewModel).FullRefresh();

                sectionsListView.RefreshUnitizedColumns();
            }
        }

        /// <summary>
        /// Detaches the list and the point control from the model and leaves them empty until a
        /// refresh request rebinds them through Reset. The chart and the grid are not touched.
        /// </summary>
        private void SectionsViewerFormModel_ResetGutterSectionsRequested(object sender, EventArgs e)
        {
            sectionsListView.UnbindToListViewModel();
            sectionsListView.ListViewModel = null;
            irregularGutterPointsControl.CollectionDomainFieldDefinition = null;
        }

        private void SectionsViewerFormModel_RefreshGutterSectionsRequested(object sender, EventArgs e)
        {
            // Reset then clears this definition and sets it again from the model.
            irregularGutterPointsControl.CollectionDomainFieldDefinition = SectionsViewerFormModel.GetIrregularSectionDefinition();
            Reset();
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The settings dialog is shown modally with a form model built by this form's model.
            // The form does not call Reset afterwards.
            GutterCrossSectionSettingsFormModel formModel = SectionsViewerFormModel.NewDTMDeriveGutterCrossSectionBatchRunFormModel();
            var form = new GutterCrossSectionSettingsForm(formModel);
            FormLibrary.ShowDialog(form, this, true);
        }

        #endregion
    }
}
