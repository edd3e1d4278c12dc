/*
 * Edits a set of database SQL statements through an editor model held by the form model. A
 * Customize flag and three multi-line editors are bound to named field definitions of that model.
 * Reset buttons appear only when customizing is on and the statement applies to the current
 * source. Their visibility is computed again whenever the model raises ItemsChanged. OK and Cancel
 * each set the dialog result, pass the choice to the form model, then close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Forms.Application.Datasources;

namespace Syrofen.SCADA.Forms.Forms.Datasources
{
   public class DatabaseSQLQueriesForm : SyrofenForm
   {
      private System.ComponentModel.IContainer components;
      private NotesFieldDefinitionControl notesFieldDefinitionControlSignals;
      private NotesFieldDefinitionControl notesFieldDefinitionControlData;
      private NotesFieldDefinitionControl notesFieldDefinitionControlDateTimeRange;
      private Button buttonOK;
      private Button buttonCancel;
      private Button buttonHelp;
      private ToolStripEx toolStripResetSignalSQL;
      private ToolStripButton toolStripButtonResetSignalsSQL;
      private FieldDefinitionControl fieldDefinitionControlCustomize;
      private ToolStripEx toolStripResetDataSQL;
      private ToolStripButton toolStripButtonResetDataSQL;
      private ToolStripEx toolStripResetHistoricalDateTime;
      private ToolStripButton toolStripButtonResetHistoricalDateTime;

      #region Constructors

      public DatabaseSQLQueriesForm(SyrofenFormModel formModel)
         : base(formModel)
      {
         InitializeComponent();
      }
      #endregion // Constructors

      #region Initialization

      protected override void InitializeBindings()
      {
         // Unlike the other three, the data statement's field name comes from the model, and
         // InitializeText uses the same name to look up its tooltip label.
         fieldDefinitionControlCustomize.FieldDefinition = SQLQueriesFormModel.SQLQueriesEditorModel.BindingFieldDefinitionNamed("Database_CustomizeSQLStatements");
         notesFieldDefinitionControlSignals.FieldDefinition = SQLQueriesFormModel.SQLQueriesEditorModel.BindingFieldDefinitionNamed("Database_AvailableSignalsSQLStatement");
         notesFieldDefinitionControlData.FieldDefinition = SQLQueriesFormModel.SQLQueriesEditorModel.BindingFieldDefinitionNamed(SQLQueriesFormModel.SQLQueriesEditorModel.GetSignalDataSQLStatementFieldName());
         notesFieldDefinitionControlDateTimeRange.FieldDefinition = SQLQueriesFormModel.SQLQueriesEditorModel.BindingFieldDefinitionNamed("Database_DateTimeRangeSQLStatement");

         InitializeHelpEx(buttonHelp, FormModel.HelpId);

         // Unboxing requires the Customize field to hold a bool. For example, with Customize true
         // and UsesAvailableSignalsStatement false, the signals strip is hidden while the data
         // strip stays visible.
         toolStripResetSignalSQL.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value &&
             SQLQueriesFormModel.UsesAvailableSignalsStatement();
         toolStripResetDataSQL.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value;
         toolStripResetHistoricalDateTime.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value &&
             SQLQueriesFormModel.IsHistorical();
      }

      protected override void InitializeText()
      {
         buttonOK.Text = TextManager.Current[buttonOK.Name];
         buttonCancel.Text = TextManager.Current[buttonCancel.Name];
         buttonHelp.Text = TextManager.Current[buttonHelp.Name];
         this.Text = FormModel.Label;
         // The tooltip is the "ResetSQL" text built around the localized label of the field that
         // the button resets.
         toolStripButtonResetSignalsSQL.ToolTipText = TextManager.Current["ResetSQL", TextManager.Current["Database_AvailableSignalsSQLStatement"]];
         toolStripButtonResetDataSQL.ToolTipText = TextManager.Current["ResetSQL", TextManager.Current[SQLQueriesFormModel.SQLQueriesEditorModel.GetSignalDataSQLStatementFieldName()]];
         toolStripButtonResetHistoricalDateTime.ToolTipText = TextManager.Current["ResetSQL", TextManager.Current["Database_DateTimeRangeSQLStatement"]];
      }

      protected override void InitializeVisually()
      {
         // These set only the buttons inside the strips. A reset button shows only if both its
         // button and its strip are visible, and the strip also depends on the Customize flag.
         toolStripButtonResetSignalsSQL.Visible = SQLQueriesFormModel.UsesAvailableSignalsStatement();
         notesFieldDefinitionControlDateTimeRange.Visible = SQLQueriesFormModel.IsHistorical();
         toolStripButtonResetHistoricalDateTime.Visible = SQLQueriesFormModel.IsHistorical();

         // One image list, holding the reset icon at index 0, is shared by all three strips.
         ImageList imageList = new ImageList();
         imageList.Images.Add((Icon)GraphicResourceManager.Current["reset"]);
         toolStripResetSignalSQL.ImageList = imageList;
         toolStripButtonResetSignalsSQL.ImageIndex = 0;

         toolStripResetDataSQL.ImageList = imageList;
         toolStripButtonResetDataSQL.ImageIndex = 0;

         toolStripResetHistoricalDateTime.ImageList = imageList;
         toolStripButtonResetHistoricalDateTime.ImageIndex = 0;
      }

      protected override void InitializeEvents()
      {
         // The handler is not attached to a disposed model. DisposeEvents applies the same check
         // before detaching it, so the two stay paired.
         if (!SQLQueriesFormModel.IsDisposed)
         {
            SQLQueriesFormModel.SQLQueriesEditorModel.ItemsChanged += new ItemsChangedEventHandler(SQLQueriesEditorModel_ItemsChanged);
         }
      }
      protected override void DisposeEvents()
      {
         if (!SQLQueriesFormModel.IsDisposed)
         {
            SQLQueriesFormModel.SQLQueriesEditorModel.ItemsChanged -= SQLQueriesEditorModel_ItemsChanged;
         }
      }

      /// <summary>
      /// Returns null when FormModel is not a DatabaseSQLQueriesFormModel.
      /// </summary>
      private DatabaseSQLQueriesFormModel SQLQueriesFormModel { get { return FormModel as DatabaseSQLQueriesFormModel; } }

      #endregion // Initialization

      #region Event Handlers

      private void buttonOK_Click(object sender, EventArgs e)
      {
         // The result is set before Ok runs, so whoever shows the dialog reads OK even if Ok
         // changes state.
         DialogResult = DialogResult.OK;
         FormModel.Ok();
         Close();
      }

      private void buttonCancel_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.Cancel;
         FormModel.Cancel();
         Close();
      }

      /// <summary>
      /// The Customize editor and the statement editors are re-read from their field definitions.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         fieldDefinitionControlCustomize.RefreshControls();
         notesFieldDefinitionControlSignals.RefreshControls();
         notesFieldDefinitionControlData.RefreshControls();

         if (notesFieldDefinitionControlSignals.Visible)
         {
            notesFieldDefinitionControlSignals.RefreshControls();
         }
         // The date-time range editor is shown only for historical sources, so it is refreshed
         // only then.
         if (notesFieldDefinitionControlDateTimeRange.Visible)
         {
            notesFieldDefinitionControlDateTimeRange.RefreshControls();
         }

         // Toggling Customize arrives here through ItemsChanged, so the reset strips follow the
         // new flag value without reopening the form.
         toolStripResetSignalSQL.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value &&
             SQLQueriesFormModel.UsesAvailableSignalsStatement();
         toolStripResetDataSQL.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value;
         toolStripResetHistoricalDateTime.Visible = (bool)fieldDefinitionControlCustomize.FieldDefinition.Value &&
             SQLQueriesFormModel.IsHistorical();
      }

      private void SQLQueriesEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         // Any item change in the editor model triggers a full refresh of the bound controls.
         RefreshBoundControls(this, EventArgs.Empty);
      }

      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         // Saved form settings are applied before the base load logic runs.
         LoadFormSettings();
         base.SyrofenForm_Load(sender, e);
      }

      protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Settings are stored before base closing logic, which covers both OK and Cancel.
         SaveFormSettings();
         base.SyrofenForm_Closing(sender, e);
      }

      private void toolStripButtonResetSignalsSQL_Click(object sender, EventArgs e)
      {
         // Focus moves off the current control first, so that control's leave handling finishes
         // before the model replaces the statement.
         SelectNextControl(this, true, true, true, true);
         SQLQueriesFormModel.SQLQueriesEditorModel.ResetSignalsSQL();
      }

      private void toolStripButtonResetDataSQL_Click(object sender, EventArgs e)
      {
         SelectNextControl(this, true, true, true, true);
         SQLQueriesFormModel.SQLQueriesEditorModel.ResetDataSQL();
      }

      private void toolStripButtonResetHistoricalDateTime_Click(object sender, EventArgs e)
      {
         SelectNextControl(this, true, true, true, true);
         SQLQueriesFormModel.SQLQueriesEditorModel.ResetHistoricalDateTimeSQL();
      }
      #endregion // Event Handlers

      #region Dispose

      protected override void Dispose(bool disposing)
      {
         // Designer components are released only on an explicit dispose, not from a finalizer.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #endregion // Dispose
      /// <summary>
      /// Minimum and maximum height are both 485, so the dialog can be resized only horizontally,
      /// from a width of 375. Because buttonCancel is the CancelButton, pressing Esc runs
      /// buttonCancel_Click.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSQLQueriesForm));
         this.buttonOK = new System.Windows.Forms.Button();
         this.buttonCancel = new System.Windows.Forms.Button();
         this.buttonHelp = new System.Windows.Forms.Button();
         this.notesFieldDefinitionControlData = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
         this.notesFieldDefinitionControlDateTimeRange = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
         this.notesFieldDefinitionControlSignals = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
         this.toolStripResetSignalSQL = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonResetSignalsSQL = new System.Windows.Forms.ToolStripButton();
         this.fieldDefinitionControlCustomize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.toolStripResetDataSQL = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonResetDataSQL = new System.Windows.Forms.ToolStripButton();
         this.toolStripResetHistoricalDateTime = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonResetHistoricalDateTime = new System.Windows.Forms.ToolStripButton();
         this.toolStripResetSignalSQL.SuspendLayout();
         this.toolStripResetDataSQL.SuspendLayout();
         this.toolStripResetHistoricalDateTime.SuspendLayout();
         this.SuspendLayout();
         // 
         // buttonOK
         // 
         this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonOK.Location = new System.Drawing.Point(134, 410);
         this.buttonOK.Name = "buttonOK";
         this.buttonOK.Size = new System.Drawing.Size(67, 25);
         this.buttonOK.TabIndex = 4;
         this.buttonOK.Text = "OK";
         this.buttonOK.UseVisualStyleBackColor = true;
         this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
         // 
         // buttonCancel
         // 
         this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonCancel.Location = new System.Drawing.Point(207, 410);
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.Size = new System.Drawing.Size(67, 25);
         this.buttonCancel.TabIndex = 5;
         this.buttonCancel.Text = "Cancel";
         this.buttonCancel.UseVisualStyleBackColor = true;
         this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
         // 
         // buttonHelp
         // 
         this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonHelp.Location = new System.Drawing.Point(280, 410);
         this.buttonHelp.Name = "buttonHelp";
         this.buttonHelp.Size = new System.Drawing.Size(67, 25);
         this.buttonHelp.TabIndex = 6;
         this.buttonHelp.Text = "&Help";
         this.buttonHelp.UseVisualStyleBackColor = true;
         // 
         // notesFieldDefinitionControlData
         // 
         this.notesFieldDefinitionControlData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.notesFieldDefinitionControlData.FieldDefinition = null;
         this.notesFieldDefinitionControlData.Location = new System.Drawing.Point(12, 180);
         this.notesFieldDefinitionControlData.Name = "notesFieldDefinitionControlData";
         this.notesFieldDefinitionControlData.NotesLabel = "<label>";
         this.notesFieldDefinitionControlData.Size = new System.Drawing.Size(335, 100);
         this.notesFieldDefinitionControlData.TabIndex = 2;
         // 
         // notesFieldDefinitionControlDateTimeRange
         // 
         this.notesFieldDefinitionControlDateTimeRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.notesFieldDefinitionControlDateTimeRange.FieldDefinition = null;
         this.notesFieldDefinitionControlDateTimeRange.Location = new System.Drawing.Point(12, 295);
         this.notesFieldDefinitionControlDateTimeRange.Name = "notesFieldDefinitionControlDateTimeRange";
         this.notesFieldDefinitionControlDateTimeRange.NotesLabel = "<label>";
         this.notesFieldDefinitionControlDateTimeRange.Size = new System.Drawing.Size(335, 109);
         this.notesFieldDefinitionControlDateTimeRange.TabIndex = 3;
         // 
         // notesFieldDefinitionControlSignals
         // 
         this.notesFieldDefinitionControlSignals.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.notesFieldDefinitionControlSignals.FieldDefinition = null;
         this.notesFieldDefinitionControlSignals.Location = new System.Drawing.Point(12, 65);
         this.notesFieldDefinitionControlSignals.Name = "notesFieldDefinitionControlSignals";
         this.notesFieldDefinitionControlSignals.NotesLabel = "<label>";
         this.notesFieldDefinitionControlSignals.Size = new System.Drawing.Size(335, 100);
         this.notesFieldDefinitionControlSignals.TabIndex = 1;
         // 
         // toolStripResetSignalSQL
         // 
         this.toolStripResetSignalSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.toolStripResetSignalSQL.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStripResetSignalSQL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripResetSignalSQL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonResetSignalsSQL});
         this.toolStripResetSignalSQL.Location = new System.Drawing.Point(321, 52);
         this.toolStripResetSignalSQL.Name = "toolStripResetSignalSQL";
         this.toolStripResetSignalSQL.Size = new System.Drawing.Size(26, 25);
         this.toolStripResetSignalSQL.TabIndex = 7;
         this.toolStripResetSignalSQL.Text = "toolStrip1";
         // 
         // toolStripButtonResetSignalsSQL
         // 
         this.toolStripButtonResetSignalsSQL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonResetSignalsSQL.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetSignalsSQL.Image")));
         this.toolStripButtonResetSignalsSQL.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonResetSignalsSQL.Name = "toolStripButtonResetSignalsSQL";
         this.toolStripButtonResetSignalsSQL.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonResetSignalsSQL.Text = "toolStripButton1";
         this.toolStripButtonResetSignalsSQL.Click += new System.EventHandler(this.toolStripButtonResetSignalsSQL_Click);
         // 
         // fieldDefinitionControlCustomize
         // 
         this.fieldDefinitionControlCustomize.FieldDefinition = null;
         this.fieldDefinitionControlCustomize.FieldDefinitionName = null;
         this.fieldDefinitionControlCustomize.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlCustomize.Location = new System.Drawing.Point(12, 12);
         this.fieldDefinitionControlCustomize.Name = "fieldDefinitionControlCustomize";
         this.fieldDefinitionControlCustomize.ReadOnlyDelegate = null;
         this.fieldDefinitionControlCustomize.Size = new System.Drawing.Size(325, 22);
         this.fieldDefinitionControlCustomize.SupportsTooltips = false;
         this.fieldDefinitionControlCustomize.TabIndex = 0;
         this.fieldDefinitionControlCustomize.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlCustomize.UseDropdownButton = false;
         this.fieldDefinitionControlCustomize.UseExtraEditButton2 = false;
         // 
         // toolStripResetDataSQL
         // 
         this.toolStripResetDataSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.toolStripResetDataSQL.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStripResetDataSQL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripResetDataSQL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonResetDataSQL});
         this.toolStripResetDataSQL.Location = new System.Drawing.Point(321, 168);
         this.toolStripResetDataSQL.Name = "toolStripResetDataSQL";
         this.toolStripResetDataSQL.Size = new System.Drawing.Size(26, 25);
         this.toolStripResetDataSQL.TabIndex = 8;
         this.toolStripResetDataSQL.Text = "toolStrip1";
         // 
         // toolStripButtonResetDataSQL
         // 
         this.toolStripButtonResetDataSQL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonResetDataSQL.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetDataSQL.Image")));
         this.toolStripButtonResetDataSQL.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonResetDataSQL.Name = "toolStripButtonResetDataSQL";
         this.toolStripButtonResetDataSQL.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonResetDataSQL.Text = "toolStripButton1";
         this.toolStripButtonResetDataSQL.Click += new System.EventHandler(this.toolStripButtonResetDataSQL_Click);
         // 
         // toolStripResetHistoricalDateTime
         // 
         this.toolStripResetHistoricalDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.toolStripResetHistoricalDateTime.Dock = System.Windows.Forms.DockStyle.None;
         this.toolStripResetHistoricalDateTime.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripResetHistoricalDateTime.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonResetHistoricalDateTime});
         this.toolStripResetHistoricalDateTime.Location = new System.Drawing.Point(321, 283);
         this.toolStripResetHistoricalDateTime.Name = "toolStripResetHistoricalDateTime";
         this.toolStripResetHistoricalDateTime.Size = new System.Drawing.Size(26, 25);
         this.toolStripResetHistoricalDateTime.TabIndex = 9;
         this.toolStripResetHistoricalDateTime.Text = "toolStrip1";
         // 
         // toolStripButtonResetHistoricalDateTime
         // 
         this.toolStripButtonResetHistoricalDateTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonResetHistoricalDateTime.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetHistoricalDateTime.Image")));
         this.toolStripButtonResetHistoricalDateTime.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonResetHistoricalDateTime.Name = "toolStripButtonResetHistoricalDateTime";
         this.toolStripButtonResetHistoricalDateTime.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonResetHistoricalDateTime.Text = "toolStripButton1";
         this.toolStripButtonResetHistoricalDateTime.Click += new System.EventHandler(this.toolStripButtonResetHistoricalDateTime_Click);
         // 
         // DatabaseSQLQueriesForm
         // 
         this.AcceptButton = this.buttonOK;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.buttonCancel;
         this.ClientSize = new System.Drawing.Size(359, 447);
         this.Controls.Add(this.toolStripResetHistoricalDateTime);
         this.Controls.Add(this.toolStripResetDataSQL);
         this.Controls.Add(this.toolStripResetSignalSQL);
         this.Controls.Add(this.fieldDefinitionControlCustomize);
         this.Controls.Add(this.notesFieldDefinitionControlSignals);
         this.Controls.Add(this.buttonOK);
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.buttonHelp);
         this.Controls.Add(this.notesFieldDefinitionControlData);
         this.Controls.Add(this.notesFieldDefinitionControlDateTimeRange);
         this.MaximizeBox = false;
         this.MaximumSize = new System.Drawing.Size(9999, 485);
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(375, 485);
         this.Name = "DatabaseSQLQueriesForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, false);
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "DatabaseSQLQueriesForm";
         this.toolStripResetSignalSQL.ResumeLayout(false);
         this.toolStripResetSignalSQL.PerformLayout();
         this.toolStripResetDataSQL.ResumeLayout(false);
         this.toolStripResetDataSQL.PerformLayout();
         this.toolStripResetHistoricalDateTime.ResumeLayout(false);
         this.toolStripResetHistoricalDateTime.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
   }
}
