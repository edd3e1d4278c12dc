/*
 * A small tool-window toolbar that lets the user drive the model's multiple-selection helper
 * (MultipleSelectEx) while picking elements to close. Toolbar clicks are routed by each button's
 * Tag string and either change the helper's selection mode or style or call methods on the form
 * model. The helper's change events flow back into the Update methods, which re-sync the checked
 * buttons and choose whether the active toolbar or the single Resume button is shown. The form
 * closes itself when the helper reports that the selection ended; a close from any other path
 * cancels both the selection and the user interaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    /// <summary>
    /// Form used to help with graphical selection of elements to close
    /// </summary>
    public class ElementsToCloseSelectionAssistForm : SyrofenModelessForm
    {
        #region Fields

        /// <summary>
        /// Holds disposable components; InitializeComponent does not create it, so
        /// InitializeVisually creates it when needed and the ImageList built there is released
        /// through it in Dispose.
        /// </summary>
        private IContainer components;

        private ToolBarButton toolBarButtonIsolate;

        private System.Windows.Forms.ToolStripButton toolStripButtonDone;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator0;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectByPolygon;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonInvertSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonClear;
        /// <summary>
        /// Holds only the Resume toolbar and is shown while the helper's interaction mode is
        /// Suspended.
        /// </summary>
        private Panel panelSuspend;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripSuspend;
        private ToolStripButton toolStripButtonResume;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripElementsToClose;
        /// <summary>
        /// Holds the main selection toolbar and is shown while the helper's interaction mode is
        /// Active.
        /// </summary>
        private Panel panelActive;

        /// <summary>
        /// Starts true so any close counts as a cancel; only MultipleSelectEx_SelectionEnded clears
        /// it before closing the form.
        /// </summary>
        private bool m_boolIsCancelled = true;
        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ElementsToCloseSelectionAssistForm(SyrofenFormModel formModel) : base(formModel)
        {
            // Must run before InitializeFormLocation, which reads Width and Height as applied from
            // the resources here.
            InitializeComponent();

            InitializeFormLocation();
        }
        #endregion //Constructors

        #region Methods

        #region Initialize

        protected override void InitializeText()
        {
            // Without a model the designer's text and tooltips are left as they are.
            if (FormModel == null) return;

            Text = FormModel.Label;

            this.toolStripButtonDone.ToolTipText = TextManager.Current["tooltipDone"];
            this.toolStripButtonAdd.ToolTipText = TextManager.Current["tooltipAdd"];
            this.toolStripButtonRemove.ToolTipText = TextManager.Current["tooltipRemove"];
            this.toolStripButtonSelectByPolygon.ToolTipText = TextManager.Current["tooltipSelectByPolygon"];
            this.toolStripButtonFind.ToolTipText = TextManager.Current["tooltipFind"];
            this.toolStripButtonInvertSelection.ToolTipText = TextManager.Current["tooltipInvertSelection"];
            this.toolStripButtonClear.ToolTipText = TextManager.Current["tooltipClear"];
        }

        protected override void InitializeVisually()
        {
            if (FormModel == null) return;

            if (components == null)
            {
                components = new Container();
            }
            // The ImageList is created inside components so it is disposed together with the form.
            ImageList images = new ImageList(components);
            Icon icoDone = GraphicResourceManager.Current["done"] as Icon;
            Icon icoAdd = GraphicResourceManager.Current["selectionadd"] as Icon;
            Icon icoRemove = GraphicResourceManager.Current["selectionremove"] as Icon;
            Icon icoSelectByPoly = GraphicResourceManager.Current["selectbypolygon"] as Icon;
            Icon icoSelectInDrawing = GraphicResourceManager.Current["selectindrawing"] as Icon;
            Icon icoFind = GraphicResourceManager.Current["find"] as Icon;
            Icon icoInvertSelection = GraphicResourceManager.Current["invertselection"] as Icon;
            Icon icoClearSelection = GraphicResourceManager.Current["clearselection"] as Icon;
            Icon icoSelect = GraphicResourceManager.Current["select"] as Icon;

            // The order of these Add calls fixes the ImageIndex values below: 0 done, 1 add, 2
            // remove, 3 polygon, 4 select in drawing, 5 find, 6 invert, 7 clear, and 8 and 9 both
            // the select icon.
            images.Images.Add(icoDone);
            images.Images.Add(icoAdd);
            images.Images.Add(icoRemove);
            images.Images.Add(icoSelectByPoly);
            images.Images.Add(icoSelectInDrawing);
            images.Images.Add(icoFind);
            images.Images.Add(icoInvertSelection);
            images.Images.Add(icoClearSelection);
            images.Images.Add(icoSelect);
            images.Images.Add(icoSelect);

            // Both strips share one list, which is why Resume can use index 8 from the same
            // numbering.
            toolStripElementsToClose.ImageList = images;
            toolStripSuspend.ImageList = images;

            toolStripButtonDone.ImageIndex = 0;
            toolStripButtonAdd.ImageIndex = 1;
            toolStripButtonRemove.ImageIndex = 2;
            toolStripButtonSelectByPolygon.ImageIndex = 3;
            toolStripButtonFind.ImageIndex = 5;
            toolStripButtonInvertSelection.ImageIndex = 6;
            toolStripButtonClear.ImageIndex = 7;
            toolStripButtonResume.ImageIndex = 8;

            // NOTE: Support polygon selection
            toolStripButtonSelectByPolygon.Visible = ElementsToCloseAssistFormModel.SupportsSelectionStyle;
            // Each separator sits just before its button in the strip, so it is hidden with that
            // button and no stray divider is left behind.
            toolStripSeparator1.Visible = toolStripButtonSelectByPolygon.Visible;

            // NOTE: Extended details - Support Invert Selection
            toolStripButtonInvertSelection.Visible = ElementsToCloseAssistFormModel.MultipleSelectEx.SupportsInvertSelection;
            toolStripSeparator3.Visible = toolStripButtonInvertSelection.Visible;

            // NOTE: Extended details - Support Clear Selection
            toolStripButtonClear.Visible = ElementsToCloseAssistFormModel.MultipleSelectEx.SupportsClearSelection;
            toolStripSeparator4.Visible = toolStripButtonClear.Visible;

            // Brings the checked states and panel visibility in line with the helper's current
            // state before any change event arrives.
            UpdateAddToolStatus();
            UpdateSelectionStyleToolStatus();
            UpdateInteractionModeStatus();
        }

        protected override void InitializeEvents()
        {
            if (FormModel == null) return;

            // These handlers keep the toolbar in step with the helper, and SelectionEnded closes
            // the form; DisposeEvents removes exactly the same four handlers.
            ElementsToCloseAssistFormModel.MultipleSelectEx.InteractionModeChanged += HandleMultiPick_InteractionModeChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionStyleChanged += HandleMultipleSelect_SelectionStyleChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionModeChanged += HandleMultiPick_SelectionModeChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionEnded += MultipleSelectEx_SelectionEnded;
        }

        protected override void DisposeEvents()
        {
            if (FormModel == null) return;

            ElementsToCloseAssistFormModel.MultipleSelectEx.InteractionModeChanged -= HandleMultiPick_InteractionModeChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionStyleChanged -= HandleMultipleSelect_SelectionStyleChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionModeChanged -= HandleMultiPick_SelectionModeChanged;
            ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionEnded -= MultipleSelectEx_SelectionEnded;
        }

        /// <summary>
        /// Initialize the location of the form so it shows above the clicked location of the mouse 
        /// </summary>
        private void InitializeFormLocation()
        {
            // Places the form up and to the right of the cursor, then clamps it to the screen
            // under the cursor. For example, with Height 60 and the cursor at (500, 400), the
            // offset is 30 and the form goes to (530, 310); with the cursor at Y 50, Y becomes -40
            // and is clamped up to the screen's top edge. The horizontal offset is also based on
            // Height.
            Point ptCursor = Control.MousePosition;
            Screen screen = Screen.FromPoint(ptCursor);

            int nHeightOffset = Height / 2;
            Point pointLocation = new Point(ptCursor.X + nHeightOffset, ptCursor.Y - nHeightOffset * 3);
            pointLocation.X = Math.Max(pointLocation.X, screen.Bounds.Left);
            pointLocation.X = Math.Min(pointLocation.X, screen.Bounds.Right - Width);
            pointLocation.Y = Math.Max(pointLocation.Y, screen.Bounds.Top);
            pointLocation.Y = Math.Min(pointLocation.Y, screen.Bounds.Bottom - Height);
            Location = pointLocation;
        }
        #endregion // Initialize

        #region UpdateControlStatus

        private void UpdateAddToolStatus()
        {
            if (FormModel == null)
            {
                return;
            }

            // Add and Remove act as a radio pair: Remove shows as checked whenever the mode is
            // anything other than Add.
            toolStripButtonAdd.Checked = ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add;
            toolStripButtonRemove.Checked = !toolStripButtonAdd.Checked;
        }

        private void UpdateSelectionStyleToolStatus()
        {
            if (FormModel == null)
            {
                return;
            }

            // The polygon button is checked only for the Polygon style; any other style leaves it
            // unchecked.
            toolStripButtonSelectByPolygon.Checked = (ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Polygon);
        }

        #endregion // UpdateControlStatus

        #region Event Handlers

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Handlers are removed first, so any helper events raised by the cancel calls below
            // are not handled by this closing form.
            DisposeEvents();

            // Still true unless the close came from SelectionEnded, so closing by the title bar or
            // from outside is treated like pressing Escape.
            if (m_boolIsCancelled)
            {
                //Treat this like an escape
                ElementsToCloseAssistFormModel.MultipleSelectEx.CancelSelection();

                ElementsToCloseAssistFormModel.CancelUserInteraction();
            }

            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Empty overrides replace the base handling, so this form does nothing when the
        /// application is locked or unlocked.
        /// </summary>
        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
        }

        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
        }
        #endregion //Event Handlers

        #region Shortcut Properties

        private ElementsToCloseAssistFormModel ElementsToCloseAssistFormModel
        {
            get
            {
                // Returns null when the model is of another type; the null guards elsewhere only
                // test FormModel, so the model is expected to be an
                // ElementsToCloseAssistFormModel.
                return FormModel as ElementsToCloseAssistFormModel;
            }
        }

        #endregion // Shortcut Properties

        /// <summary>
        /// When a CandidateElementsToCloseForm closes, the active panel is enabled again, and the
        /// IDs chosen there are added to the model only if that dialog ended with OK.
        /// </summary>
        private void QucikSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender is CandidateElementsToCloseForm)
            {
                panelActive.Enabled = true;
                CandidateElementsToCloseForm qs = sender as CandidateElementsToCloseForm;
                if (qs.DialogResult == DialogResult.OK)
                {
                    HmIDCollection ids = qs.SelectedElementIds;
                    ElementsToCloseAssistFormModel.AddElements(ids);
                }
            }
        }

        #region Tools
        private void toolStripElementsToClose_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each button's Tag is set in InitializeComponent and must match one of the case
            // labels; an unmatched tag does nothing.
            ToolStripButton btn = e.ClickedItem as ToolStripButton;
            string tag = btn.Tag.ToString();
            switch (tag)
            {
                case "Done":
                    ElementsToCloseAssistFormModel.MultipleSelectEx.EndSelection();
                    break;
                case "SelectByPolygon":
                    // NOTE: unwrap toggle button here as ToolStripButton functionality
                    btn.Checked = !btn.Checked;
                    if (btn.Checked)
                    {
                        ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.Polygon;
                    }
                    else
                    {
                        ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.Default;
                    }
                    break;
                case "Add":
                    // Clicking the already active mode sets nothing on the helper, so the buttons
                    // are re-synced directly here. Otherwise the new mode is set and the buttons
                    // update through HandleMultiPick_SelectionModeChanged.
                    if (ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add)
                    {
                        UpdateAddToolStatus();
                    }
                    else
                    {
                        ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Add;
                    }
                    break;
                case "Remove":
                    // Same pattern as Add, with the roles reversed.
                    if (ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Remove)
                    {
                        UpdateAddToolStatus();
                    }
                    else
                    {
                        ElementsToCloseAssistFormModel.MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Remove;
                    }
                    break;
                case "Find":
                    Find();
                    break;
                case "InvertSelection":
                    ElementsToCloseAssistFormModel.InvertSelection();
                    break;
                case "Clear":
                     // Button2 (No) is the default, so pressing Enter does not clear; only an
                     // explicit Yes calls ClearSelection.
                     if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["MultiPick_ClearSelectionQuestion"],
                        TextManager.Current["MultiPick_ClearSelectionTitle"], MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes)
                    {
                        ElementsToCloseAssistFormModel.ClearSelection();
                    }
                    break;
            }
        }

        private void Find()
        {
            // The search dialog offers only the model's valid element types, and it opens modally
            // over the model's owner window.
            DomainElementSearchFormModel deFormModel = new DomainElementSearchFormModel(ElementsToCloseAssistFormModel.ValidElementTypeIds);
            DomainElementSearchForm deFindForm = new DomainElementSearchForm(deFormModel);

            int nElementTypeToFind = -1;

            // Only on OK does the chosen item replace -1 and reach ExecuteAndPublishQueryResults;
            // the dialog is disposed in both cases.
            if (FormLibrary.ShowDialog(deFindForm, ElementsToCloseAssistFormModel.OwnerWindow, false) == DialogResult.OK)
            {
                nElementTypeToFind = deFormModel.SelectedItem;
                ElementsToCloseAssistFormModel.ExecuteAndPublishQueryResults(nElementTypeToFind);
            }
            deFindForm.Dispose();
        }
        #endregion //Tools

        private void HandleMultiPick_InteractionModeChanged(object sender, InteractionModeChangedEventArgs e)
        {
            UpdateInteractionModeStatus();
        }

        private void HandleMultipleSelect_SelectionStyleChanged(object sender, MultiSelectSelectionStyleChangedEventArgs e)
        {
            UpdateSelectionStyleToolStatus();
        }

        private void HandleMultiPick_SelectionModeChanged(object sender, MultiPickSelectionModeChangedEventArgs e)
        {
            UpdateAddToolStatus();
        }

        private void UpdateInteractionModeStatus()
        {
            if (FormModel == null)
            {
                return;
            }

            // The two panels are driven by the same mode, so at most one is visible; a mode that
            // is neither Active nor Suspended hides both.
            panelActive.Visible = (ElementsToCloseAssistFormModel.MultipleSelectEx.InteractionMode == InteractionMode.Active);
            panelSuspend.Visible = (ElementsToCloseAssistFormModel.MultipleSelectEx.InteractionMode == InteractionMode.Suspended);

            // Re-enables the panel and every strip item, including separators, so that a panel
            // disabled earlier, for example while the candidate dialog was open, works again.
            if (panelActive.Visible)
            {
                panelActive.Enabled = true;
                for (int i = 0; i < toolStripElementsToClose.Items.Count; ++i)
                {
                    toolStripElementsToClose.Items[i].Enabled = true;
                }
            }
            if (panelSuspend.Visible)
            {
                panelSuspend.Enabled = true;
            }
        }

        private void MultipleSelectEx_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            // Cleared before Close so SyrofenForm_Closing does not treat a finished selection as a
            // cancel.
            m_boolIsCancelled = false;
            this.Close();
        }


        #endregion //Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases components, which includes the ImageList built in InitializeVisually, only
            // on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementsToCloseSelectionAssistForm));
            this.toolBarButtonIsolate = new System.Windows.Forms.ToolBarButton();
            this.toolStripButtonDone = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator0 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSelectByPolygon = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonInvertSelection = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripElementsToClose = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.panelActive = new System.Windows.Forms.Panel();
            this.panelSuspend = new System.Windows.Forms.Panel();
            this.toolStripButtonResume = new System.Windows.Forms.ToolStripButton();
            this.toolStripSuspend = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.panelTopLevelClientArea.SuspendLayout();
            this.toolStripElementsToClose.SuspendLayout();
            this.panelActive.SuspendLayout();
            this.panelSuspend.SuspendLayout();
            this.toolStripSuspend.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.panelActive);
            this.panelTopLevelClientArea.Controls.Add(this.panelSuspend);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // toolBarButtonIsolate
            // 
            this.toolBarButtonIsolate.Name = "toolBarButtonIsolate";
            this.toolBarButtonIsolate.Tag = "Isolate";
            // 
            // toolStripButtonDone
            // 
            this.toolStripButtonDone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDone, "toolStripButtonDone");
            this.toolStripButtonDone.Name = "toolStripButtonDone";
            this.toolStripButtonDone.Tag = "Done";
            // 
            // toolStripSeparator0
            // 
            this.toolStripSeparator0.Name = "toolStripSeparator0";
            resources.ApplyResources(this.toolStripSeparator0, "toolStripSeparator0");
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Tag = "Add";
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Tag = "Remove";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonSelectByPolygon
            // 
            this.toolStripButtonSelectByPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelectByPolygon, "toolStripButtonSelectByPolygon");
            this.toolStripButtonSelectByPolygon.Name = "toolStripButtonSelectByPolygon";
            this.toolStripButtonSelectByPolygon.Tag = "SelectByPolygon";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonFind
            // 
            this.toolStripButtonFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFind, "toolStripButtonFind");
            this.toolStripButtonFind.Name = "toolStripButtonFind";
            this.toolStripButtonFind.Tag = "Find";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonInvertSelection
            // 
            this.toolStripButtonInvertSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonInvertSelection, "toolStripButtonInvertSelection");
            this.toolStripButtonInvertSelection.Name = "toolStripButtonInvertSelection";
            this.toolStripButtonInvertSelection.Tag = "InvertSelection";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonClear
            // 
            this.toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonClear, "toolStripButtonClear");
            this.toolStripButtonClear.Name = "toolStripButtonClear";
            this.toolStripButtonClear.Tag = "Clear";
            // 
            // toolStripElementsToClose
            // 
            resources.ApplyResources(this.toolStripElementsToClose, "toolStripElementsToClose");
            this.toolStripElementsToClose.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripElementsToClose.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripElementsToClose.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDone,
            this.toolStripSeparator0,
            this.toolStripButtonAdd,
            this.toolStripButtonRemove,
            this.toolStripSeparator1,
            this.toolStripButtonSelectByPolygon,
            this.toolStripSeparator2,
            this.toolStripButtonFind,
            this.toolStripSeparator3,
            this.toolStripButtonInvertSelection,
            this.toolStripSeparator4,
            this.toolStripButtonClear});
            this.toolStripElementsToClose.Name = "toolStripElementsToClose";
            this.toolStripElementsToClose.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripElementsToClose_ItemClicked);
            // 
            // panelActive
            // 
            this.panelActive.Controls.Add(this.toolStripElementsToClose);
            resources.ApplyResources(this.panelActive, "panelActive");
            this.panelActive.Name = "panelActive";
            // 
            // panelSuspend
            // 
            this.panelSuspend.Controls.Add(this.toolStripSuspend);
            resources.ApplyResources(this.panelSuspend, "panelSuspend");
            this.panelSuspend.Name = "panelSuspend";
            // 
            // toolStripButtonResume
            // 
            resources.ApplyResources(this.toolStripButtonResume, "toolStripButtonResume");
            this.toolStripButtonResume.Name = "toolStripButtonResume";
            this.toolStripButtonResume.Tag = "ResumeSelection";
            this.toolStripButtonResume.Click += new System.EventHandler(this.toolStripButtonResume_Click);
            // 
            // toolStripSuspend
            // 
            resources.ApplyResources(this.toolStripSuspend, "toolStripSuspend");
            this.toolStripSuspend.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripSuspend.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSuspend.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonResume});
            this.toolStripSuspend.Name = "toolStripSuspend";
            // 
            // ElementsToCloseSelectionAssistForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ElementsToCloseSelectionAssistForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.toolStripElementsToClose.ResumeLayout(false);
            this.toolStripElementsToClose.PerformLayout();
            this.panelActive.ResumeLayout(false);
            this.panelActive.PerformLayout();
            this.panelSuspend.ResumeLayout(false);
            this.panelSuspend.PerformLayout();
            this.toolStripSuspend.ResumeLayout(false);
            this.toolStripSuspend.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void toolStripButtonResume_Click(object sender, EventArgs e)
        {
            // Returning to Active is left to the InteractionModeChanged event, whose handler
            // switches the panels back through UpdateInteractionModeStatus.
            ElementsToCloseAssistFormModel.MultipleSelectEx.InteractionMode = InteractionMode.Active;
        }
    }
}
