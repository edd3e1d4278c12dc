/*
 * Runs a dialog that shows two tree pickers side by side, one for scenarios and one for summary
 * fields, each driven by an editor model passed into the constructor. The overridden hooks add
 * help, localized text, icons and toolbar event wiring to the base form. Each tree has a toolbar
 * whose buttons are told apart by their Tag string and passed on to that tree model's ExpandAll or
 * CollapseAll. Layout, sizes and docking come from resources applied in InitializeComponent.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using System.Drawing;

namespace Syrofen.Drawing.Control.Forms
{
   public class CalculationSummaryGraphViewerOptionsForm : SyrofenForm
   {
      private Panel panelBottom;
      private Button buttonHelp;
      private Button buttonOK;
      private GroupBox groupBoxScenarios;
      private ToolBar toolBarScenarios;
      private Framework.Windows.Forms.Components.TreeViewControl treeViewScenarios;
      private ToolBarButton toolBarButtonScenariosExpandAll;
      private ToolBarButton toolBarButtonScenariosCollapseAll;
      private Framework.Windows.Forms.Components.TreeViewControl treeViewFields;
      private ToolBar toolBarFields;
      private ToolBarButton toolBarButtonFieldsExpandAll;
      private ToolBarButton toolBarButtonFieldsCollapseAll;
      private GroupBox groupBoxFields;
      private Panel panelScenarios;
      private Panel panelMain;
      private Panel panelCenter;
      private Panel panelFields;
      private Panel panelLeft;
      private Panel panelRight;
      private Panel panelInnerLeft;
      private Panel panelInnerRight;
      private Splitter splitterVertical;


      /// <summary>
      /// Chains to the full constructor with null for the form model and both tree models.
      /// </summary>
      public CalculationSummaryGraphViewerOptionsForm()
         : this(null, null, null)
      { }


      public CalculationSummaryGraphViewerOptionsForm(SyrofenFormModel formModel,
                                                      GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel,
                                                      GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel fieldsTreeModel)
         : base(formModel)
      {
         // InitializeComponent must come first: it creates both tree controls and sets their
         // TreeModel to null, so the models are assigned only afterwards.
         InitializeComponent();

         treeViewScenarios.TreeModel = scenarioTreeModel;
         treeViewFields.TreeModel = fieldsTreeModel;
      }


      /// <summary>
      /// Left empty, so the aenabled flag changes nothing on this form.
      /// </summary>
      protected override void LockDownForm(bool aenabled)
      { }


      protected override void InitializeBindings()
      {
         base.InitializeBindings();

         // Links the help button to its topic, then opens every node of both trees. The casts
         // require the models to be exactly the picker types given to the constructor; any other
         // model type throws InvalidCastException here.
         InitializeHelpEx(buttonHelp, "9067");
         ((GraphOptionsScenarioPickerTreeEditorModel)treeViewScenarios.TreeModel).ExpandAll();
         ((GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel)treeViewFields.TreeModel).ExpandAll();
      }


      protected override void InitializeEvents()
      {
         // Both toolbars are routed through Tag-based handlers rather than per-button events.
         toolBarScenarios.ButtonClick             += new ToolBarButtonClickEventHandler(toolBarScenarios_ButtonClick);
         toolBarFields.ButtonClick                += new ToolBarButtonClickEventHandler(toolBarFields_ButtonClick);
      }


      protected override void DisposeEvents()
      {
         // Unsubscribing with new delegate instances works because delegate equality compares
         // target and method, so these match the ones added in InitializeEvents.
         toolBarScenarios.ButtonClick             -= new ToolBarButtonClickEventHandler(toolBarScenarios_ButtonClick);
         toolBarFields.ButtonClick                -= new ToolBarButtonClickEventHandler(toolBarFields_ButtonClick);
      }
      

      protected override void InitializeText()
      {
         // The two toolbars reuse the same text keys, so their tooltips always read the same.
         toolBarButtonScenariosExpandAll.ToolTipText    = TextManager.Current["buttonExpandAll"];
         toolBarButtonScenariosCollapseAll.ToolTipText  = TextManager.Current["buttonCollapseAll"];
         toolBarButtonFieldsExpandAll.ToolTipText       = TextManager.Current["buttonExpandAll"];
         toolBarButtonFieldsCollapseAll.ToolTipText     = TextManager.Current["buttonCollapseAll"];
         buttonOK.Text                                  = TextManager.Current["buttonOk"];
         buttonHelp.Text                                = TextManager.Current["buttonHelp"];
         groupBoxScenarios.Text                         = TextManager.Current["hdwf.GraphViewerOptionsFormScenarios"];
         groupBoxFields.Text                            = TextManager.Current["hdwf.GraphViewerOptionsFormFields"];
         this.Text                                      = TextManager.Current["CalculationSummaryGraphOptionsTitle"];
      }


      protected override void InitializeVisually()
      {
         // One image list is shared by both trees, and the order of the adds sets image indices 0,
         // 1 and 2.
         ImageList fieldsScenariosImageList = new ImageList();

         fieldsScenariosImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
         fieldsScenariosImageList.Images.Add((Icon)GraphicResourceManager.Current["flextableresultfield"]);
         fieldsScenariosImageList.Images.Add((Icon)GraphicResourceManager.Current["folderclosed"]);

         treeViewFields.TreeViewImageList                      = fieldsScenariosImageList;
         treeViewScenarios.TreeViewImageList                    = fieldsScenariosImageList;

         // The order of these adds sets the ImageIndex values below: expand is 0 and collapse is
         // 1. Reordering the adds without changing the indices swaps the icons.
         ImageList toolbarsImageList = new ImageList();
         toolbarsImageList.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
         toolbarsImageList.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);

         toolBarFields.ImageList                   = toolbarsImageList;
         toolBarButtonFieldsExpandAll.ImageIndex   = 0;
         toolBarButtonFieldsCollapseAll.ImageIndex = 1;

         toolBarScenarios.ImageList                 = toolbarsImageList;
         toolBarButtonScenariosExpandAll.ImageIndex = 0;
         toolBarButtonScenariosCollapseAll.ImageIndex = 1;


         this.Icon = (Icon)GraphicResourceManager.Current["graph"];
      }
      


      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Owned components are released only on an explicit dispose, not when the finalizer runs.
         if (disposing)
         {
            // The guard is needed because InitializeComponent never assigns components, so it can
            // still be null here.
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }


      #region Win Form Designer generated code
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private Container components = null;


      private void toolBarScenarios_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
      {
         // The Tag strings are set in InitializeComponent. A button with any other Tag, or a null
         // Tag, matches no case and does nothing.
         switch((string)e.Button.Tag)
         {
            case "ExpandAll":
               // The button is shown as pushed while the model expands and is released once the
               // call returns.
               e.Button.Pushed = true;
               ((GraphOptionsScenarioPickerTreeEditorModel)treeViewScenarios.TreeModel).ExpandAll();
               e.Button.Pushed = false;
               break;
            case "CollapseAll":
               e.Button.Pushed = true;
               ((GraphOptionsScenarioPickerTreeEditorModel)treeViewScenarios.TreeModel).CollapseAll();
               e.Button.Pushed = false;
               break;
         }
      }


      private void toolBarFields_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
      {
         // Mirrors the scenario handler, but acts on the fields tree model.
         switch((string)e.Button.Tag)
         {
            case "ExpandAll":
               e.Button.Pushed = true;
               ((GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel)treeViewFields.TreeModel).ExpandAll();
               e.Button.Pushed = false;
               break;
            case "CollapseAll":
               e.Button.Pushed = true;
               ((GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel)treeViewFields.TreeModel).CollapseAll();
               e.Button.Pushed = false;
               break;
         }

      }


      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculationSummaryGraphViewerOptionsForm));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBoxScenarios = new System.Windows.Forms.GroupBox();
			this.panelScenarios = new System.Windows.Forms.Panel();
			this.toolBarScenarios = new System.Windows.Forms.ToolBar();
			this.toolBarButtonScenariosExpandAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonScenariosCollapseAll = new System.Windows.Forms.ToolBarButton();
			this.treeViewScenarios = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelCenter = new System.Windows.Forms.Panel();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelInnerRight = new System.Windows.Forms.Panel();
			this.groupBoxFields = new System.Windows.Forms.GroupBox();
			this.panelFields = new System.Windows.Forms.Panel();
			this.treeViewFields = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.toolBarFields = new System.Windows.Forms.ToolBar();
			this.toolBarButtonFieldsExpandAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFieldsCollapseAll = new System.Windows.Forms.ToolBarButton();
			this.panelInnerLeft = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelBottom.SuspendLayout();
			this.groupBoxScenarios.SuspendLayout();
			this.panelScenarios.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.panelCenter.SuspendLayout();
			this.panelInnerRight.SuspendLayout();
			this.groupBoxFields.SuspendLayout();
			this.panelFields.SuspendLayout();
			this.panelInnerLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonOK);
			this.panelBottom.Controls.Add(this.buttonHelp);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// groupBoxScenarios
			// 
			this.groupBoxScenarios.Controls.Add(this.panelScenarios);
			resources.ApplyResources(this.groupBoxScenarios, "groupBoxScenarios");
			this.groupBoxScenarios.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxScenarios.Name = "groupBoxScenarios";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxScenarios, ((bool)(resources.GetObject("groupBoxScenarios.ShowHelp"))));
			this.groupBoxScenarios.TabStop = false;
			// 
			// panelScenarios
			// 
			this.panelScenarios.Controls.Add(this.toolBarScenarios);
			this.panelScenarios.Controls.Add(this.treeViewScenarios);
			resources.ApplyResources(this.panelScenarios, "panelScenarios");
			this.panelScenarios.Name = "panelScenarios";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelScenarios, ((bool)(resources.GetObject("panelScenarios.ShowHelp"))));
			// 
			// toolBarScenarios
			// 
			resources.ApplyResources(this.toolBarScenarios, "toolBarScenarios");
			this.toolBarScenarios.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									  this.toolBarButtonScenariosExpandAll,
																									  this.toolBarButtonScenariosCollapseAll});
			this.toolBarScenarios.Divider = false;
			this.toolBarScenarios.Name = "toolBarScenarios";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarScenarios, ((bool)(resources.GetObject("toolBarScenarios.ShowHelp"))));
			// 
			// toolBarButtonScenariosExpandAll
			// 
			this.toolBarButtonScenariosExpandAll.Name = "toolBarButtonScenariosExpandAll";
			this.toolBarButtonScenariosExpandAll.Tag = "ExpandAll";
			// 
			// toolBarButtonScenariosCollapseAll
			// 
			this.toolBarButtonScenariosCollapseAll.Name = "toolBarButtonScenariosCollapseAll";
			this.toolBarButtonScenariosCollapseAll.Tag = "CollapseAll";
			// 
			// treeViewScenarios
			// 
			resources.ApplyResources(this.treeViewScenarios, "treeViewScenarios");
			this.treeViewScenarios.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewScenarios.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			this.treeViewScenarios.EditAfterAdd = true;
			this.treeViewScenarios.Name = "treeViewScenarios";
			this.treeViewScenarios.ReflectChildOrder = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewScenarios, ((bool)(resources.GetObject("treeViewScenarios.ShowHelp"))));
			this.treeViewScenarios.TreeModel = null;
			this.treeViewScenarios.TreeViewImageList = null;
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelCenter);
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Name = "panelMain";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, ((bool)(resources.GetObject("panelMain.ShowHelp"))));
			// 
			// panelCenter
			// 
			this.panelCenter.Controls.Add(this.splitterVertical);
			this.panelCenter.Controls.Add(this.panelInnerRight);
			this.panelCenter.Controls.Add(this.panelInnerLeft);
			this.panelCenter.Controls.Add(this.panelRight);
			this.panelCenter.Controls.Add(this.panelLeft);
			resources.ApplyResources(this.panelCenter, "panelCenter");
			this.panelCenter.Name = "panelCenter";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelCenter, ((bool)(resources.GetObject("panelCenter.ShowHelp"))));
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
			this.splitterVertical.TabStop = false;
			// 
			// panelInnerRight
			// 
			this.panelInnerRight.Controls.Add(this.groupBoxFields);
			resources.ApplyResources(this.panelInnerRight, "panelInnerRight");
			this.panelInnerRight.Name = "panelInnerRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelInnerRight, ((bool)(resources.GetObject("panelInnerRight.ShowHelp"))));
			// 
			// groupBoxFields
			// 
			this.groupBoxFields.Controls.Add(this.panelFields);
			resources.ApplyResources(this.groupBoxFields, "groupBoxFields");
			this.groupBoxFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxFields.Name = "groupBoxFields";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxFields, ((bool)(resources.GetObject("groupBoxFields.ShowHelp"))));
			this.groupBoxFields.TabStop = false;
			// 
			// panelFields
			// 
			this.panelFields.Controls.Add(this.treeViewFields);
			this.panelFields.Controls.Add(this.toolBarFields);
			resources.ApplyResources(this.panelFields, "panelFields");
			this.panelFields.Name = "panelFields";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelFields, ((bool)(resources.GetObject("panelFields.ShowHelp"))));
			// 
			// treeViewFields
			// 
			resources.ApplyResources(this.treeViewFields, "treeViewFields");
			this.treeViewFields.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewFields.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			this.treeViewFields.EditAfterAdd = true;
			this.treeViewFields.Name = "treeViewFields";
			this.treeViewFields.ReflectChildOrder = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewFields, ((bool)(resources.GetObject("treeViewFields.ShowHelp"))));
			this.treeViewFields.TreeModel = null;
			this.treeViewFields.TreeViewImageList = null;
			// 
			// toolBarFields
			// 
			resources.ApplyResources(this.toolBarFields, "toolBarFields");
			this.toolBarFields.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								this.toolBarButtonFieldsExpandAll,
																								this.toolBarButtonFieldsCollapseAll});
			this.toolBarFields.Divider = false;
			this.toolBarFields.Name = "toolBarFields";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarFields, ((bool)(resources.GetObject("toolBarFields.ShowHelp"))));
			// 
			// toolBarButtonFieldsExpandAll
			// 
			this.toolBarButtonFieldsExpandAll.Name = "toolBarButtonFieldsExpandAll";
			this.toolBarButtonFieldsExpandAll.Tag = "ExpandAll";
			// 
			// toolBarButtonFieldsCollapseAll
			// 
			this.toolBarButtonFieldsCollapseAll.Name = "toolBarButtonFieldsCollapseAll";
			this.toolBarButtonFieldsCollapseAll.Tag = "CollapseAll";
			// 
			// panelInnerLeft
			// 
			this.panelInnerLeft.Controls.Add(this.groupBoxScenarios);
			resources.ApplyResources(this.panelInnerLeft, "panelInnerLeft");
			this.panelInnerLeft.Name = "panelInnerLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelInnerLeft, ((bool)(resources.GetObject("panelInnerLeft.ShowHelp"))));
			// 
			// panelRight
			// 
			resources.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
			// 
			// panelLeft
			// 
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
			// 
			// CalculationSummaryGraphViewerOptionsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelBottom);
			this.MinimizeBox = false;
			this.Name = "CalculationSummaryGraphViewerOptionsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.panelBottom.ResumeLayout(false);
			this.groupBoxScenarios.ResumeLayout(false);
			this.panelScenarios.ResumeLayout(false);
			this.panelScenarios.PerformLayout();
			this.panelMain.ResumeLayout(false);
			this.panelCenter.ResumeLayout(false);
			this.panelInnerRight.ResumeLayout(false);
			this.groupBoxFields.ResumeLayout(false);
			this.panelFields.ResumeLayout(false);
			this.panelFields.PerformLayout();
			this.panelInnerLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
