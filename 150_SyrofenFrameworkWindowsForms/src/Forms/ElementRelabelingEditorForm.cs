/*
 * Lets the user rewrite the labels of all elements in a flex table model with one of three
 * operations: add a prefix and suffix, renumber with a start value, step, digit count, prefix and
 * suffix, or find and replace text. The operation is stored in the "RelabelOperation" field of a
 * lazily built editor model and decides which of three group boxes is visible. Leaving an input
 * field rebuilds a one-line preview. The renumber fields are parsed and checked, and the first
 * failing message is kept in aerrorString, shown in the status bar, and blocks both the preview
 * and Apply. Apply collects element ids in table order, asks the editor model for new labels, and
 * hands them back to the table model with its "Label" field definition.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
   /// <summary>
   /// Dialog form with three overlapping group boxes, one per relabel operation. Only one group is
   /// made visible at a time; the other two are always hidden.
   /// </summary>
   public class ElementRelabelingEditorForm : SyrofenForm
   {
      #region Windows Form Designer generated code


      private System.Windows.Forms.GroupBox groupBoxRelabelOperation;
      private System.Windows.Forms.GroupBox groupBoxPreview;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRelabelOperation;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPreview;
      private System.Windows.Forms.GroupBox groupBoxRelabel;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReplaceFind;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReplaceReplaceWith;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReplaceMatchCase;
      private System.Windows.Forms.Button buttonApply;
      private System.Windows.Forms.Button buttonClose;
      private System.Windows.Forms.ErrorProvider errorProvider1;
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button buttonHelp;
      private System.Windows.Forms.GroupBox groupBoxRenumber;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRenumberNext;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRenumberIncrement;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRenumberPrefix;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRenumberDigits;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRenumberSuffix;
      private System.Windows.Forms.GroupBox groupBoxAppend;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAppendPrefix;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAppendSuffix;
      private System.Windows.Forms.StatusBar statusBar;
      private System.Windows.Forms.StatusBarPanel statusBarPanelError;
      /// <summary>
      /// Optional title from the second constructor. When it stays null, InitializeText uses the
      /// "ElementRelabelingFormTitle" text resource instead.
      /// </summary>
      private string m_formTitle;


      /// <summary>
      /// Designer layout. Sizes, positions and captions of every control come from the form's
      /// resources. Each FieldDefinitionControl starts with a null FieldDefinition, and stays
      /// unusable until InitializeBindings assigns one. buttonApply carries DialogResult.OK and
      /// buttonClose carries Cancel, so when the form is shown modally either button also ends the
      /// dialog once its click is handled. fdcPreview gets no label area (0 and 100 percent) and is
      /// skipped by the Tab key.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementRelabelingEditorForm));
         this.groupBoxRelabelOperation = new System.Windows.Forms.GroupBox();
         this.fdcRelabelOperation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.statusBar = new System.Windows.Forms.StatusBar();
         this.statusBarPanelError = new System.Windows.Forms.StatusBarPanel();
         this.groupBoxAppend = new System.Windows.Forms.GroupBox();
         this.fdcAppendSuffix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcAppendPrefix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxRenumber = new System.Windows.Forms.GroupBox();
         this.fdcRenumberSuffix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcRenumberDigits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcRenumberPrefix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcRenumberIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcRenumberNext = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxPreview = new System.Windows.Forms.GroupBox();
         this.fdcPreview = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxRelabel = new System.Windows.Forms.GroupBox();
         this.fdcReplaceMatchCase = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcReplaceReplaceWith = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcReplaceFind = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.buttonApply = new System.Windows.Forms.Button();
         this.buttonClose = new System.Windows.Forms.Button();
         this.buttonHelp = new System.Windows.Forms.Button();
         this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
         this.groupBoxRelabelOperation.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).BeginInit();
         this.groupBoxAppend.SuspendLayout();
         this.groupBoxRenumber.SuspendLayout();
         this.groupBoxPreview.SuspendLayout();
         this.groupBoxRelabel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
         this.SuspendLayout();
         // 
         // groupBoxRelabelOperation
         // 
         this.groupBoxRelabelOperation.Controls.Add(this.fdcRelabelOperation);
         this.groupBoxRelabelOperation.FlatStyle = System.Windows.Forms.FlatStyle.System;
         resources.ApplyResources(this.groupBoxRelabelOperation, "groupBoxRelabelOperation");
         this.groupBoxRelabelOperation.Name = "groupBoxRelabelOperation";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRelabelOperation, ((bool)(resources.GetObject("groupBoxRelabelOperation.ShowHelp"))));
         this.groupBoxRelabelOperation.TabStop = false;
         // 
         // fdcRelabelOperation
         // 
         this.fdcRelabelOperation.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRelabelOperation.ControlWidthPercent = 50;
         this.fdcRelabelOperation.ExpandInputControlOverUnitLabel = true;
         this.fdcRelabelOperation.FieldDefinition = null;
         this.fdcRelabelOperation.FieldDefinitionName = null;
         this.fdcRelabelOperation.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRelabelOperation.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRelabelOperation, "fdcRelabelOperation");
         this.fdcRelabelOperation.ManualSizing = true;
         this.fdcRelabelOperation.Name = "fdcRelabelOperation";
         this.fdcRelabelOperation.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRelabelOperation, ((bool)(resources.GetObject("fdcRelabelOperation.ShowHelp"))));
         this.fdcRelabelOperation.SupportsTooltips = false;
         this.fdcRelabelOperation.TooltipAutoPopDelay = 0;
         this.fdcRelabelOperation.UseDropdownButton = false;
         this.fdcRelabelOperation.UseExtraEditButton2 = false;
         // 
         // statusBar
         // 
         resources.ApplyResources(this.statusBar, "statusBar");
         this.statusBar.Name = "statusBar";
         this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelError});
         this.helpProviderSyrofenForm.SetShowHelp(this.statusBar, ((bool)(resources.GetObject("statusBar.ShowHelp"))));
         this.statusBar.ShowPanels = true;
         this.statusBar.SizingGrip = false;
         // 
         // statusBarPanelError
         // 
         this.statusBarPanelError.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
         resources.ApplyResources(this.statusBarPanelError, "statusBarPanelError");
         // 
         // groupBoxAppend
         // 
         this.groupBoxAppend.Controls.Add(this.fdcAppendSuffix);
         this.groupBoxAppend.Controls.Add(this.fdcAppendPrefix);
         resources.ApplyResources(this.groupBoxAppend, "groupBoxAppend");
         this.groupBoxAppend.Name = "groupBoxAppend";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxAppend, ((bool)(resources.GetObject("groupBoxAppend.ShowHelp"))));
         this.groupBoxAppend.TabStop = false;
         // 
         // fdcAppendSuffix
         // 
         this.fdcAppendSuffix.BackColor = System.Drawing.SystemColors.Control;
         this.fdcAppendSuffix.ControlWidthPercent = 50;
         this.fdcAppendSuffix.ExpandInputControlOverUnitLabel = true;
         this.fdcAppendSuffix.FieldDefinition = null;
         this.fdcAppendSuffix.FieldDefinitionName = null;
         this.fdcAppendSuffix.InputBackColor = System.Drawing.Color.Empty;
         this.fdcAppendSuffix.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcAppendSuffix, "fdcAppendSuffix");
         this.fdcAppendSuffix.ManualSizing = true;
         this.fdcAppendSuffix.Name = "fdcAppendSuffix";
         this.fdcAppendSuffix.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcAppendSuffix, ((bool)(resources.GetObject("fdcAppendSuffix.ShowHelp"))));
         this.fdcAppendSuffix.SupportsTooltips = false;
         this.fdcAppendSuffix.TooltipAutoPopDelay = 0;
         this.fdcAppendSuffix.UseDropdownButton = false;
         this.fdcAppendSuffix.UseExtraEditButton2 = false;
         // 
         // fdcAppendPrefix
         // 
         this.fdcAppendPrefix.BackColor = System.Drawing.SystemColors.Control;
         this.fdcAppendPrefix.ControlWidthPercent = 50;
         this.fdcAppendPrefix.ExpandInputControlOverUnitLabel = true;
         this.fdcAppendPrefix.FieldDefinition = null;
         this.fdcAppendPrefix.FieldDefinitionName = null;
         this.fdcAppendPrefix.InputBackColor = System.Drawing.Color.Empty;
         this.fdcAppendPrefix.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcAppendPrefix, "fdcAppendPrefix");
         this.fdcAppendPrefix.ManualSizing = true;
         this.fdcAppendPrefix.Name = "fdcAppendPrefix";
         this.fdcAppendPrefix.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcAppendPrefix, ((bool)(resources.GetObject("fdcAppendPrefix.ShowHelp"))));
         this.fdcAppendPrefix.SupportsTooltips = false;
         this.fdcAppendPrefix.TooltipAutoPopDelay = 0;
         this.fdcAppendPrefix.UseDropdownButton = false;
         this.fdcAppendPrefix.UseExtraEditButton2 = false;
         // 
         // groupBoxRenumber
         // 
         this.groupBoxRenumber.Controls.Add(this.fdcRenumberSuffix);
         this.groupBoxRenumber.Controls.Add(this.fdcRenumberDigits);
         this.groupBoxRenumber.Controls.Add(this.fdcRenumberPrefix);
         this.groupBoxRenumber.Controls.Add(this.fdcRenumberIncrement);
         this.groupBoxRenumber.Controls.Add(this.fdcRenumberNext);
         resources.ApplyResources(this.groupBoxRenumber, "groupBoxRenumber");
         this.groupBoxRenumber.Name = "groupBoxRenumber";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRenumber, ((bool)(resources.GetObject("groupBoxRenumber.ShowHelp"))));
         this.groupBoxRenumber.TabStop = false;
         // 
         // fdcRenumberSuffix
         // 
         this.fdcRenumberSuffix.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRenumberSuffix.ControlWidthPercent = 50;
         this.fdcRenumberSuffix.ExpandInputControlOverUnitLabel = true;
         this.fdcRenumberSuffix.FieldDefinition = null;
         this.fdcRenumberSuffix.FieldDefinitionName = null;
         this.fdcRenumberSuffix.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRenumberSuffix.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRenumberSuffix, "fdcRenumberSuffix");
         this.fdcRenumberSuffix.ManualSizing = true;
         this.fdcRenumberSuffix.Name = "fdcRenumberSuffix";
         this.fdcRenumberSuffix.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRenumberSuffix, ((bool)(resources.GetObject("fdcRenumberSuffix.ShowHelp"))));
         this.fdcRenumberSuffix.SupportsTooltips = false;
         this.fdcRenumberSuffix.TooltipAutoPopDelay = 0;
         this.fdcRenumberSuffix.UseDropdownButton = false;
         this.fdcRenumberSuffix.UseExtraEditButton2 = false;
         // 
         // fdcRenumberDigits
         // 
         this.fdcRenumberDigits.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRenumberDigits.ControlWidthPercent = 50;
         this.fdcRenumberDigits.ExpandInputControlOverUnitLabel = true;
         this.fdcRenumberDigits.FieldDefinition = null;
         this.fdcRenumberDigits.FieldDefinitionName = null;
         this.fdcRenumberDigits.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRenumberDigits.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRenumberDigits, "fdcRenumberDigits");
         this.fdcRenumberDigits.ManualSizing = true;
         this.fdcRenumberDigits.Name = "fdcRenumberDigits";
         this.fdcRenumberDigits.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRenumberDigits, ((bool)(resources.GetObject("fdcRenumberDigits.ShowHelp"))));
         this.fdcRenumberDigits.SupportsTooltips = false;
         this.fdcRenumberDigits.TooltipAutoPopDelay = 0;
         this.fdcRenumberDigits.UseDropdownButton = false;
         this.fdcRenumberDigits.UseExtraEditButton2 = false;
         // 
         // fdcRenumberPrefix
         // 
         this.fdcRenumberPrefix.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRenumberPrefix.ControlWidthPercent = 50;
         this.fdcRenumberPrefix.ExpandInputControlOverUnitLabel = true;
         this.fdcRenumberPrefix.FieldDefinition = null;
         this.fdcRenumberPrefix.FieldDefinitionName = null;
         this.fdcRenumberPrefix.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRenumberPrefix.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRenumberPrefix, "fdcRenumberPrefix");
         this.fdcRenumberPrefix.ManualSizing = true;
         this.fdcRenumberPrefix.Name = "fdcRenumberPrefix";
         this.fdcRenumberPrefix.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRenumberPrefix, ((bool)(resources.GetObject("fdcRenumberPrefix.ShowHelp"))));
         this.fdcRenumberPrefix.SupportsTooltips = false;
         this.fdcRenumberPrefix.TooltipAutoPopDelay = 0;
         this.fdcRenumberPrefix.UseDropdownButton = false;
         this.fdcRenumberPrefix.UseExtraEditButton2 = false;
         // 
         // fdcRenumberIncrement
         // 
         this.fdcRenumberIncrement.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRenumberIncrement.ControlWidthPercent = 50;
         this.fdcRenumberIncrement.ExpandInputControlOverUnitLabel = true;
         this.fdcRenumberIncrement.FieldDefinition = null;
         this.fdcRenumberIncrement.FieldDefinitionName = null;
         this.fdcRenumberIncrement.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRenumberIncrement.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRenumberIncrement, "fdcRenumberIncrement");
         this.fdcRenumberIncrement.ManualSizing = true;
         this.fdcRenumberIncrement.Name = "fdcRenumberIncrement";
         this.fdcRenumberIncrement.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRenumberIncrement, ((bool)(resources.GetObject("fdcRenumberIncrement.ShowHelp"))));
         this.fdcRenumberIncrement.SupportsTooltips = false;
         this.fdcRenumberIncrement.TooltipAutoPopDelay = 0;
         this.fdcRenumberIncrement.UseDropdownButton = false;
         this.fdcRenumberIncrement.UseExtraEditButton2 = false;
         // 
         // fdcRenumberNext
         // 
         this.fdcRenumberNext.BackColor = System.Drawing.SystemColors.Control;
         this.fdcRenumberNext.ControlWidthPercent = 50;
         this.fdcRenumberNext.ExpandInputControlOverUnitLabel = true;
         this.fdcRenumberNext.FieldDefinition = null;
         this.fdcRenumberNext.FieldDefinitionName = null;
         this.fdcRenumberNext.InputBackColor = System.Drawing.Color.Empty;
         this.fdcRenumberNext.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcRenumberNext, "fdcRenumberNext");
         this.fdcRenumberNext.ManualSizing = true;
         this.fdcRenumberNext.Name = "fdcRenumberNext";
         this.fdcRenumberNext.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcRenumberNext, ((bool)(resources.GetObject("fdcRenumberNext.ShowHelp"))));
         this.fdcRenumberNext.SupportsTooltips = false;
         this.fdcRenumberNext.TooltipAutoPopDelay = 0;
         this.fdcRenumberNext.UseDropdownButton = false;
         this.fdcRenumberNext.UseExtraEditButton2 = false;
         // 
         // groupBoxPreview
         // 
         this.groupBoxPreview.Controls.Add(this.fdcPreview);
         resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
         this.groupBoxPreview.Name = "groupBoxPreview";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxPreview, ((bool)(resources.GetObject("groupBoxPreview.ShowHelp"))));
         this.groupBoxPreview.TabStop = false;
         // 
         // fdcPreview
         // 
         this.fdcPreview.BackColor = System.Drawing.SystemColors.Control;
         this.fdcPreview.ControlWidthPercent = 100;
         this.fdcPreview.ExpandInputControlOverUnitLabel = true;
         this.fdcPreview.FieldDefinition = null;
         this.fdcPreview.FieldDefinitionName = null;
         this.fdcPreview.InputBackColor = System.Drawing.Color.Empty;
         this.fdcPreview.LabelWidthPercent = 0;
         resources.ApplyResources(this.fdcPreview, "fdcPreview");
         this.fdcPreview.ManualSizing = true;
         this.fdcPreview.Name = "fdcPreview";
         this.fdcPreview.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcPreview, ((bool)(resources.GetObject("fdcPreview.ShowHelp"))));
         this.fdcPreview.SupportsTooltips = false;
         this.fdcPreview.TabStop = false;
         this.fdcPreview.TooltipAutoPopDelay = 0;
         this.fdcPreview.UseDropdownButton = false;
         this.fdcPreview.UseExtraEditButton2 = false;
         // 
         // groupBoxRelabel
         // 
         this.groupBoxRelabel.Controls.Add(this.fdcReplaceMatchCase);
         this.groupBoxRelabel.Controls.Add(this.fdcReplaceReplaceWith);
         this.groupBoxRelabel.Controls.Add(this.fdcReplaceFind);
         resources.ApplyResources(this.groupBoxRelabel, "groupBoxRelabel");
         this.groupBoxRelabel.Name = "groupBoxRelabel";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRelabel, ((bool)(resources.GetObject("groupBoxRelabel.ShowHelp"))));
         this.groupBoxRelabel.TabStop = false;
         // 
         // fdcReplaceMatchCase
         // 
         this.fdcReplaceMatchCase.BackColor = System.Drawing.SystemColors.Control;
         this.fdcReplaceMatchCase.FieldDefinition = null;
         this.fdcReplaceMatchCase.FieldDefinitionName = null;
         this.fdcReplaceMatchCase.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fdcReplaceMatchCase, "fdcReplaceMatchCase");
         this.fdcReplaceMatchCase.Name = "fdcReplaceMatchCase";
         this.fdcReplaceMatchCase.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcReplaceMatchCase, ((bool)(resources.GetObject("fdcReplaceMatchCase.ShowHelp"))));
         this.fdcReplaceMatchCase.SupportsTooltips = false;
         this.fdcReplaceMatchCase.TooltipAutoPopDelay = 0;
         this.fdcReplaceMatchCase.UseDropdownButton = false;
         this.fdcReplaceMatchCase.UseExtraEditButton2 = false;
         // 
         // fdcReplaceReplaceWith
         // 
         this.fdcReplaceReplaceWith.BackColor = System.Drawing.SystemColors.Control;
         this.fdcReplaceReplaceWith.ControlWidthPercent = 50;
         this.fdcReplaceReplaceWith.ExpandInputControlOverUnitLabel = true;
         this.fdcReplaceReplaceWith.FieldDefinition = null;
         this.fdcReplaceReplaceWith.FieldDefinitionName = null;
         this.fdcReplaceReplaceWith.InputBackColor = System.Drawing.Color.Empty;
         this.fdcReplaceReplaceWith.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcReplaceReplaceWith, "fdcReplaceReplaceWith");
         this.fdcReplaceReplaceWith.ManualSizing = true;
         this.fdcReplaceReplaceWith.Name = "fdcReplaceReplaceWith";
         this.fdcReplaceReplaceWith.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcReplaceReplaceWith, ((bool)(resources.GetObject("fdcReplaceReplaceWith.ShowHelp"))));
         this.fdcReplaceReplaceWith.SupportsTooltips = false;
         this.fdcReplaceReplaceWith.TooltipAutoPopDelay = 0;
         this.fdcReplaceReplaceWith.UseDropdownButton = false;
         this.fdcReplaceReplaceWith.UseExtraEditButton2 = false;
         // 
         // fdcReplaceFind
         // 
         this.fdcReplaceFind.BackColor = System.Drawing.SystemColors.Control;
         this.fdcReplaceFind.ControlWidthPercent = 50;
         this.fdcReplaceFind.ExpandInputControlOverUnitLabel = true;
         this.fdcReplaceFind.FieldDefinition = null;
         this.fdcReplaceFind.FieldDefinitionName = null;
         this.fdcReplaceFind.InputBackColor = System.Drawing.Color.Empty;
         this.fdcReplaceFind.LabelWidthPercent = 50;
         resources.ApplyResources(this.fdcReplaceFind, "fdcReplaceFind");
         this.fdcReplaceFind.ManualSizing = true;
         this.fdcReplaceFind.Name = "fdcReplaceFind";
         this.fdcReplaceFind.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcReplaceFind, ((bool)(resources.GetObject("fdcReplaceFind.ShowHelp"))));
         this.fdcReplaceFind.SupportsTooltips = false;
         this.fdcReplaceFind.TooltipAutoPopDelay = 0;
         this.fdcReplaceFind.UseDropdownButton = false;
         this.fdcReplaceFind.UseExtraEditButton2 = false;
         // 
         // buttonApply
         // 
         resources.ApplyResources(this.buttonApply, "buttonApply");
         this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonApply.Name = "buttonApply";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
         this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
         // 
         // buttonClose
         // 
         resources.ApplyResources(this.buttonClose, "buttonClose");
         this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonClose.Name = "buttonClose";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
         // 
         // buttonHelp
         // 
         resources.ApplyResources(this.buttonHelp, "buttonHelp");
         this.buttonHelp.Name = "buttonHelp";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
         // 
         // errorProvider1
         // 
         this.errorProvider1.ContainerControl = this;
         resources.ApplyResources(this.errorProvider1, "errorProvider1");
         // 
         // ElementRelabelingEditorForm
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.groupBoxRelabelOperation);
         this.Controls.Add(this.statusBar);
         this.Controls.Add(this.groupBoxAppend);
         this.Controls.Add(this.groupBoxRenumber);
         this.Controls.Add(this.groupBoxPreview);
         this.Controls.Add(this.groupBoxRelabel);
         this.Controls.Add(this.buttonApply);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.buttonHelp);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ElementRelabelingEditorForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler(this.ElementRelabelingEditorForm_Load);
         this.groupBoxRelabelOperation.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).EndInit();
         this.groupBoxAppend.ResumeLayout(false);
         this.groupBoxRenumber.ResumeLayout(false);
         this.groupBoxPreview.ResumeLayout(false);
         this.groupBoxRelabel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion

      #region Members
      /// <summary>
      /// Backing field for ElementRelabelingEditorModel. It is created on first access, not in the
      /// constructor.
      /// </summary>
      private Syrofen.Framework.EditorModel.ElementRelabelingEditorModel m_controlModelElementRelabel;
      /// <summary>
      /// Table whose labels are read for the preview and for Apply, and which receives the new
      /// labels. It is assigned before InitializeComponent in both constructors.
      /// </summary>
      private EditorModel.FlexTableEditorModel aTableModel;
      /// <summary>
      /// Holds the domain field definition given to the constructor, reached through
      /// CurrentDomainFieldDefintion.
      /// </summary>
      private DomainFieldDefinition m_domainFieldDefinition;
      /// <summary>
      /// Current validation message. Empty means the renumber fields passed ValidateInput or have
      /// not been checked. Any other value makes HandlePreviewSet return early and makes Apply show
      /// an error instead of relabelling.
      /// </summary>
      private string aerrorString=string.Empty;
      #endregion
      
      #region Constructors

      /// <summary>
      /// Builds the form without a custom title, so m_formTitle stays null and the resource title
      /// is used. The help button is tied to topic "9033".
      /// </summary>
      public ElementRelabelingEditorForm( EditorModel.FlexTableEditorModel aflexTableEditorModel,
                                          SyrofenFormModel amodel,
                                          DomainFieldDefinition adomainFieldDefinition) :
         base(amodel)
      {
          aTableModel = aflexTableEditorModel;
          InitializeComponent();
          InitializeHelpEx(buttonHelp, "9033");
          CurrentDomainFieldDefintion = adomainFieldDefinition;
      }

      /// <summary>
      /// Same as the other constructor, but formTitle replaces the resource title in InitializeText
      /// whenever it is not null.
      /// </summary>
      public ElementRelabelingEditorForm(EditorModel.FlexTableEditorModel aflexTableEditorModel, SyrofenFormModel amodel, string formTitle, DomainFieldDefinition adomainFieldDefinition)
         :
         base(amodel)
      {            
          aTableModel = aflexTableEditorModel;            
          InitializeComponent();
          InitializeHelpEx(buttonHelp, "9033");
          m_formTitle = formTitle;
          CurrentDomainFieldDefintion = adomainFieldDefinition;
      }
      #endregion
      #region Dispose
      /// <summary>
      /// components owns errorProvider1, so disposing it releases the error provider along with the
      /// form.
      /// </summary>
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
      #endregion

      #region Overriden Methods

      /// <summary>
      /// Connects each field control to the editor model field definition of the same name. Reading
      /// ElementRelabelingEditorModel here creates the model if needed. The help button is set up
      /// again with topic "9033".
      /// </summary>
      protected override void InitializeBindings()
      {
         InitializeHelpEx(this.buttonHelp, "9033");
         this.fdcRelabelOperation.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RelabelOperation");
         this.fdcPreview.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("Preview");
         
         this.fdcAppendPrefix.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("AppendPrefix");
         this.fdcAppendSuffix.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("AppendSuffix");
         
         this.fdcReplaceFind.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("ReplaceFind");
         this.fdcReplaceReplaceWith.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("ReplaceReplaceWith");
         this.fdcReplaceMatchCase.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("ReplaceMatchCase");
         
         this.fdcRenumberNext.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RenumberNext");
         this.fdcRenumberIncrement.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RenumberIncrement");
         this.fdcRenumberPrefix.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RenumberPrefix");
         this.fdcRenumberDigits.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RenumberDigits");
         this.fdcRenumberSuffix.FieldDefinition = (IBindingFieldDefinition)ElementRelabelingEditorModel.FieldDefinitionNamed("RenumberSuffix");

         

         fdcRelabelOperation.Enabled = true;         
         fdcPreview.Enabled = true;
                           
         // Shows the group box that matches the operation already stored in the model, defaulting
         // to Replace when none is set.
         DisplayHeadPanel();
      }
      /// <summary>
      /// Subscribes the operation change and the Leave handlers. It casts
      /// fdcRelabelOperation.FieldDefinition, so it needs InitializeBindings to have assigned that
      /// definition first; a null definition would throw here.
      /// </summary>
      protected override void InitializeEvents()
      {
          ((FieldDefinitionBase)fdcRelabelOperation.FieldDefinition).ValueSet += new EventHandler(RelabelOperation_ValueSet);
          fdcRenumberDigits.Leave += new EventHandler(fdcRenumberDigits_Leave);
          fdcRenumberIncrement.Leave += new EventHandler(fdcRenumberIncrement_Leave);
          fdcRenumberNext.Leave += new EventHandler(fdcRenumberNext_Leave);

          fdcAppendPrefix.Leave += new EventHandler(fdcAppendPrefix_Leave);
          fdcAppendSuffix.Leave += new EventHandler(fdcAppendSuffix_Leave);

          fdcRenumberPrefix.Leave += new EventHandler(fdcRenumberPrefix_Leave);
          fdcRenumberSuffix.Leave += new EventHandler(fdcRenumberSuffix_Leave);

          fdcReplaceFind.Leave+=new EventHandler(fdcReplaceFind_Leave);
          fdcReplaceReplaceWith.Leave+=new EventHandler(fdcReplaceReplaceWith_Leave);
      }

      /// <summary>
      /// Sets the caption from FormTitle when one was given. Button captions are looked up in the
      /// text resources by each button's Name.
      /// </summary>
      protected override void InitializeText()
      {
         if (FormTitle != null)
         {
            this.Text = FormTitle;
         }
         else
         {
            this.Text = TextManager.Current["ElementRelabelingFormTitle"];
         }
         this.buttonApply.Text = TextManager.Current[buttonApply.Name];
         this.buttonClose.Text = TextManager.Current[buttonClose.Name];
         this.buttonHelp.Text = TextManager.Current[buttonHelp.Name];
      }

      protected override void DisposeEvents()
      {
         
         base.DisposeEvents();
      }

  #endregion

      #region Helper Methods
      /// <summary>
      /// Depending on the option load the corresponding panel
      /// </summary>
      private void DisplayHeadPanel()
      {
         // A negative position means the model has no current record, so there is no operation
         // value to read and the panels are left as they are.
         if(ElementRelabelingEditorModel.Position < 0)
         {
            return;
         } 
         IBindingFieldDefinition relabelOperationFieldDef = ElementRelabelingEditorModel.BindingFieldDefinitionNamed("RelabelOperation");

         // Hides all three groups first, so exactly one is visible after the switch below.
         groupBoxAppend.Visible = false;
         groupBoxRelabel.Visible = false;
         groupBoxRenumber.Visible = false;
         

         // A missing operation is written back as Replace, so the cast in the switch never unboxes
         // null.
         if(relabelOperationFieldDef.Value==null)
         {
            relabelOperationFieldDef.Value = RelabelOperationType.Replace;
         }        
         // Any value that is not Append or Renumber falls through to the Replace group.
         switch((RelabelOperationType)relabelOperationFieldDef.Value)
         {
            case RelabelOperationType.Append:
               groupBoxAppend.Visible = true;
               groupBoxAppend.BringToFront();
               break;
            case RelabelOperationType.Renumber:
               groupBoxRenumber.Visible=true;
               groupBoxRenumber.BringToFront();
               break;
            case RelabelOperationType.Replace:
            default:   
               groupBoxRelabel.Visible=true;
               groupBoxRelabel.BringToFront();
               break;
         }
      }

      /// <summary>
      /// Reloads every bound control from its field definition, then shows the group box for the
      /// current operation again, since the operation may have changed.
      /// </summary>
      protected override void RefreshBoundControls( object aoSender, EventArgs aea )
      {
         fdcAppendPrefix.RefreshControls();
         fdcAppendSuffix.RefreshControls();

         fdcPreview.RefreshControls();
         fdcRelabelOperation.RefreshControls();

         fdcRenumberDigits.RefreshControls();
         fdcRenumberIncrement.RefreshControls();
         fdcRenumberNext.RefreshControls();
         fdcRenumberPrefix.RefreshControls();
         fdcRenumberSuffix.RefreshControls();
                                                      
         fdcReplaceFind.RefreshControls();
         fdcReplaceMatchCase.RefreshControls();
         fdcReplaceReplaceWith.RefreshControls();

         DisplayHeadPanel();
      }
      #endregion

      #region Protected Properties

      /// <summary>
      /// Returns the base form model unchanged.
      /// </summary>
      private SyrofenFormModel ElementRelabelingFormModel
      {
         get
         {
            return FormModel;
         }
      }

      /// <summary>
      /// Gets the editor model
      /// </summary>
      public Syrofen.Framework.EditorModel.ElementRelabelingEditorModel ElementRelabelingEditorModel
      {
         // Creates the editor model on first read with an ElementRelabelingElementManager built
         // from 1. Later reads return the same instance.
         get
         {
            if (m_controlModelElementRelabel == null)
            {
               m_controlModelElementRelabel = new ElementRelabelingEditorModel(new ElementRelabelingElementManager(1));
            }
            return m_controlModelElementRelabel;
         }
      }

      /// <summary>
      /// Gets the form title.
      /// </summary>
      /// <value>The form title.</value>
      private string FormTitle
      {
         // Null unless the four-argument constructor supplied a title.
         get
         {
            return m_formTitle;
         }
      }

      private DomainFieldDefinition CurrentDomainFieldDefintion
      {
         get
         {
            return m_domainFieldDefinition;
         }
         set
         {
            m_domainFieldDefinition = value;
         }
      }



  #endregion

      #region Event Handling Methods
      /// <summary>
      /// Runs when the operation field's value is set.
      /// </summary>
      private void RelabelOperation_ValueSet(object sender, EventArgs e)
      {
         // Switching operation clears any old message, and re-checks the renumber fields when
         // Renumber is chosen, before the preview is rebuilt for the new operation.
         object newOperation = ElementRelabelingEditorModel.BindingFieldDefinitionNamed("RelabelOperation").Value;
         // The null check comes before the cast, because unboxing null to the enum type would
         // throw.
         if (newOperation != null && (RelabelOperationType)newOperation == RelabelOperationType.Renumber)
         {
            ValidateInput();
         }
         else
         {
            aerrorString = string.Empty;
            UpdateStatusBar(string.Empty);
         }
         // HandlePreviewSet does nothing while aerrorString is non-empty, so a failing renumber
         // check leaves the old preview in place.
         HandlePreviewSet();
         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Resets the dialog on load. All inputs are enabled, and the three renumber fields are
      /// seeded with the string "1". That is the same value the Leave handlers fall back to, and it
      /// passes ValidateInput. The Replace group is shown first.
      /// </summary>
      private void ElementRelabelingEditorForm_Load(object sender, EventArgs e)
      {
         fdcRelabelOperation.Enabled = true;
         fdcPreview.Enabled = true;
         
         fdcAppendPrefix.Enabled = true;
         fdcAppendSuffix.Enabled = true;

         fdcRenumberDigits.Enabled = true;
         // Values are stored as strings. Apply passes them on through ToString, and
         // HandlePreviewSet parses the digit count with int.Parse.
         fdcRenumberDigits.FieldDefinition.Value = "1";

         fdcRenumberIncrement.Enabled = true;
         fdcRenumberIncrement.FieldDefinition.Value = "1";

         fdcRenumberNext.Enabled = true;
         fdcRenumberNext.FieldDefinition.Value = "1";
         
         fdcRenumberPrefix.Enabled = true;
         fdcRenumberSuffix.Enabled = true;

         fdcReplaceFind.Enabled = true;
         fdcReplaceReplaceWith.Enabled = true;
         fdcReplaceMatchCase.Enabled = true;

         groupBoxAppend.Visible = false;
         groupBoxRenumber.Visible = false;
         groupBoxRelabel.Visible = true;
         
         groupBoxRelabel.BringToFront();
      }

      /// <summary>
      /// Applies the chosen operation to all table rows while an animation runs. It relabels only
      /// when aerrorString is empty; otherwise it shows a fixed error text in the status bar and
      /// changes nothing.
      /// </summary>
      private void buttonApply_Click(object sender, EventArgs e)
      {          
          AnimationFormManager.Current.StartAnimation(TextManager.Current["elementRelabeling"], this);           
          DateTime oldtimeApply = DateTime.Now;
          if (aerrorString == string.Empty)
          {
              double forCurrentLabels;
              IHmIDToObjectDictionary newLabelsDictionary =null;
              IBindingFieldDefinition relabelOperationFieldDef = ElementRelabelingEditorModel.BindingFieldDefinitionNamed("RelabelOperation");

              IHmIDToObjectDictionary currentLabels = aTableModel.GetLabels();
              // Elapsed milliseconds for reading the current labels are written to the console;
              // the timer is then restarted for the relabel step.
              forCurrentLabels = DateTime.Now.Subtract(oldtimeApply).TotalMilliseconds;
              System.Console.WriteLine("Flex grid getting current labels : " + forCurrentLabels);
              oldtimeApply = DateTime.Now;
              // Element ids are collected in row order from 0 to Count-1. The editor model
              // receives them together with the current labels.
              HmIDCollection headerList = new HmIDCollection(aTableModel.Count);
              for (int i = 0; i < aTableModel.Count; i++)
              {
                  headerList.Add(aTableModel.ElementIdAt(i));
              }
              // Each case reads the stored field definition values, not the text typed in the
              // controls. The values are converted with ToString, and MatchCase is unboxed to
              // bool.
              switch ((RelabelOperationType)relabelOperationFieldDef.Value)
              {
                  case RelabelOperationType.Append:
                      {
                          newLabelsDictionary = ElementRelabelingEditorModel.AppendString(headerList,
                                                                                         currentLabels,
                                                                                         fdcAppendPrefix.FieldDefinition.Value.ToString(),
                                                                                         fdcAppendSuffix.FieldDefinition.Value.ToString());
                          break;
                      }
                  case RelabelOperationType.Renumber:
                      {
                          newLabelsDictionary = ElementRelabelingEditorModel.RenumberString(headerList,
                                                                                            currentLabels,
                                                                                            fdcRenumberNext.FieldDefinition.Value.ToString(),
                                                                                            fdcRenumberIncrement.FieldDefinition.Value.ToString(),
                                                                                            fdcRenumberPrefix.FieldDefinition.Value.ToString(),
                                                                                            fdcRenumberDigits.FieldDefinition.Value.ToString(),
                                                                                            fdcRenumberSuffix.FieldDefinition.Value.ToString());

                          break;
                      }
                  case RelabelOperationType.Replace:
                      {
                          newLabelsDictionary = ElementRelabelingEditorModel.ReplaceString(headerList,
                                                                                           currentLabels,
                                                                                           fdcReplaceFind.FieldDefinition.Value.ToString(),
                                                                                           fdcReplaceReplaceWith.FieldDefinition.Value.ToString(),
                                                                                           (bool)fdcReplaceMatchCase.FieldDefinition.Value);

                          break;
                      }
              }
              // The new labels go to the table model together with its "Label" field definition.
              aTableModel.AssignNewLabels(newLabelsDictionary,
                                          (DomainFieldDefinition)aTableModel.FieldDefinitionNamed("Label"));
              double forNewLabels = DateTime.Now.Subtract(oldtimeApply).TotalMilliseconds;
              System.Console.WriteLine("Flex grid upgrading time : " + forNewLabels);
              // On success only the error icon is removed; any text already in the status panel
              // stays.
              statusBarPanelError.Icon = null;
          }
          else
          {
              statusBarPanelError.Icon = (Icon)(GraphicResourceManager.Current["error"]);
              statusBarPanelError.Text = TextManager.Current["errorElementRelabelingFields"];
              statusBarPanelError.ToolTipText = TextManager.Current["errorElementRelabelingFields"];
          }
          AnimationFormManager.Current.StopAnimation(); 
      }

      /// <summary>
      /// Rebuilds the preview from the text currently typed in the controls of the selected
      /// operation. It returns early while a validation error is pending.
      /// </summary>
      void HandlePreviewSet()
      {          
          if(aerrorString!=string.Empty)
          {
              return;
          }
          IBindingFieldDefinition relabelOperationFieldDef = ElementRelabelingEditorModel.BindingFieldDefinitionNamed("RelabelOperation");
         // Casts the operation value without a null check; DisplayHeadPanel has already replaced a
         // null with Replace.
         RelabelOperationType relabelType = (RelabelOperationType)relabelOperationFieldDef.Value;
         switch (relabelType)
         {
            case RelabelOperationType.Append:
                {
                   // The Append preview uses only the table's first label, for example prefix
                   // "A-", label "X12" and suffix "" give "A-X12".
                   string label = aTableModel.GetFirstLabel();
                   fdcPreview.FieldDefinition.Value = fdcAppendPrefix.ActiveInputControl.Text + label + fdcAppendSuffix.ActiveInputControl.Text;                   
                   break;
                }                
            case RelabelOperationType.Renumber:
                {
                    // The digit count comes from the field definition value, which the digits
                    // Leave handler has already normalized to an integer string.
                    int renumberDigits = int.Parse(fdcRenumberDigits.FieldDefinition.Value.ToString());
                    // Pads the start value with zeros on the left. Next "7" with 3 digits gives
                    // "007", and prefix "E" then gives "E007". PadLeft never shortens, so "1234"
                    // with 3 digits stays "1234".
                    string newId = fdcRenumberNext.ActiveInputControl.Text.PadLeft(renumberDigits, '0');
                    fdcPreview.FieldDefinition.Value = fdcRenumberPrefix.ActiveInputControl.Text + newId + fdcRenumberSuffix.ActiveInputControl.Text;                                
                    break;
                }
            case RelabelOperationType.Replace:
                {
                    // With an empty find text the preview is cleared. Otherwise it shows "find ->
                    // replacement", for example "old -> new".
                    if (fdcReplaceFind.ActiveInputControl.Text != "")
                    {
                        fdcPreview.FieldDefinition.Value = fdcReplaceFind.ActiveInputControl.Text + " -> " + fdcReplaceReplaceWith.ActiveInputControl.Text;
                    }
                    else
                    {
                        fdcPreview.FieldDefinition.Value = string.Empty;
                    }
                    break;
                }
         }

         // Pushes the new preview value into the read-only preview control.
         fdcPreview.RefreshControls();
      }

      /// <summary>
      /// Check if proper input has been set for renumber digits
      /// </summary>
      private void fdcRenumberDigits_Leave(object sender, EventArgs e)
      {
         try
         {
            // Rounds the typed value and stores it back as an integer string. Math.Round rounds
            // halves to even, so "2.5" becomes "2" and "3.7" becomes "4". Text that does not
            // parse, including empty text, is reset to "1".
            int number = (int)Math.Round(Double.Parse(fdcRenumberDigits.ActiveInputControl.Text));
            fdcRenumberDigits.FieldDefinition.Value = number.ToString();
            fdcRenumberDigits.RefreshControls();
         }
         catch
         {
            fdcRenumberDigits.FieldDefinition.Value = "1";
            fdcRenumberDigits.ActiveInputControl.Text = "1";
         }
         // Checks all three renumber fields before the preview is rebuilt, so a bad value stops
         // the preview from being updated.
         ValidateInput();
         HandlePreviewSet();
      }
      /// <summary>
      /// Check if proper input has been set for renumber increment
      /// </summary>
      private void fdcRenumberIncrement_Leave(object sender, EventArgs e)
      {
         try
         {
            // Same normalization as the digits field, for example "1.6" becomes "2". Negative
            // numbers are kept here and are rejected later by ValidateInput.
            int number = (int)Math.Round(Double.Parse(fdcRenumberIncrement.ActiveInputControl.Text));
            fdcRenumberIncrement.FieldDefinition.Value = number.ToString();
            fdcRenumberIncrement.RefreshControls();
         }
         catch
         {
            fdcRenumberIncrement.FieldDefinition.Value = "1";
            fdcRenumberIncrement.ActiveInputControl.Text = "1";
         }
         ValidateInput();
         HandlePreviewSet();
      }

      /// <summary>
      /// Check if proper input has been set for renumber starting
      /// </summary>
      private void fdcRenumberNext_Leave(object sender, EventArgs e)
      {
         try
         {
            // Same rounding as the other renumber fields. A start value of "-3" is stored as is,
            // and ValidateAtleastZero then rejects it.
            int number = (int)Math.Round(Double.Parse(fdcRenumberNext.ActiveInputControl.Text));
            fdcRenumberNext.FieldDefinition.Value = number.ToString();
            fdcRenumberNext.RefreshControls();
         }
         catch
         {
            fdcRenumberNext.FieldDefinition.Value = "1";
            fdcRenumberNext.ActiveInputControl.Text = "1";
         }
         ValidateInput();
         HandlePreviewSet();
      }
      /// <summary>
      /// To validate the inputs before doing a relabelling
      /// </summary>
      private void ValidateInput()
      {
          // Forwards to the overload with true.
          ValidateInput(true);
      }
      /// <summary>
      /// Checks the fields in order: start value at least zero, then increment above zero, then
      /// digits above zero. It stops at the first failure and keeps that message in aerrorString.
      /// For example, next "5" and increment "0" report the increment message and skip the digits
      /// check. It reads raw TextBox text, so it assumes the active input controls are text boxes.
      /// </summary>
      private void ValidateInput(bool aboolCommit)
      {
          string aRenumberNextValue = string.Empty;
          string aRenumberIncrementValue = string.Empty;
          string aRenumberDigitsValue = string.Empty;
          aerrorString = string.Empty;

          aRenumberNextValue = ((TextBox)fdcRenumberNext.ActiveInputControl).Text;
          aerrorString = ValidateAtleastZero(aRenumberNextValue, TextManager.Current["RenumberNext"]);
          if (aerrorString != string.Empty)
          {
              UpdateStatusBar(aerrorString);
              return;
          }
          aRenumberIncrementValue = ((TextBox)fdcRenumberIncrement.ActiveInputControl).Text;
          aerrorString = ValidateGreaterThanZero(aRenumberIncrementValue, TextManager.Current["RenumberIncrement"]);
          if (aerrorString != string.Empty)
          {
              UpdateStatusBar(aerrorString);
              return;
          }
          aRenumberDigitsValue = ((TextBox)fdcRenumberDigits.ActiveInputControl).Text;
          aerrorString = ValidateGreaterThanZero(aRenumberDigitsValue, TextManager.Current["RenumberDigits"]);
          // Always called, so an empty message here also clears an earlier error shown in the
          // status bar.
          UpdateStatusBar(aerrorString);
      }
      /// <summary>
      /// The parameter hides the field of the same name. Only the panel's icon, text and tooltip
      /// change. A non-empty message adds the error icon; an empty one removes it.
      /// </summary>
      private void UpdateStatusBar(string aerrorString)
      {
          if (aerrorString != string.Empty)
          {
              statusBarPanelError.Icon = ((Icon)(GraphicResourceManager.Current["error"]));
          }
          else
          {
              statusBarPanelError.Icon = null;
          }
          statusBarPanelError.Text = aerrorString;
          statusBarPanelError.ToolTipText = aerrorString;
      }
      /// <summary>
      /// To check if the value is atleast zero
      /// </summary>
      private string ValidateAtleastZero(string arenumbernextString, string aname)
      {
         // The value is rounded before the comparison, so "-0.4" rounds to 0 and passes. Text that
         // does not parse returns the "ShouldbeNumber" message for aname.
         try
         {
            int number = (int)Math.Round(Double.Parse(arenumbernextString));
            if(number >= 0)
            {
                return string.Empty ;
            }
            else
            {
                return TextManager.Current["ValueAtleastZero", aname];
            }
         }
         catch
         {
            return TextManager.Current["ShouldbeNumber", aname];
         }        
      }
      /// <summary>
      /// To check if the value is greater than zero
      /// </summary>
      private string ValidateGreaterThanZero(string arenumbernextString, string aname)
      {
         try
         {
            // The value is rounded before the test, so "0.6" becomes 1 and passes. "0.5" rounds to
            // 0 (halves go to even) and fails with the "ValueAtleastOne" message.
            int number = (int)Math.Round(Double.Parse(arenumbernextString));
            if(number > 0)
            {
                return string.Empty;
            }
            else
            {
                return TextManager.Current["ValueAtleastOne", aname];
            }
         }
         catch
         {
            return TextManager.Current["ShouldbeNumber", aname];
         }        
      }
      /// <summary>
      /// Changing the prefix only refreshes the preview; no validation is needed for free text.
      /// </summary>
      private void fdcAppendPrefix_Leave(object sender, EventArgs e)
      {
         HandlePreviewSet();
      }

      private void fdcAppendSuffix_Leave(object sender, EventArgs e)
      {
         HandlePreviewSet();
      }

      /// <summary>
      /// Renumber prefix and suffix are free text, so leaving them only rebuilds the preview.
      /// </summary>
      private void fdcRenumberPrefix_Leave(object sender, EventArgs e)
      {
         HandlePreviewSet();
      }

      private void fdcRenumberSuffix_Leave(object sender, EventArgs e)
      {
         HandlePreviewSet();
      }

      /// <summary>
      /// Warns when the find text is empty and otherwise refreshes the preview.
      /// </summary>
      private void fdcReplaceFind_Leave(object sender, EventArgs e)
      {
         // This local hides the field, so the empty-find message is only shown in the status bar;
         // the field aerrorString keeps its value and Apply is not blocked by it.
         string aerrorString = string.Empty;
          if(((TextBox)fdcReplaceFind.ActiveInputControl).Text == string.Empty)
          {
              aerrorString=TextManager.Current["errorFindEmpty"];
          }
          else
          {
              HandlePreviewSet();
          }

         // With a non-empty find text this passes an empty string, which clears whatever the
         // status bar showed before.
         UpdateStatusBar(aerrorString);
      }

      /// <summary>
      /// The replacement may be empty, so leaving it only rebuilds the preview.
      /// </summary>
      private void fdcReplaceReplaceWith_Leave(object sender, EventArgs e)
      {
         HandlePreviewSet();
      }
      #endregion
   }
}
