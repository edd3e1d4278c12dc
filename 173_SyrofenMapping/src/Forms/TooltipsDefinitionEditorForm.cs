/*
 * A modal dialog for editing tooltip template text, one template per element type, with a live
 * preview. Choosing a row in the list stores its index, commits the definition manager, reloads
 * the quick-attribute picker and refreshes the editor and preview. Each edit, tab insert or
 * attribute insert writes the text into the field definition and rebuilds the preview. The
 * constructor starts the form model with Begin. OK validates and calls Ok, or shows a warning and
 * moves the list to the failing row. Cancel calls Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;
using ListViewControl = Syrofen.Framework.Windows.Forms.Components.ListViewControl;
using ListViewControlMenuEventArgs = Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs;
using ListViewControlMenuRequestedHandler = Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Provides the user interface to configure tooltip templates.
	/// </summary>
	/// <remarks>
	/// Bound Controls:
	/// TooltipsDefinition
	/// </remarks>
	public class TooltipsDefinitionEditorForm : SyrofenForm
	{
		#region Constructors=======================================

		/// <summary>
		/// Constructor
		/// </summary>
		public TooltipsDefinitionEditorForm( SyrofenFormModel formModel )
			: base( formModel )
		{
			// Creates the controls, so it must run before the event subscriptions and font
			// settings below.
			InitializeComponent();

			FormModel.Begin();

			// Default to no changes having been applied via user actions in this modal dialog.
			// This is set to true if the user clicks OK.
			DialogResult = DialogResult.Cancel;

			// Keeps m_index in step with the list selection, which CurrentElementTypeId and
			// RefreshBoundControls both read.
			listViewControlTooltips.PositionChanged += listViewControlTooltips_PositionChanged;
			nfdTooltipText.NotesLabel = String.Empty;

			nfdTooltipText.ActiveInputControl.Font = System.Drawing.SystemFonts.StatusFont;
			textBoxPreview.Font = System.Drawing.SystemFonts.StatusFont;
			// Every keystroke pushes the text into the field definition and rebuilds the preview.
			nfdTooltipText.ActiveInputControl.TextChanged += ActiveInputControl_TextChanged;
		}

		#endregion Constructors

		#region Methods=============================================

		protected override void InitializeBindings()
		{
			listViewControlTooltips.ListViewModel = TooltipsFormModel.TooltipDefinitionListViewEditorModel;
			listViewControlTooltips.BindToListViewModel();
			
			quickAttributeSelectionUserControl.LoadUserControl( TooltipsFormModel.QuickAttributeSelectionUserControlModel );
			
			nfdTooltipText.FieldDefinition = TooltipsFormModel.TooltipTextFieldDefinition;
			// The field is editable only while the dialog is open; closing, OK and Cancel set it
			// back to read-only.
			nfdTooltipText.FieldDefinition.ReadOnly = false;


			RefreshBoundControls(this, EventArgs.Empty);
			InitializeHelpEx( buttonHelp, FormModel.HelpId );
		}

		#region Form Events

		/// <summary>
		/// The preview is built before the -1 check, so it always reads CurrentElementTypeId at the
		/// current m_index.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			ShowPreview();
			nfdTooltipText.RefreshControls();

			// With no selection the notes label is cleared; otherwise it shows the selected row's
			// label.
			if( m_index == -1 )
			{
				nfdTooltipText.NotesLabel = string.Empty;
				return;
			}

			nfdTooltipText.NotesLabel = listViewControlTooltips.ListViewModel.GetRowLabelAt( m_index );
		}

		protected override void InitializeText()
		{
			// The window title is looked up by the form's Name, with the workspace label as an
			// argument.
			Text = TextManager.Current[Name, TooltipsFormModel.Workspace.Label];

			var quickAttributeSelectionText = TextManager.Current["FreeformAnnotation_AppendField"];
			quickAttributeSelectionUserControl.QuickAttributeButtonText = quickAttributeSelectionText;
		}

		protected override void InitializeVisually()
		{
			listViewControlTooltips.ListViewLargeImageList = TooltipsFormModel.TooltipDefinitionListViewEditorModel.ImageList;
			listViewControlTooltips.ListViewSmallImageList = TooltipsFormModel.TooltipDefinitionListViewEditorModel.ImageList;
		}

		protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
		{
			nfdTooltipText.FieldDefinition.ReadOnly = true;
			base.SyrofenForm_Closing( sender, e );
		}

		/// <summary>
		/// Commits the definition manager and the workspace before asking for the preview, so the
		/// preview reflects the latest edits.
		/// </summary>
		void ShowPreview()
		{
			TooltipsFormModel.DefinitionManager.Commit();
			TooltipsFormModel.Workspace.Commit();

			string preview = TooltipsFormModel.DefinitionManager.LoadTooltipsValuesForPreView( CurrentElementTypeId,
																									   TooltipsFormModel.TooltipDefinitionListViewEditorModel.NumericPresentationManager,
																									   TooltipsFormModel.DomainProject );
			// Templates keep a tab as the two characters backslash and t; only the preview turns
			// them into real tab characters.
			preview = preview.Replace( "\\t", "\t" );
			textBoxPreview.Text = preview;
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );
			// Tab stops depend on AutoScaleBaseSize, so they are set after the base Load handler.
			InitializePreviewPaneTabStops();
		}

		/// <summary>
		/// Sets ten evenly spaced tab stops. Each stop is floor(indent × (i + 1)), where indent =
		/// 27.5 × (AutoScaleBaseSize.Width / 5). For a width of 6: tabWidth 1.2, indent 33, stops
		/// 33, 66, 99 and so on up to 330.
		/// </summary>
		void InitializePreviewPaneTabStops()
		{
			double tabWidth = (AutoScaleBaseSize.Width / 5d);
			double indent = ((27.5) * tabWidth);
			int[] tabstops = new int[10];

			for( int i = 0; i < tabstops.Length; i++ )
			{
				tabstops[i] = (int)Math.Floor( indent * ( i + 1 ) );
			}

			bool tabStopsApplied = false;

			// Any exception from setting the tab stops is swallowed, so the form still loads with
			// the text box's own tab stops.
			try
			{
				tabStopsApplied = TextBoxLibrary.SetTabStops( textBoxPreview, tabstops );
			}
			catch
			{
				tabStopsApplied = false;
			}
		}

		#endregion //Form Events

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion Methods

		#region Properties==========================================

		TooltipsCustomizationEditorFormModel TooltipsFormModel
		{
			// The cast fails if the form was built with any other model type.
			get { return (TooltipsCustomizationEditorFormModel)FormModel; }
		}

		#endregion
		
		#region Private Instance Fields=============================

		/// <summary>
		/// Index of the selected list row. It starts at 0 and is set only by the list's
		/// PositionChanged handler.
		/// </summary>
		int m_index;

		#endregion//Private Instance Fields

		#region Helper Methods======================================
		int CurrentElementTypeId
		{
			// Maps the selected row index to an element type id. This assumes that ElementIDs()
			// lists element types in the same order as the list rows.
			get { return TooltipsFormModel.DefinitionManager.ElementIDs()[m_index]; }
		}

		#endregion

		#region Designer Generated Code=============================
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TooltipsDefinitionEditorForm));
			this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.nfdTooltipText = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.textBoxPreview = new System.Windows.Forms.TextBox();
			this.labelPreview = new System.Windows.Forms.Label();
			this.listViewControlTooltips = new Syrofen.Mapping.Forms.Components.ElementSymbologyAnnotationsListViewControl();
			this.SuspendLayout();
			// 
			// quickAttributeSelectionUserControl
			// 
			resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
			this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
			this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
			this.quickAttributeSelectionUserControl.QuickAttributeButtonText = "&Append  >";
			this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
			this.quickAttributeSelectionUserControl.FlyoutMenuBuilt += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionFlyoutMenuBuiltEventHandler(quickAttributeSelectionUserControl_FlyoutMenuBuilt);
			this.quickAttributeSelectionUserControl.SelectionEnded += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControl_SelectionEnded);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// nfdTooltipText
			// 
			resources.ApplyResources(this.nfdTooltipText, "nfdTooltipText");
			this.nfdTooltipText.FieldDefinition = null;
			this.nfdTooltipText.Name = "nfdTooltipText";
			this.nfdTooltipText.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.nfdTooltipText, ((bool)(resources.GetObject("nfdTooltipText.ShowHelp"))));
			// 
			// textBoxPreview
			// 
			resources.ApplyResources(this.textBoxPreview, "textBoxPreview");
			this.textBoxPreview.Name = "textBoxPreview";
			this.textBoxPreview.ReadOnly = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.textBoxPreview, ((bool)(resources.GetObject("textBoxPreview.ShowHelp"))));
			// 
			// labelPreview
			// 
			resources.ApplyResources(this.labelPreview, "labelPreview");
			this.labelPreview.Name = "labelPreview";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelPreview, ((bool)(resources.GetObject("labelPreview.ShowHelp"))));
			// 
			// listViewControlTooltips
			// 
			resources.ApplyResources(this.listViewControlTooltips, "listViewControlTooltips");
			this.listViewControlTooltips.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlTooltips.ListViewLargeImageList = null;
			this.listViewControlTooltips.ListViewModel = null;
			this.listViewControlTooltips.ListViewSmallImageList = null;
			this.listViewControlTooltips.Name = "listViewControlTooltips";
			this.listViewControlTooltips.OverrideDoubleClick = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTooltips, ((bool)(resources.GetObject("listViewControlTooltips.ShowHelp"))));
			this.listViewControlTooltips.MenuRequested += new ListViewControlMenuRequestedHandler(listViewControlTooltips_MenuRequested);
			// 
			// TooltipsDefinitionEditorForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelPreview);
			this.Controls.Add(this.textBoxPreview);
			this.Controls.Add(this.listViewControlTooltips);
			this.Controls.Add(this.quickAttributeSelectionUserControl);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.nfdTooltipText);
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TooltipsDefinitionEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void buttonOK_Click( object sender, EventArgs e )
		{
			int errorPosition = 0;
			// IsValid reports the row of the first invalid template through errorPosition.
			if( TooltipsFormModel.IsValid( ref errorPosition ) )
			{
				FormModel.Ok();
				DialogResult = DialogResult.OK;
				nfdTooltipText.FieldDefinition.ReadOnly = true;
				// Copies the latest text into the field definition after Ok has run on the model.
				nfdTooltipText.FieldDefinition.Value = nfdTooltipText.ActiveInputControl.Text;
				Close();
			}
			else
			{
				ShowWarning( TextManager.Current["MustSpecifyTemplateText"] );
				// Selects the failing row so the user can supply its template text.
				listViewControlTooltips.ListViewModel.Position = errorPosition;
			}
		}

		private void buttonCancel_Click( object sender, EventArgs e )
		{
			FormModel.Cancel();
			DialogResult = DialogResult.Cancel;
			nfdTooltipText.FieldDefinition.ReadOnly = true;
			Close();
		}

		private void quickAttributeSelectionUserControl_FlyoutMenuBuilt( object sender, QuickAttributeSelectionFlyoutMenuBuiltEventArgs e )
		{
			var menuItemTab = new MenuItem();
			// The label starts with the literal backslash-t escape that this item inserts.
			menuItemTab.Text = "\\t  " + TextManager.Current["TabCharater"];
			menuItemTab.Click += HandleMenuItemTab_Click;

			// Both items are inserted at index 0, so the tab item comes first, followed by the
			// separator, ahead of the attribute entries.
			e.FlyoutContextMenu.MenuItems.Add( 0, new MenuItem( "-" ) );
			e.FlyoutContextMenu.MenuItems.Add( 0, menuItemTab );
		}

		void HandleMenuItemTab_Click( object sender, EventArgs e )
		{
			( (TextBox)nfdTooltipText.ActiveInputControl ).Paste( "\\t" );
			ShowPreview();
		}

		private void quickAttributeSelectionUserControl_SelectionEnded( object sender, QuickAttributeSelectionEventArgs e )
		{
			// Unitized fields use a different insert pattern, which takes this replacement text as
			// its second argument.
			var unitSpecialReplacement = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];

			if( e.Field is IUnitizedField )
			{
				( (TextBox)nfdTooltipText.ActiveInputControl ).Paste( TextManager.Current[
					"hms.FreeFormAnnotationInsertUnitized", e.Field.Name, unitSpecialReplacement ] );
			}
			else
			{
				( (TextBox)nfdTooltipText.ActiveInputControl ).Paste( TextManager.Current[
																					  "hms.FreeFormAnnotationInsert",
																					  e.Field.Name ] );
			}

			ShowPreview();
		}

		void ActiveInputControl_TextChanged( object sender, EventArgs e )
		{
			// Keeps the field definition value equal to the editor text before the preview is
			// rebuilt.
			nfdTooltipText.FieldDefinition.Value = nfdTooltipText.ActiveInputControl.Text;
			ShowPreview();
		}

		void listViewControlTooltips_PositionChanged( object aobject, PositionEventArgs apea )
		{
			m_index = apea.Position;

			// Commits pending edits before the picker is reloaded and the controls are refreshed
			// for the new row.
			TooltipsFormModel.DefinitionManager.Commit();

			quickAttributeSelectionUserControl.LoadUserControl( TooltipsFormModel.QuickAttributeSelectionUserControlModel );
			quickAttributeSelectionUserControl.BuildFlyoutMenu();
			RefreshBoundControls( aobject, apea );
		}

		void listViewControlTooltips_MenuRequested( object aobject, ListViewControlMenuEventArgs e )
		{
			// Clears every item, so right-clicking the list shows an empty menu.
			e.ContextMenu.MenuItems.Clear();
		}

		#region Windows Forms Designer generated controls code (used in the designer)

		#region Windows Forms Designer generated controls

		Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl nfdTooltipText;
		private Syrofen.Mapping.Forms.Components.ElementSymbologyAnnotationsListViewControl  listViewControlTooltips;
		private System.Windows.Forms.TextBox textBoxPreview;
		private System.Windows.Forms.Label labelPreview;
		#endregion

		#endregion
	}
}
