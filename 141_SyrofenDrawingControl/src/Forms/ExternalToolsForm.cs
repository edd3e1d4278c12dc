/*
 * Provides a fixed dialog for editing a list of external tools. The embedded tool control shows
 * the list, and three field controls bound to the list's editor model show the selected entry's
 * command, arguments and initial directory. The base form's Initialize hooks set texts, icon,
 * bindings and events, and DisposeEvents removes the same subscriptions. The extra edit buttons
 * open a file chooser for the command, or a context menu that records the target field in
 * currentFdcControl and inserts a placeholder token into that field's text box. SaveSettings
 * writes the tool list to the local user settings directory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Forms
{
	public class ExternalToolsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private Button buttonHelp;
		private ExternalToolControl externalToolControl1;
		private FieldDefinitionControl fdcInitialDirectory;
		private FieldDefinitionControl fdcArguments;
		private FieldDefinitionControl fdcCommand;
		private System.Windows.Forms.Button buttonTest;
		private System.Windows.Forms.Button buttonClose;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Target field for the placeholder menu handlers; it stays null until the arguments or
		/// initial-directory button is clicked, and each of those clicks sets it before its menu is
		/// shown.
		/// </summary>
		private FieldDefinitionControl currentFdcControl = null;

		public ExternalToolsForm(ExternalToolFormModel formmodel) : base(formmodel)
		{
			InitializeComponent();

			// Runs after InitializeComponent, because externalToolControl1 only exists from that
			// point on.
			this.externalToolControl1.LoadUserControl(ExternalToolFormModel.ExternalToolUserControlModel);

			base.InitializeHelpEx(this.buttonHelp, "9018");
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalToolsForm));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.fdcInitialDirectory = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcArguments = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCommand = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonTest = new System.Windows.Forms.Button();
			this.externalToolControl1 = new Syrofen.Drawing.Control.Components.ExternalToolControl();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// fdcInitialDirectory
			// 
			this.fdcInitialDirectory.BackColor = System.Drawing.SystemColors.Control;
			this.fdcInitialDirectory.ControlWidthPercent = 70;
			this.fdcInitialDirectory.ExpandInputControlOverUnitLabel = true;
			this.fdcInitialDirectory.FieldDefinition = null;
			this.fdcInitialDirectory.FieldDefinitionName = null;
			this.fdcInitialDirectory.InputBackColor = System.Drawing.Color.Empty;
			this.fdcInitialDirectory.LabelWidthPercent = 30;
			resources.ApplyResources(this.fdcInitialDirectory, "fdcInitialDirectory");
			this.fdcInitialDirectory.ManualSizing = true;
			this.fdcInitialDirectory.Name = "fdcInitialDirectory";
			this.fdcInitialDirectory.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcInitialDirectory, ((bool)(resources.GetObject("fdcInitialDirectory.ShowHelp"))));
			// 
			// fdcArguments
			// 
			this.fdcArguments.BackColor = System.Drawing.SystemColors.Control;
			this.fdcArguments.ControlWidthPercent = 70;
			this.fdcArguments.ExpandInputControlOverUnitLabel = true;
			this.fdcArguments.FieldDefinition = null;
			this.fdcArguments.FieldDefinitionName = null;
			this.fdcArguments.InputBackColor = System.Drawing.Color.Empty;
			this.fdcArguments.LabelWidthPercent = 30;
			resources.ApplyResources(this.fdcArguments, "fdcArguments");
			this.fdcArguments.ManualSizing = true;
			this.fdcArguments.Name = "fdcArguments";
			this.fdcArguments.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcArguments, ((bool)(resources.GetObject("fdcArguments.ShowHelp"))));
			// 
			// fdcCommand
			// 
			this.fdcCommand.BackColor = System.Drawing.SystemColors.Control;
			this.fdcCommand.ControlWidthPercent = 70;
			this.fdcCommand.ExpandInputControlOverUnitLabel = true;
			this.fdcCommand.FieldDefinition = null;
			this.fdcCommand.FieldDefinitionName = null;
			this.fdcCommand.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCommand.LabelWidthPercent = 30;
			resources.ApplyResources(this.fdcCommand, "fdcCommand");
			this.fdcCommand.ManualSizing = true;
			this.fdcCommand.Name = "fdcCommand";
			this.fdcCommand.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCommand, ((bool)(resources.GetObject("fdcCommand.ShowHelp"))));
			// 
			// buttonTest
			// 
			resources.ApplyResources(this.buttonTest, "buttonTest");
			this.buttonTest.Name = "buttonTest";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonTest, ((bool)(resources.GetObject("buttonTest.ShowHelp"))));
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			// 
			// externalToolControl1
			// 
			this.externalToolControl1.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.externalToolControl1, "externalToolControl1");
			this.externalToolControl1.Name = "externalToolControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.externalToolControl1, ((bool)(resources.GetObject("externalToolControl1.ShowHelp"))));
			this.externalToolControl1.ToolbarClicked += new System.EventHandler(this.externalToolControl1_ToolbarClicked);
			// 
			// ExternalToolsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.fdcInitialDirectory);
			this.Controls.Add(this.fdcArguments);
			this.Controls.Add(this.fdcCommand);
			this.Controls.Add(this.externalToolControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExternalToolsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ExternalToolsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeText()
		{
			this.buttonClose.Text = TextManager.Current["buttonClose"];
			this.buttonHelp.Text = TextManager.Current["buttonHelp"];
			this.buttonTest.Text = TextManager.Current["buttonTest"];

			// Only the arguments and initial-directory buttons get this text; the command field's
			// button keeps whatever text its control gives it.
			this.fdcArguments.ExtraEditButton.Text = TextManager.Current[">"];
			this.fdcInitialDirectory.ExtraEditButton.Text = TextManager.Current[">"];

			this.Text =TextManager.Current["ToolsExternalToolsForm"]; 
		}

		protected override void InitializeVisually()
		{
			this.Icon = (Icon)GraphicResourceManager.Current["externaltool"];
		}

		protected override void InitializeBindings()
		{
			// The command field binds to the display string; buttonCommand_Click writes a
			// serialized file proxy into this same field definition.
			this.fdcCommand.FieldDefinition = 
				ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.BindingFieldDefinitionNamed("CommandDisplayString");

			// Arguments and initial directory set OverrideExtraEditButton before binding; the
			// command field does not.
			this.fdcArguments.OverrideExtraEditButton = true;
			this.fdcArguments.FieldDefinition = 
				ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.BindingFieldDefinitionNamed("Arguments");

			this.fdcInitialDirectory.OverrideExtraEditButton = true;
			this.fdcInitialDirectory.FieldDefinition = 
				ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.BindingFieldDefinitionNamed("InitialDirectory");

			// In read-only mode a suffix is appended to the title that InitializeText assigned.
			bool allowEdit = ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.AllowEdit;
			if (!allowEdit)
				this.Text += TextManager.Current["ExternalToolsReadOnly"];
		}
		
		protected override void InitializeEvents()
		{
			this.fdcCommand.ExtraEditButton.Click += new EventHandler(this.buttonCommand_Click);
			this.fdcArguments.ExtraEditButton.Click += new EventHandler(this.buttonArguments_Click);
			this.fdcInitialDirectory.ExtraEditButton.Click += new EventHandler(this.buttonInitialDirectory_Click);
			
			// Moving the selection in the list fires PositionChanged, so the three fields show the
			// newly selected tool.
			ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.PositionChanged += 
				new PositionChangeHandler(this.ExternalToolEditorModel_PositionChanged);
		}

		/// <summary>
		/// Delegates for the same method and target compare equal, so these new instances remove
		/// the handlers added in InitializeEvents.
		/// </summary>
		protected override void DisposeEvents()
		{
			this.fdcCommand.ExtraEditButton.Click -= new EventHandler(this.buttonCommand_Click);
			this.fdcArguments.ExtraEditButton.Click -= new EventHandler(this.buttonArguments_Click);
			this.fdcInitialDirectory.ExtraEditButton.Click -= new EventHandler(this.buttonInitialDirectory_Click);

			ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.PositionChanged -= 
				new PositionChangeHandler(this.ExternalToolEditorModel_PositionChanged);
		}
		
		/// <summary>
		/// Test is enabled only while the list holds at least one tool, for example Count 0
		/// disables it and Count 1 enables it.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			this.fdcArguments.RefreshControls();
			this.fdcCommand.RefreshControls();
			this.fdcInitialDirectory.RefreshControls();

			if (ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.Count > 0)
				buttonTest.Enabled = true;
			else
				buttonTest.Enabled = false;
		}

		/// <summary>
		/// The tool list is saved first, then the base form's own settings.
		/// </summary>
		protected override void SaveSettings()
		{
			ExternalToolFormModel.ExternalToolElementManager.Save(FormModel.ApplicationDescription.LocalUserSettingsDirectory, FormModel.StorageWriteContext);
			
			base.SaveSettings();
		}

		/// <summary>
		/// Typed view of the base FormModel; the constructor only accepts an ExternalToolFormModel,
		/// so the cast holds.
		/// </summary>
		private ExternalToolFormModel ExternalToolFormModel
		{
			get { return (ExternalToolFormModel) FormModel; }
		}

		/// <summary>
		/// Every placeholder handler follows the same steps: insert a token into the target text
		/// box, copy the box's text into the bound field value so the model sees it, refresh, and
		/// move the caret to the end. They cast ActiveInputControl to TextBox, so the field must
		/// use a text box for input.
		/// </summary>
		private void HandleProjectDirectoryClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjDir)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			RefreshBoundControls(this, EventArgs.Empty);
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
		}

		/// <summary>
		/// Unlike the directory handlers, this one moves the caret before refreshing rather than
		/// after.
		/// </summary>
		private void HandleProjectWorkingFileNameClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjWorkingFileName)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;

			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void HandleProjectFileNameClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjFileName)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void HandleProjectWorkingStoreFileNameClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjWorkingStoreFileName)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void HandleProjectStoreFileNameClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjStoreFileName)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Bound to the "ProjectWorkingDirectory" menu entry and inserts %(ProjWorkingDir).
		/// </summary>
		private void HandleProjWorkingDirectoryClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjWorkingDir)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			RefreshBoundControls(this, EventArgs.Empty);
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
		}

		/// <summary>
		/// Bound to the "ProjWorkingDirectory" menu entry and inserts %(ProjWorkDir), a different
		/// token from the handler above.
		/// </summary>
		private void HandleProjectWorkingDirectoryClicked(object sender, EventArgs e)
		{
			ControlLibrary.AddStringToTextBox((TextBox)currentFdcControl.ActiveInputControl, "%(ProjWorkDir)", true, false);
			currentFdcControl.FieldDefinition.Value = ((TextBox)currentFdcControl.ActiveInputControl).Text;
			RefreshBoundControls(this, EventArgs.Empty);
			((TextBox)currentFdcControl.ActiveInputControl).SelectionStart = ((TextBox)currentFdcControl.ActiveInputControl).Text.Length;
		}


		/// <summary>
		/// Focus moves to the close button before the model commits.
		/// </summary>
		private void externalToolControl1_ToolbarClicked(object sender, EventArgs e)
		{
			buttonClose.Select();
			FormModel.Ok();
		}

		/// <summary>
		/// Lets the user pick an executable, starting in the current directory ".".
		/// </summary>
		private void buttonCommand_Click(object sender, EventArgs e)
		{
			OpenFileWrapper ofw = new OpenFileWrapper();
			ofw.InitialDirectory = ".";

			// Each pair yields "label (pattern)|pattern", for example the first entry's filter
			// pattern is *.exe;*.com;*.pif;*.bat;*.cmd.
			ofw.Filter = string.Format("{0} ({1})|{1}|{2} ({3})|{3}|{4} ({5})|{5}|{6} ({7})|{7}", 
				TextManager.Current["AllExecutables"], "*.exe;*.com;*.pif;*.bat;*.cmd", 
				TextManager.Current["CommandFiles"], "*.com",
				TextManager.Current["InformationFiles"], "*.pif",
				TextManager.Current["BatchFiles"], "*.bat;*.cmd",
				TextManager.Current["AllFiles"], "*.*");

			if (ofw.ShowPrompt(null, false) == DialogResult.OK)
			{
				// Only an OK result changes the field; it stores the serialized file proxy, and
				// the refresh updates the displayed string.
				fdcCommand.FieldDefinition.Value = ofw.FileProxy.Serialize();
				RefreshBoundControls(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Builds a new menu on each click with all seven project placeholders, in the order they
		/// are added below.
		/// </summary>
		private void buttonArguments_Click(object sender, EventArgs e)
		{
			ContextMenu lContextMenu = new ContextMenu();
			MenuItem diMenuItem = new MenuItem(TextManager.Current["ProjDirectory"], 
				new EventHandler(this.HandleProjectDirectoryClicked));
			MenuItem flMenuItem = new MenuItem(TextManager.Current["ProjFileName"], 
				new EventHandler(this.HandleProjectFileNameClicked));
			MenuItem fwlMenuItem = new MenuItem(TextManager.Current["ProjWorkingFileName"], 
				new EventHandler(this.HandleProjectWorkingFileNameClicked));
			MenuItem cfStoreMenuItem = new MenuItem(TextManager.Current["ProjStoreFileName"], 
				new EventHandler(this.HandleProjectStoreFileNameClicked));
			MenuItem flWorkingStoreMenuItem = new MenuItem(TextManager.Current["ProjWorkingStoreFileName"], 
				new EventHandler(this.HandleProjectWorkingStoreFileNameClicked));
			MenuItem pwlMenuItem = new MenuItem(TextManager.Current["ProjWorkingDirectory"], 
				new EventHandler(this.HandleProjectWorkingDirectoryClicked));
			MenuItem pMenuItem = new MenuItem(TextManager.Current["ProjectWorkingDirectory"], 
				new EventHandler(this.HandleProjWorkingDirectoryClicked));
			lContextMenu.MenuItems.Clear();

			lContextMenu.MenuItems.Add(diMenuItem);
			lContextMenu.MenuItems.Add(flMenuItem);
			lContextMenu.MenuItems.Add(fwlMenuItem);
			lContextMenu.MenuItems.Add(cfStoreMenuItem);
			lContextMenu.MenuItems.Add(flWorkingStoreMenuItem);
			lContextMenu.MenuItems.Add(pwlMenuItem);
			lContextMenu.MenuItems.Add(pMenuItem);

			// Must be set before Show, because the menu handlers run later and read this field.
			currentFdcControl = this.fdcArguments;

			// The button's Left and Top are added to the field control's Left and Top, plus the
			// button width, so the menu opens just right of the button. For example, with button
			// Left 200, Width 20 and field Left 12, xPos is 232.
			int xPos = this.fdcArguments.ExtraEditButton.Left;
			int yPos = this.fdcArguments.ExtraEditButton.Top;
			xPos += this.fdcArguments.Left + this.fdcArguments.ExtraEditButton.Width;
			yPos += this.fdcArguments.Top;	

			lContextMenu.Show(this, new Point(xPos, yPos));
		}

		/// <summary>
		/// Offers only the three directory placeholders; file-name tokens are left out for the
		/// initial directory.
		/// </summary>
		private void buttonInitialDirectory_Click(object sender, EventArgs e)
		{
			ContextMenu lContextMenu = new ContextMenu();
			MenuItem diMenuItem = new MenuItem(TextManager.Current["ProjDirectory"], 
				new EventHandler(this.HandleProjectDirectoryClicked));
			MenuItem pwlMenuItem = new MenuItem(TextManager.Current["ProjWorkingDirectory"], 
				new EventHandler(this.HandleProjectWorkingDirectoryClicked));
			MenuItem pMenuItem = new MenuItem(TextManager.Current["ProjectWorkingDirectory"], 
				new EventHandler(this.HandleProjWorkingDirectoryClicked));
			lContextMenu.MenuItems.Clear();

			lContextMenu.MenuItems.Add(diMenuItem);
			lContextMenu.MenuItems.Add(pwlMenuItem);
			lContextMenu.MenuItems.Add(pMenuItem);

			currentFdcControl = this.fdcInitialDirectory;

			int xPos = this.fdcInitialDirectory.ExtraEditButton.Left;
			int yPos = this.fdcInitialDirectory.ExtraEditButton.Top;
			xPos += this.fdcInitialDirectory.Left + this.fdcInitialDirectory.ExtraEditButton.Width;
			yPos += this.fdcInitialDirectory.Top;	

			lContextMenu.Show(this, new Point(xPos, yPos));	
		}

		private void ExternalToolEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Commits the model, notifies listeners of the change, then closes with an OK result.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			FormModel.Ok();
			ExternalToolFormModel.NotifyExternalToolsChanged();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		/// <summary>
		/// Runs the tool at the selected index in the list control through the model.
		/// </summary>
		private void buttonTest_Click(object sender, System.EventArgs e)
		{			
			ExternalToolFormModel.HandleExternalToolClick(this.externalToolControl1.CurrentSelectedElementIndex);
		}

		/// <summary>
		/// Sets the same Test button rule as RefreshBoundControls when the form loads.
		/// </summary>
		private void ExternalToolsForm_Load(object sender, System.EventArgs e)
		{
			buttonTest.Enabled = ExternalToolFormModel.ExternalToolUserControlModel.ExternalToolListViewEditorModel.Count > 0;
		}
	}
}
