/*
 * Runs a dialog that edits a project's design standard definitions in a grid, with a toolbar for
 * new, delete, duplicate, compute, import and export, and a status bar that reports definitions
 * failing validation. The base form calls the overridden Initialize methods to bind the grid to
 * the editor model, load text and icons and hook events. Invalid definitions are kept in a shared
 * list whose first entry always drives the status bar message. Cell edits revalidate a listed
 * definition, and double-clicking the status bar jumps to its first bad field. OK and Cancel hand
 * control back to the form model before closing.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.DesignStandards.Forms.Form;
using System.ComponentModel;

#endregion

namespace Syrofen.DesignStandards.Forms.Form
{
	public partial class DesignStandardsDefinitionForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Constructor(s)

		/// <summary>
		/// Takes a SyrofenFormModel that is expected to be a DesignStandardsDefinitionFormModel,
		/// because DesignStandardsFormModel casts it with as.
		/// </summary>
		public DesignStandardsDefinitionForm( SyrofenFormModel formModel )
			: base( formModel )
		{
			InitializeComponent();
			// Sets a floor of 18 pixels on row height for every row the grid creates from its
			// template.
			flexGridControlDesignStandards.Grid.RowTemplate.MinimumHeight = 18;
			// Wires the help button to the form model's help id; the controls must already exist,
			// so this follows InitializeComponent.
			InitializeHelpEx(buttonHelp, formModel.HelpId);
        }

        #endregion //Constructor(s)

        #region Overridden Methods

        /// <summary>
        /// Binds the grid to the editor model and sets the starting enabled state of the
        /// row-dependent buttons.
        /// </summary>
        protected override void InitializeBindings()
        {
            flexGridControlDesignStandards.TableModel = DesignStandardsFormModel.DesignStandardsEditorModel;

            // Delete and Duplicate need at least one row and a current position, since Position is
            // -1 when nothing is selected; PositionChanged keeps this state up to date afterwards.
            toolStripButtonDelete.Enabled = ( flexGridControlDesignStandards.TableModel.Count > 0 &&
                                              flexGridControlDesignStandards.TableModel.Position > -1 );
            toolStripButtonDuplicate.Enabled = ( flexGridControlDesignStandards.TableModel.Count > 0 &&
                                                 flexGridControlDesignStandards.TableModel.Position > -1 );
		}

        protected override void InitializeText()
        {
            //This form needs to control over its own text rather than
            //the text manager that the syrofen form expects
            Text = FormModel.Label;

            // Button captions are looked up by each control's Name, except OK, whose control is
            // named buttonOkay but whose text key is "buttonOk".
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            buttonOkay.Text = TextManager.Current["buttonOk"];

			// Tool strip buttons show only images, so their text comes through tooltips.
			toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
			toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];
			toolStripButtonCompute.ToolTipText = TextManager.Current["tooltipCompute"];
            toolStripButtonImport.ToolTipText = TextManager.Current["tooltipImport"];
            toolStripButtonExport.ToolTipText = TextManager.Current["tooltipExport"];
		}

        /// <summary>
        /// Each subscription here has a matching removal in DisposeEvents, and the two lists must
        /// be kept in step.
        /// </summary>
        protected override void InitializeEvents()
        {
            flexGridControlDesignStandards.TableModel.PositionChanged +=flexGridControlDesignStandards_PositionChanged;
            flexGridControlDesignStandards.GridCellEndEdit +=flexGridControlDesignStandards_GridCellEndEdit;
            statusBarMessages.DoubleClick += new EventHandler(statusBarMessages_DoubleClick);
		}

        protected override void DisposeEvents()
        {
            flexGridControlDesignStandards.TableModel.PositionChanged -= flexGridControlDesignStandards_PositionChanged;
            flexGridControlDesignStandards.GridCellEndEdit -=flexGridControlDesignStandards_GridCellEndEdit;
            // Removing a freshly built EventHandler works because delegates compare equal by
            // target and method.
            statusBarMessages.DoubleClick -= new EventHandler(statusBarMessages_DoubleClick);
		}

        protected override void InitializeVisually()
        {
            Icon = GraphicResourceManager.Current["designstandards"] as Icon;

            // Icons are added in a fixed order, and the ImageIndex values below refer to that
            // order, so adding or reordering an icon means renumbering the indexes.
            System.Windows.Forms.ImageList toolBarImageList = new System.Windows.Forms.ImageList();

            toolBarImageList.Images.Add( GraphicResourceManager.Current["new"] as Icon );
            toolBarImageList.Images.Add( GraphicResourceManager.Current["delete"] as Icon );
			toolBarImageList.Images.Add( GraphicResourceManager.Current["duplicate"] as Icon );
            toolBarImageList.Images.Add( GraphicResourceManager.Current["validate"] as Icon);
            toolBarImageList.Images.Add( GraphicResourceManager.Current["import"] as Icon );
            toolBarImageList.Images.Add( GraphicResourceManager.Current["export"] as Icon );

            toolStripDesignStandards.ImageList = toolBarImageList;					
			
			toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonDuplicate.ImageIndex = 2;
			// The Compute button takes index 3, the "validate" icon.
			toolStripButtonCompute.ImageIndex = 3;
            toolStripButtonImport.ImageIndex = 4;
            toolStripButtonExport.ImageIndex = 5;

        }

        #endregion //Overridden Members

        #region Member Fields

        /// <summary>
        /// Together with shouldAlertUser, gates revalidation on cell edit and navigation on status
        /// bar double-click; RefreshStatusBar clears both once no invalid definitions remain.
        /// </summary>
        bool areThereInvalids;
        bool shouldAlertUser;
		bool computable;
		/// <summary>
		/// Definitions currently known to fail validation; element 0 is the one whose error the
		/// status bar shows.
		/// </summary>
		List<DesignStandardQueryBasedDefinition> badStandards = new List<DesignStandardQueryBasedDefinition>();
        #endregion //Member Fields

        #region Member Methods
		
		/// <summary>
		/// Creates a new progress form each call, owned by this form.
		/// </summary>
		IProgressIndicator GetProgressIndicator()
		{
            return new ProgressIndicatorForm(true, this);
		}

		/// <summary>
		/// Rechecks a definition only if it is already in badStandards; definitions not in the list
		/// are left untouched.
		/// </summary>
		void ValidateCurrentStandard(DesignStandardQueryBasedDefinition definition)
		{
            if (!badStandards.Contains(definition))
            {
                return;
            }
			if(badStandards.Contains(definition))
			{
				// Validation runs against the project's domain data and the editor's numeric
				// presentation settings, the same inputs BuildErrorString uses.
				if(definition.IsValid(DesignStandardsFormModel.Project.DomainDataSet, DesignStandardsFormModel.DesignStandardsEditorModel.NumericPresentationManager))
				{
					// Removing the definition and refreshing lets the status bar move on to the
					// next invalid definition, or clear when the list is empty.
					badStandards.Remove(definition);
					RefreshStatusBar();
				}
				else
				{
					// Still invalid, so the message is rebuilt for badStandards[0], which may be a
					// different definition from the one just edited.
					this.StatusBarPanelMessages.Text = BuildErrorString(badStandards[0]);
				}
			}
		}

		/// <summary>
		/// Syncs the status panels with badStandards: an empty list clears both flags, the icon and
		/// the text; otherwise the first entry's error and the error icon are shown.
		/// </summary>
		void RefreshStatusBar()
		{
			if(badStandards.Count <= 0)
			{
				areThereInvalids = false;
				shouldAlertUser = false;
				this.StatusBarPanelStatus.Icon = GraphicResourceManager.Current["blankicon"] as Icon;
				StatusBarPanelMessages.Text = "";
				this.StatusBarMessages.Refresh();
			}
			else
			{
				StatusBarPanelMessages.Text = BuildErrorString(badStandards[0]);
				this.StatusBarPanelStatus.Icon = GraphicResourceManager.Current["error"] as Icon;
				this.StatusBarMessages.Refresh();
			}
		}
		/// <summary>
		/// Builds the status text for one definition by translating each invalid field key and
		/// joining them with ", ". For example, keys [A, B] give "text(A), text(B)", which is then
		/// formatted into the "DSDefinitionFormStatusBar" template with the definition's label. The
		/// cast means a definition of any other IDesignStandardDefinition type throws
		/// InvalidCastException, and the Key of the returned pair is not used here.
		/// </summary>
		public string BuildErrorString(IDesignStandardDefinition definition)
		{
			KeyValuePair<bool, List<string>> invalidFields = ((DesignStandardQueryBasedDefinition)definition).GetInvalidInput(DesignStandardsFormModel.Project.DomainDataSet, DesignStandardsFormModel.DesignStandardsEditorModel.NumericPresentationManager);
			string invals = "";
			// The first item goes in without a separator and the loop from index 1 prefixes the
			// rest, so an empty list gives an empty string.
			if(invalidFields.Value.Count > 0)
				invals += TextManager.Current[invalidFields.Value[0]];
			for(int i = 1; i < invalidFields.Value.Count; i++)
			{
				invals += ", " + TextManager.Current[invalidFields.Value[i]];
			}
			return TextManager.Current["DSDefinitionFormStatusBar", definition.StandardLabel, invals];
		}
		
		/// <summary>
		/// Lets the user pick one existing .dstx file and imports it through the form model;
		/// cancelling the dialog changes nothing.
		/// </summary>
		void ImportDesignStandardDefinitions()
		{
            OpenFileDialog fileDialog = new OpenFileDialog();
			
			fileDialog.AddExtension = true;
			fileDialog.CheckFileExists = true;
			fileDialog.CheckPathExists = true;
            fileDialog.DefaultExt = "dstx";
            fileDialog.Filter = TextManager.Current["XMLDesignStandardFileType"] + " (*.dstx)|*.dstx";
			fileDialog.Multiselect = false;
			fileDialog.ReadOnlyChecked = false;
			fileDialog.ShowHelp = false;
			fileDialog.ShowReadOnly = false;
            fileDialog.Title = TextManager.Current["DesignStandardDefinitionsOpenTitle"];

			if ( fileDialog.ShowDialog( this ) == DialogResult.OK )
			{
				DesignStandardsFormModel.Import(fileDialog.FileName);
				// The title is reread after import because the model's label may have changed.
				Text = FormModel.Label;
			}
		}

		/// <summary>
		/// Returns true only if the user confirms a file and the model reports a successful export;
		/// the &amp;&amp; means Export is never called when the dialog is cancelled.
		/// </summary>
		bool ExportDesignStandardDefinitions()
        {
            bool exportSucceeded = false;
            SaveFileDialog fileDialog = new SaveFileDialog();

            fileDialog.AddExtension = true;
            fileDialog.CheckPathExists = true;
            fileDialog.DefaultExt = "dstx";
            fileDialog.Filter = TextManager.Current["XMLDesignStandardFileType"] + " (*.dstx)|*.dstx";
            fileDialog.OverwritePrompt = true;
            fileDialog.ShowHelp = false;
            fileDialog.Title = TextManager.Current["DesignStandardDefintionsSaveTitle"];
            // The dialog starts in the application's user documents directory.
            fileDialog.InitialDirectory = FormModel.ApplicationDescription.UserDocumentsDirectory;

            if (fileDialog.ShowDialog(this) == DialogResult.OK && DesignStandardsFormModel.Export(fileDialog.FileName))
            {
            	Text = FormModel.Label;
				exportSucceeded = true;
            }
            
            return exportSucceeded;
        }
		
		#endregion Member Methods

        #region Properties

        /// <summary>
        /// Null when the form model is not a DesignStandardsDefinitionFormModel, and every caller
        /// dereferences it directly.
        /// </summary>
        protected DesignStandardsDefinitionFormModel DesignStandardsFormModel
        {
            get { return FormModel as DesignStandardsDefinitionFormModel; }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Sets the result and lets the model cancel before Close, so the Closing override then
        /// ends the model after the cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            DesignStandardsFormModel.Cancel();
            Close();
        }

        /// <summary>
        /// Form settings are saved before the model commits and the form closes.
        /// </summary>
        private void buttonOkay_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            SaveFormSettings();
            DesignStandardsFormModel.Ok();
            Close();            
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            DesignStandardsFormModel.DesignStandardsEditorModel.Insert();
		}

		/// <summary>
		/// Uses the current cell's row as an index into the definitions manager, which assumes grid
		/// rows and Elements() share one order. The definition leaves badStandards before the grid
		/// deletes it, so the status bar never points at a removed row.
		/// </summary>
		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			int index = flexGridControlDesignStandards.Grid.CurrentCellAddress.Y;
			if(badStandards.Contains((DesignStandardQueryBasedDefinition)DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements()[index]))
			{
				badStandards.Remove((DesignStandardQueryBasedDefinition)DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements()[index]);
				RefreshStatusBar();
			}
			flexGridControlDesignStandards.DeleteSelectedItems();
		}

		private void toolStripButtonDuplicate_Click(object sender, EventArgs e)
		{
            // Copies the row at the table model's current position; the button is disabled when
            // that position is -1.
            DesignStandardsFormModel.CopyRow(flexGridControlDesignStandards.TableModel.Position);
		}

		/// <summary>
		/// Clears every definition after a Yes/No confirmation, then reapplies sort and filter so
		/// the grid reflects the empty model.
		/// </summary>
		private void toolStripButtonDeleteAll_Click(object sender, EventArgs e)
		{
            if (MessageBox.Show(TextManager.Current["DeleteAllEngineeringStandardsDefinitions"], FormModel.ApplicationDescription.Label, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DesignStandardsFormModel.DesignStandardsEditorModel.Clear();
                DesignStandardsFormModel.DesignStandardsEditorModel.ApplySortFilter();
            }
		}

        private void toolStripButtonImport_Click(object sender, EventArgs e)
        {
            // Commits any cell still being edited and then the model's pending changes, so an
            // import starts from saved state.
            flexGridControlDesignStandards.GridEndEdit();
            FormModel.Ok();
            ImportDesignStandardDefinitions();
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            flexGridControlDesignStandards.GridEndEdit();
            FormModel.Ok();

            // Export is refused with an informational message when either the definitions manager
            // or the editor model has no entries.
            if (DesignStandardsFormModel.DefinitionsManager.Count < 1 || DesignStandardsFormModel.DesignStandardsEditorModel.Count < 1)
            {
                MessageBox.Show(TextManager.Current["NoDefinitionsToExport"], TextManager.Current["EngineeringStandardsExportFailed"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            ExportDesignStandardDefinitions();
        }
        
        /// <summary>
        /// Uses the position carried by the event rather than reading the table model, with the
        /// same rule as InitializeBindings.
        /// </summary>
        void flexGridControlDesignStandards_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolStripButtonDelete.Enabled = (flexGridControlDesignStandards.TableModel.Count > 0 &&
                                             apea.Position > -1);
			toolStripButtonDuplicate.Enabled = (flexGridControlDesignStandards.TableModel.Count > 0 &&
                                                apea.Position > -1);
        }

	    /// <summary>
	    /// The grid is refreshed after every edit, but revalidation happens only when both alert
	    /// flags are set and the list is not empty.
	    /// </summary>
	    void flexGridControlDesignStandards_GridCellEndEdit(object sender, DataGridViewCellEventArgs e)
	    {
            flexGridControlDesignStandards.Refresh();
			if(!areThereInvalids || !shouldAlertUser)
				return;

            // Skips edited rows at or past the definition count, where no matching definition
            // exists to look up.
            if (e.RowIndex >= DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements().Count)
                return;
			
			if(areThereInvalids && shouldAlertUser && badStandards.Count > 0)
			{
				DesignStandardQueryBasedDefinition definition = (DesignStandardQueryBasedDefinition)DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements()[e.RowIndex];
				ValidateCurrentStandard(definition);
			}
		}

        #endregion Event Handlers

        /// <summary>
        /// The base load runs first, then saved form settings such as size and position are
        /// applied.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);
            LoadFormSettings();
        }

        /// <summary>
        /// The model is ended only if the base closing logic did not cancel the close.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            base.SyrofenForm_Closing(sender, e);
            if (!e.Cancel)
            {
                FormModel.End();
            }
        }

        /// <summary>
        /// Saves a snapshot of the current definitions in MementoDefinitions, then empties the
        /// manager and re-adds the same definitions before reapplying sort and filter.
        /// </summary>
        private void DesignStandardsDefinitionForm_Load(object sender, EventArgs e)
        {
            DesignStandardQueryBasedDefinitionsManager definitionsManager = DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager;

            // Both lists are copied before Clear, so re-adding does not depend on whether
            // DesignStandardDefinitions returns the manager's own collection.
            List<IDesignStandardDefinition> referenceList = new List<IDesignStandardDefinition>(definitionsManager.DesignStandardDefinitions);
            List<IDesignStandardDefinition> mementoList = new List<IDesignStandardDefinition>(definitionsManager.DesignStandardDefinitions);

            DesignStandardsFormModel.MementoDefinitions = mementoList;
            
            DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Clear();

            for (int i = 0; i < referenceList.Count; i++)
            {
                definitionsManager.Add(referenceList[i]);
            }

            DesignStandardsFormModel.DesignStandardsEditorModel.ApplySortFilter();
        }

        /// <summary>
        /// Selects the grid cell of the first invalid field of the first bad definition.
        /// </summary>
        void statusBarMessages_DoubleClick(object sender, EventArgs e)
        {
            if (!areThereInvalids || !shouldAlertUser || badStandards.Count <= 0)
                return;

            DesignStandardQueryBasedDefinition currentDefinition = badStandards[0];
            KeyValuePair<bool, List<string>> invalidFields = currentDefinition.GetInvalidInput(DesignStandardsFormModel.Project.DomainDataSet, DesignStandardsFormModel.DesignStandardsEditorModel.NumericPresentationManager);
            // A true Key or an empty field list leaves nothing to navigate to.
            if (invalidFields.Key || invalidFields.Value.Count <= 0)
                return;

            // The raw field key, not its translated text, is matched against each column's field
            // definition name.
            string currentColumnLabel = invalidFields.Value[0];
            int currentRowNumber = DesignStandardsFormModel.DesignStandardsEditorModel.DesignStandardQueryBasedDefinitionsManager.Elements().IndexOf(currentDefinition);
            int currentColumnNumber = -1;
            for (int i = 0; i < DesignStandardsFormModel.DesignStandardsEditorModel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition columnDefinition = (ColumnDefinition)DesignStandardsFormModel.DesignStandardsEditorModel.ColumnDefinitions[i];
                if (string.Equals(currentColumnLabel, columnDefinition.FieldDefinition.Name))
                {
                    currentColumnNumber = i;
                    break;
                }
            }

            // Either lookup can fail, since the definition may not be in Elements() or no column
            // may match the field, so no selection is made.
            if (currentRowNumber < 0 || currentColumnNumber < 0)
                return;

            flexGridControlDesignStandards.SelectGridCell(currentColumnNumber, currentRowNumber, false, true);
        }
        /// <summary>
        /// components is only non-null if something assigns a container, so the null check guards
        /// the standard designer dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchors the grid to all four edges so it resizes with the form, and places it at a fixed
        /// location and size with help turned off.
        /// </summary>
        void InitializeFlexGrid()
        {
            flexGridControlDesignStandards.AllowQueryBasedFiltering = false;
            this.flexGridControlDesignStandards.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.flexGridControlDesignStandards.IsDockingWindow = false;
            this.flexGridControlDesignStandards.Location = new System.Drawing.Point(0, 28);
            this.flexGridControlDesignStandards.Name = "flexGridControlDesignStandards";
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlDesignStandards, false);
            this.flexGridControlDesignStandards.Size = new System.Drawing.Size(724, 241);
            this.flexGridControlDesignStandards.TabIndex = 3;
            this.flexGridControlDesignStandards.TableModel = null;
        }

        /// <summary>
        /// Creates and lays out every control with layout suspended, loads localized layout from
        /// resources, hooks the button Click handlers and the form's own Load handler, and adds the
        /// controls to the form. EndInit and ResumeLayout must stay paired with BeginInit and
        /// SuspendLayout.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignStandardsDefinitionForm));
            this.flexGridControlDesignStandards = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolStripDesignStandards = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCompute = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.statusBarMessages = new System.Windows.Forms.StatusBar();
            this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelMessages = new System.Windows.Forms.StatusBarPanel();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.toolStripDesignStandards.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessages)).BeginInit();
            this.SuspendLayout();
            this.flexGridControlDesignStandards.AllowGlobalEdit = true;
            this.flexGridControlDesignStandards.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControlDesignStandards, "flexGridControlDesignStandards");
            this.flexGridControlDesignStandards.ApplicationModel = null;
            this.flexGridControlDesignStandards.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlDesignStandards.CausesValidation = false;
            this.flexGridControlDesignStandards.Cursor = System.Windows.Forms.Cursors.Default;
            this.flexGridControlDesignStandards.IsDockingWindow = false;
            this.flexGridControlDesignStandards.ListViewMode = false;
            this.flexGridControlDesignStandards.Name = "flexGridControlDesignStandards";
            this.flexGridControlDesignStandards.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DesignStandard;
            this.flexGridControlDesignStandards.RefreshAfterGlobalEdit = false;
            this.flexGridControlDesignStandards.SupportsColumnTooltips = false;
            this.flexGridControlDesignStandards.TableModel = null;
            this.toolStripDesignStandards.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDesignStandards.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripDesignStandards.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonCompute,
            this.toolStripSeparator1,
            this.toolStripButtonImport,
            this.toolStripButtonExport});
            resources.ApplyResources(this.toolStripDesignStandards, "toolStripDesignStandards");
            this.toolStripDesignStandards.Name = "toolStripDesignStandards";
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            this.toolStripButtonCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCompute, "toolStripButtonCompute");
            this.toolStripButtonCompute.Name = "toolStripButtonCompute";
            this.toolStripButtonCompute.Click += new System.EventHandler(this.toolStripButtonCompute_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Click += new System.EventHandler(this.toolStripButtonImport_Click);
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.statusBarMessages, "statusBarMessages");
            this.statusBarMessages.Name = "statusBarMessages";
            this.statusBarMessages.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelStatus,
            this.statusBarPanelMessages});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarMessages, ((bool)(resources.GetObject("statusBarMessages.ShowHelp"))));
            this.statusBarMessages.ShowPanels = true;
            this.statusBarMessages.SizingGrip = false;
            resources.ApplyResources(this.statusBarPanelStatus, "statusBarPanelStatus");
            this.statusBarPanelStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statusBarPanelStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelMessages.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanelMessages.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            resources.ApplyResources(this.statusBarPanelMessages, "statusBarPanelMessages");
            resources.ApplyResources(this.buttonOkay, "buttonOkay");
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler(this.buttonOkay_Click);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.statusBarMessages);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.toolStripDesignStandards);
            this.Controls.Add(this.flexGridControlDesignStandards);
            this.FormHelpButton = this.buttonHelp;
            this.MinimizeBox = false;
            this.Name = "DesignStandardsDefinitionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            base.Load += new System.EventHandler(DesignStandardsDefinitionForm_Load);
            this.toolStripDesignStandards.ResumeLayout(false);
            this.toolStripDesignStandards.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Properties

        /// <summary>
        /// Exposes the message panel so callers can set the status text.
        /// </summary>
        public StatusBarPanel StatusBarPanelMessages
        {
            get { return this.statusBarPanelMessages; }
        }
        /// <summary>
        /// Exposes the panel that shows the blank or error icon.
        /// </summary>
        public StatusBarPanel StatusBarPanelStatus
        {
            get { return this.statusBarPanelStatus; }
        }
        /// <summary>
        /// Exposes the status bar itself so it can be refreshed after the panels change.
        /// </summary>
        public StatusBar StatusBarMessages
        {
            get { return this.statusBarMessages; }
        }

        #endregion //Properties

        /// <summary>
        /// Stays null unless something assigns a container; Dispose checks for that.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlDesignStandards;
        Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripDesignStandards;
        protected System.Windows.Forms.Button buttonCancel;
        System.Windows.Forms.Button buttonHelp;
        protected System.Windows.Forms.ToolStripButton toolStripButtonNew;
        protected System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        protected System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        System.Windows.Forms.ToolStripButton toolStripButtonCompute;
        System.Windows.Forms.StatusBar statusBarMessages;
        System.Windows.Forms.StatusBarPanel statusBarPanelStatus;
        System.Windows.Forms.StatusBarPanel statusBarPanelMessages;
        System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        System.Windows.Forms.ToolStripButton toolStripButtonImport;
        System.Windows.Forms.ToolStripButton toolStripButtonExport;
        protected System.Windows.Forms.Button buttonOkay;

    }
}
