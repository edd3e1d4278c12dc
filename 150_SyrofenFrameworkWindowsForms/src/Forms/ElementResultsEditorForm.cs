/*
 * Shows the element results held by an ElementResultsEditorFormModel in a list view. The user can
 * remove the selected rows from the toolbar, then print or preview the results through the model,
 * or cancel. Print, Print Preview and Cancel all close the form. The designer code leaves the list
 * model null and the toolbar without images. InitializeBindings, InitializeVisually and
 * InitializeText then fill in the model binding, the icons and the title from the form model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class ElementResultsEditorForm : SyrofenForm
	{
		private ToolBar toolBarElementResults;
		private ToolBarButton toolBarButtonRemove;
		private Button buttonPrint;
		private Button buttonPrintPreview;
		private Button buttonCancel;
		private ListViewControl listViewControlElementResults;
		private Button buttonHelp;
		/// <summary>
		/// Designer component container, disposed in Dispose only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A convenient constructor.
		/// </summary>
		/// <param name="formModel">The form model to feed into the form.</param>
		/// <remarks>
		/// Generated on: 10/7/2005
		/// </remarks>
		public ElementResultsEditorForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel)
		{
				InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/7/2005
		/// </remarks>
		protected override void Dispose( bool disposing )
		{
			// components stays null unless the designer adds a component that needs it, so the
			// null check is required before disposing.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementResultsEditorForm));
			this.toolBarElementResults = new System.Windows.Forms.ToolBar();
			this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
			this.listViewControlElementResults = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.buttonPrintPreview = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// toolBarElementResults
			// 
			resources.ApplyResources(this.toolBarElementResults, "toolBarElementResults");
			this.toolBarElementResults.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.toolBarButtonRemove});
			this.toolBarElementResults.Divider = false;
			this.toolBarElementResults.Name = "toolBarElementResults";
			this.toolBarElementResults.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarElementResults_ButtonClick);
			// 
			// toolBarButtonRemove
			// 
			this.toolBarButtonRemove.Name = "toolBarButtonRemove";
			this.toolBarButtonRemove.Tag = "Remove";
			resources.ApplyResources(this.toolBarButtonRemove, "toolBarButtonRemove");
			// 
			// listViewControlElementResults
			// 
			this.listViewControlElementResults.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlElementResults.ListViewLargeImageList = null;
			this.listViewControlElementResults.ListViewModel = null;
			this.listViewControlElementResults.ListViewSmallImageList = null;
			resources.ApplyResources(this.listViewControlElementResults, "listViewControlElementResults");
			this.listViewControlElementResults.Name = "listViewControlElementResults";
			this.listViewControlElementResults.OverrideDoubleClick = false;
			// 
			// buttonPrint
			// 
			resources.ApplyResources(this.buttonPrint, "buttonPrint");
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// buttonPrintPreview
			// 
			resources.ApplyResources(this.buttonPrintPreview, "buttonPrintPreview");
			this.buttonPrintPreview.Name = "buttonPrintPreview";
			this.buttonPrintPreview.Click += new System.EventHandler(this.buttonPrintPreview_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			// 
			// ElementResultsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonPrintPreview);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.listViewControlElementResults);
			this.Controls.Add(this.toolBarElementResults);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ElementResultsEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Initializes all bindings that are to be set up in this form.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void InitializeBindings()
		{
			// The list model must be assigned before BindToListViewModel is called, because
			// InitializeComponent leaves ListViewModel null.
			this.listViewControlElementResults.ListViewModel = ElementResultsEditorFormModel.ElementResultsList;
			this.listViewControlElementResults.BindToListViewModel();

			// Attaches the help topic named by the form model's HelpId to the Help button.
			this.InitializeHelpEx( this.buttonHelp, this.FormModel.HelpId );
		}


		/// <summary>
		/// Initializes all events.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void InitializeEvents()
		{
		}


		/// <summary>
		/// Disposes all events.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void DisposeEvents()
		{
		}


		/// <summary>
		/// Initializes all visual qualities.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void InitializeVisually()
		{
			// The image list holds exactly one icon, so ImageIndex 0 below refers to the remove
			// icon.
			ImageList imageList = new ImageList();
			imageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["remove"] );
			this.toolBarElementResults.ImageList = imageList;

			this.toolBarButtonRemove.ImageIndex = 0;

			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["blankicon"];

			// Full-row selection lets a click on any column select the whole row, which is what
			// DeleteSelectedItems acts on.
			this.listViewControlElementResults.ListView.FullRowSelect = true;
		}


		/// <summary>
		/// Initializes all displayed text.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void InitializeText()
		{
			// The title comes from the form model's Label rather than from the resource file.
			this.Text = this.FormModel.Label;
		}


		/// <summary>
		/// Refreshes all controls that are bound.  Extensive refreshing should be kept in this function,
		/// and not in subsequently called functions.
		/// </summary>
		/// <remarks>
		/// Generated on: 10/10/2005
		/// </remarks>
		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
		}


		/// <summary>
		/// Convenient model access.
		/// </summary>
		private Syrofen.Framework.Application.ElementResultsEditorFormModel ElementResultsEditorFormModel
		{
			get
			{
				// The as cast yields null instead of throwing when FormModel is a different model
				// type.
				return this.FormModel as Syrofen.Framework.Application.ElementResultsEditorFormModel;
			}
		}

		private void toolBarElementResults_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by their Tag. InitializeComponent sets "Remove" on the only
			// button, and any other tag is ignored. The cast requires Tag to be a string or null.
			string tag = (string)e.Button.Tag;
			if (tag == "Remove")
			{
				this.listViewControlElementResults.DeleteSelectedItems();
			}
		}

		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			// The finally block closes the form even when Print throws. The exception still
			// propagates after the form is closed.
			try
			{
				this.ElementResultsEditorFormModel.Print();
			}
			finally
			{
				this.Close();
			}
		}

		private void buttonPrintPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				// As with Print, the form closes whether or not PrintPreview succeeds.
				this.ElementResultsEditorFormModel.PrintPreview();
			}
			finally
			{
				this.Close();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without asking the model to do anything.
			this.Close();
		}
	}
}
