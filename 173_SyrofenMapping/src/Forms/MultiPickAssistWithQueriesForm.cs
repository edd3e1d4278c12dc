/*
 * Runs a small modeless tool window for a multi-pick selection held in the form model's
 * MultipleSelectEx object. The active toolbar switches between add and remove mode, toggles
 * polygon style, ends the selection, and runs selection sets, stored queries, custom queries or an
 * element search; each result is published through the model. InitializeEvents subscribes to the
 * selection's mode, style, interaction and end events, and every change is mirrored into toolbar
 * push states or panel visibility; SyrofenForm_Closing removes these subscriptions. Closing
 * without a SelectionEnded event cancels both the selection and the user interaction.
 */
namespace Syrofen.Mapping.Forms
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Grid.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Mapping.Application;
	using Syrofen.Mapping.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	#endregion

	public class MultiPickAssistWithQueriesForm : SyrofenModelessForm, IMessageHandler
	{
		/// <summary>
		/// Holds every selection tool; m_toolBarActive_ButtonClick tells buttons apart by the Tag
		/// strings assigned in InitializeComponent, not by field identity.
		/// </summary>
		private ToolBar m_toolBarActive;
		private ToolBarButton m_toolBarButtonDone;

		// Tools
		private ToolBarButton m_toolBarButtonAdd;
		private ToolBarButton m_toolBarButtonRemove;

		// Separator
		private ToolBarButton m_toolBarButtonSeparator2;
		private ToolBarButton m_toolBarButtonClear;
		/// <summary>
		/// Separators 1, 3 and 4 are shown or hidden in InitializeVisually together with the button
		/// next to them, so no separator stands alone; separators 0 and 2 keep their resource
		/// visibility.
		/// </summary>
		private ToolBarButton m_toolBarButtonSeparator0;
		private ToolBarButton m_toolbarButtonSelectByPolygon;
		private ToolBarButton m_toolBarButtonSeparator1;
		private ToolBarButton m_toolBarButtonQuery;
		private ToolBarButton m_toolBarButtonFind;
		private ToolBarButton m_toolBarButtonSeparator3;
		private ToolBarButton m_toolBarButtonInvertSelection;
		private ToolBarButton m_toolBarButtonSeparator4;

		/// <summary>
		/// At most one of panelActive and panelSuspend is visible after
		/// UpdateInteractionModeStatus, because each is tied to a different InteractionMode value.
		/// </summary>
		private System.Windows.Forms.Panel panelActive;
		private System.Windows.Forms.Panel panelSuspend;
		private ToolBar m_toolBarSuspended;
		private ToolBarButton m_toolBarButtonResumeSelection;
		private Label m_labelSuspended;

		/// <summary>
		/// Starts as true so that any close not caused by SelectionEnded (title bar close, Alt+F4,
		/// owner closing) is treated as a cancel in SyrofenForm_Closing. Only
		/// MultipleSelectEx_SelectionEnded clears it.
		/// </summary>
		private bool m_boolIsCancelled = true;

		#region Constructors

		/// <summary>
		/// InitializeFormLocation must run after InitializeComponent, because it reads Width and
		/// Height, which only take their real values once the resource ClientSize has been applied.
		/// </summary>
		public MultiPickAssistWithQueriesForm(SyrofenFormModel formModel) : base(formModel)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeFormLocation();
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		///	Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components may also be created later in InitializeVisually, where it becomes the
				// container of the toolbar ImageList, so disposing it here also releases that
				// list.
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MultiPickAssistWithQueriesForm));
			m_toolBarActive = new ToolBar();
			m_toolBarButtonDone = new ToolBarButton();
			m_toolBarButtonSeparator0 = new ToolBarButton();
			m_toolBarButtonAdd = new ToolBarButton();
			m_toolBarButtonRemove = new ToolBarButton();
			m_toolBarButtonSeparator1 = new ToolBarButton();
			m_toolbarButtonSelectByPolygon = new ToolBarButton();
			m_toolBarButtonSeparator2 = new ToolBarButton();
			m_toolBarButtonQuery = new ToolBarButton();
			m_toolBarButtonFind = new ToolBarButton();
			m_toolBarButtonSeparator3 = new ToolBarButton();
			m_toolBarButtonInvertSelection = new ToolBarButton();
			m_toolBarButtonSeparator4 = new ToolBarButton();
			m_toolBarButtonClear = new ToolBarButton();
			panelActive = new System.Windows.Forms.Panel();
			panelSuspend = new System.Windows.Forms.Panel();
			m_labelSuspended = new Label();
			m_toolBarSuspended = new ToolBar();
			m_toolBarButtonResumeSelection = new ToolBarButton();
			panelTopLevelClientArea.SuspendLayout();
			panelActive.SuspendLayout();
			panelSuspend.SuspendLayout();
			SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			panelTopLevelClientArea.Controls.Add(panelSuspend);
			panelTopLevelClientArea.Controls.Add(panelActive);
			panelTopLevelClientArea.Name = "panelTopLevelClientArea";
			helpProviderSyrofenForm.SetShowHelp(panelTopLevelClientArea, (bool)resources.GetObject("panelTopLevelClientArea.ShowHelp"));
			panelTopLevelClientArea.Size = (Size)resources.GetObject("panelTopLevelClientArea.Size");
			// 
			// m_toolBarActive
			// 
			m_toolBarActive.AccessibleDescription = resources.GetString("m_toolBarActive.AccessibleDescription");
			m_toolBarActive.AccessibleName = resources.GetString("m_toolBarActive.AccessibleName");
			m_toolBarActive.Anchor = (AnchorStyles)resources.GetObject("m_toolBarActive.Anchor");
			m_toolBarActive.Appearance = (ToolBarAppearance)resources.GetObject("m_toolBarActive.Appearance");
			m_toolBarActive.AutoSize = (bool)resources.GetObject("m_toolBarActive.AutoSize");
			m_toolBarActive.BackgroundImage = (Image)resources.GetObject("m_toolBarActive.BackgroundImage");
			m_toolBarActive.Buttons.AddRange(new ToolBarButton[] {
            m_toolBarButtonDone,
            m_toolBarButtonSeparator0,
            m_toolBarButtonAdd,
            m_toolBarButtonRemove,
            m_toolBarButtonSeparator1,
            m_toolbarButtonSelectByPolygon,
            m_toolBarButtonSeparator2,
            m_toolBarButtonQuery,
            m_toolBarButtonFind,
            m_toolBarButtonSeparator3,
            m_toolBarButtonInvertSelection,
            m_toolBarButtonSeparator4,
            m_toolBarButtonClear});
			m_toolBarActive.ButtonSize = (Size)resources.GetObject("m_toolBarActive.ButtonSize");
			m_toolBarActive.Divider = false;
			m_toolBarActive.Dock = (DockStyle)resources.GetObject("m_toolBarActive.Dock");
			m_toolBarActive.DropDownArrows = (bool)resources.GetObject("m_toolBarActive.DropDownArrows");
			m_toolBarActive.Enabled = (bool)resources.GetObject("m_toolBarActive.Enabled");
			m_toolBarActive.Font = (Font)resources.GetObject("m_toolBarActive.Font");
			helpProviderSyrofenForm.SetHelpKeyword(m_toolBarActive, resources.GetString("m_toolBarActive.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(m_toolBarActive, (HelpNavigator)resources.GetObject("m_toolBarActive.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(m_toolBarActive, resources.GetString("m_toolBarActive.HelpString"));
			m_toolBarActive.ImeMode = (ImeMode)resources.GetObject("m_toolBarActive.ImeMode");
			m_toolBarActive.Location = (Point)resources.GetObject("m_toolBarActive.Location");
			m_toolBarActive.Name = "m_toolBarActive";
			m_toolBarActive.RightToLeft = (RightToLeft)resources.GetObject("m_toolBarActive.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(m_toolBarActive, (bool)resources.GetObject("m_toolBarActive.ShowHelp"));
			m_toolBarActive.ShowToolTips = (bool)resources.GetObject("m_toolBarActive.ShowToolTips");
			m_toolBarActive.Size = (Size)resources.GetObject("m_toolBarActive.Size");
			m_toolBarActive.TabIndex = (int)resources.GetObject("m_toolBarActive.TabIndex");
			m_toolBarActive.TextAlign = (ToolBarTextAlign)resources.GetObject("m_toolBarActive.TextAlign");
			m_toolBarActive.Visible = (bool)resources.GetObject("m_toolBarActive.Visible");
			m_toolBarActive.Wrappable = (bool)resources.GetObject("m_toolBarActive.Wrappable");
			m_toolBarActive.ButtonClick += new ToolBarButtonClickEventHandler(m_toolBarActive_ButtonClick);
			// 
			// m_toolBarButtonDone
			// 
			m_toolBarButtonDone.Enabled = (bool)resources.GetObject("m_toolBarButtonDone.Enabled");
			m_toolBarButtonDone.ImageIndex = (int)resources.GetObject("m_toolBarButtonDone.ImageIndex");
			m_toolBarButtonDone.Tag = "Done";
			m_toolBarButtonDone.Text = resources.GetString("m_toolBarButtonDone.Text");
			m_toolBarButtonDone.ToolTipText = resources.GetString("m_toolBarButtonDone.ToolTipText");
			m_toolBarButtonDone.Visible = (bool)resources.GetObject("m_toolBarButtonDone.Visible");
			// 
			// m_toolBarButtonSeparator0
			// 
			m_toolBarButtonSeparator0.Enabled = (bool)resources.GetObject("m_toolBarButtonSeparator0.Enabled");
			m_toolBarButtonSeparator0.ImageIndex = (int)resources.GetObject("m_toolBarButtonSeparator0.ImageIndex");
			m_toolBarButtonSeparator0.Style = ToolBarButtonStyle.Separator;
			m_toolBarButtonSeparator0.Text = resources.GetString("m_toolBarButtonSeparator0.Text");
			m_toolBarButtonSeparator0.ToolTipText = resources.GetString("m_toolBarButtonSeparator0.ToolTipText");
			m_toolBarButtonSeparator0.Visible = (bool)resources.GetObject("m_toolBarButtonSeparator0.Visible");
			// 
			// m_toolBarButtonAdd
			// 
			m_toolBarButtonAdd.Enabled = (bool)resources.GetObject("m_toolBarButtonAdd.Enabled");
			m_toolBarButtonAdd.ImageIndex = (int)resources.GetObject("m_toolBarButtonAdd.ImageIndex");
			m_toolBarButtonAdd.Style = ToolBarButtonStyle.ToggleButton;
			m_toolBarButtonAdd.Tag = "Add";
			m_toolBarButtonAdd.Text = resources.GetString("m_toolBarButtonAdd.Text");
			m_toolBarButtonAdd.ToolTipText = resources.GetString("m_toolBarButtonAdd.ToolTipText");
			m_toolBarButtonAdd.Visible = (bool)resources.GetObject("m_toolBarButtonAdd.Visible");
			// 
			// m_toolBarButtonRemove
			// 
			m_toolBarButtonRemove.Enabled = (bool)resources.GetObject("m_toolBarButtonRemove.Enabled");
			m_toolBarButtonRemove.ImageIndex = (int)resources.GetObject("m_toolBarButtonRemove.ImageIndex");
			m_toolBarButtonRemove.Style = ToolBarButtonStyle.ToggleButton;
			m_toolBarButtonRemove.Tag = "Remove";
			m_toolBarButtonRemove.Text = resources.GetString("m_toolBarButtonRemove.Text");
			m_toolBarButtonRemove.ToolTipText = resources.GetString("m_toolBarButtonRemove.ToolTipText");
			m_toolBarButtonRemove.Visible = (bool)resources.GetObject("m_toolBarButtonRemove.Visible");
			// 
			// m_toolBarButtonSeparator1
			// 
			m_toolBarButtonSeparator1.Enabled = (bool)resources.GetObject("m_toolBarButtonSeparator1.Enabled");
			m_toolBarButtonSeparator1.ImageIndex = (int)resources.GetObject("m_toolBarButtonSeparator1.ImageIndex");
			m_toolBarButtonSeparator1.Style = ToolBarButtonStyle.Separator;
			m_toolBarButtonSeparator1.Text = resources.GetString("m_toolBarButtonSeparator1.Text");
			m_toolBarButtonSeparator1.ToolTipText = resources.GetString("m_toolBarButtonSeparator1.ToolTipText");
			m_toolBarButtonSeparator1.Visible = (bool)resources.GetObject("m_toolBarButtonSeparator1.Visible");
			// 
			// m_toolbarButtonSelectByPolygon
			// 
			m_toolbarButtonSelectByPolygon.Enabled = (bool)resources.GetObject("m_toolbarButtonSelectByPolygon.Enabled");
			m_toolbarButtonSelectByPolygon.ImageIndex = (int)resources.GetObject("m_toolbarButtonSelectByPolygon.ImageIndex");
			m_toolbarButtonSelectByPolygon.Style = ToolBarButtonStyle.ToggleButton;
			m_toolbarButtonSelectByPolygon.Tag = "SelectByPolygon";
			m_toolbarButtonSelectByPolygon.Text = resources.GetString("m_toolbarButtonSelectByPolygon.Text");
			m_toolbarButtonSelectByPolygon.ToolTipText = resources.GetString("m_toolbarButtonSelectByPolygon.ToolTipText");
			m_toolbarButtonSelectByPolygon.Visible = (bool)resources.GetObject("m_toolbarButtonSelectByPolygon.Visible");
			// 
			// m_toolBarButtonSeparator2
			// 
			m_toolBarButtonSeparator2.Enabled = (bool)resources.GetObject("m_toolBarButtonSeparator2.Enabled");
			m_toolBarButtonSeparator2.ImageIndex = (int)resources.GetObject("m_toolBarButtonSeparator2.ImageIndex");
			m_toolBarButtonSeparator2.Style = ToolBarButtonStyle.Separator;
			m_toolBarButtonSeparator2.Text = resources.GetString("m_toolBarButtonSeparator2.Text");
			m_toolBarButtonSeparator2.ToolTipText = resources.GetString("m_toolBarButtonSeparator2.ToolTipText");
			m_toolBarButtonSeparator2.Visible = (bool)resources.GetObject("m_toolBarButtonSeparator2.Visible");
			// 
			// m_toolBarButtonQuery
			// 
			m_toolBarButtonQuery.Enabled = (bool)resources.GetObject("m_toolBarButtonQuery.Enabled");
			m_toolBarButtonQuery.ImageIndex = (int)resources.GetObject("m_toolBarButtonQuery.ImageIndex");
			m_toolBarButtonQuery.Style = ToolBarButtonStyle.DropDownButton;
			m_toolBarButtonQuery.Tag = "Query";
			m_toolBarButtonQuery.Text = resources.GetString("m_toolBarButtonQuery.Text");
			m_toolBarButtonQuery.ToolTipText = resources.GetString("m_toolBarButtonQuery.ToolTipText");
			m_toolBarButtonQuery.Visible = (bool)resources.GetObject("m_toolBarButtonQuery.Visible");
			// 
			// m_toolBarButtonFind
			// 
			m_toolBarButtonFind.Enabled = (bool)resources.GetObject("m_toolBarButtonFind.Enabled");
			m_toolBarButtonFind.ImageIndex = (int)resources.GetObject("m_toolBarButtonFind.ImageIndex");
			m_toolBarButtonFind.Tag = "Find";
			m_toolBarButtonFind.Text = resources.GetString("m_toolBarButtonFind.Text");
			m_toolBarButtonFind.ToolTipText = resources.GetString("m_toolBarButtonFind.ToolTipText");
			m_toolBarButtonFind.Visible = (bool)resources.GetObject("m_toolBarButtonFind.Visible");
			// 
			// m_toolBarButtonSeparator3
			// 
			m_toolBarButtonSeparator3.Enabled = (bool)resources.GetObject("m_toolBarButtonSeparator3.Enabled");
			m_toolBarButtonSeparator3.ImageIndex = (int)resources.GetObject("m_toolBarButtonSeparator3.ImageIndex");
			m_toolBarButtonSeparator3.Style = ToolBarButtonStyle.Separator;
			m_toolBarButtonSeparator3.Text = resources.GetString("m_toolBarButtonSeparator3.Text");
			m_toolBarButtonSeparator3.ToolTipText = resources.GetString("m_toolBarButtonSeparator3.ToolTipText");
			m_toolBarButtonSeparator3.Visible = (bool)resources.GetObject("m_toolBarButtonSeparator3.Visible");
			// 
			// m_toolBarButtonInvertSelection
			// 
			m_toolBarButtonInvertSelection.Enabled = (bool)resources.GetObject("m_toolBarButtonInvertSelection.Enabled");
			m_toolBarButtonInvertSelection.ImageIndex = (int)resources.GetObject("m_toolBarButtonInvertSelection.ImageIndex");
			m_toolBarButtonInvertSelection.Tag = "InvertSelection";
			m_toolBarButtonInvertSelection.Text = resources.GetString("m_toolBarButtonInvertSelection.Text");
			m_toolBarButtonInvertSelection.ToolTipText = resources.GetString("m_toolBarButtonInvertSelection.ToolTipText");
			m_toolBarButtonInvertSelection.Visible = (bool)resources.GetObject("m_toolBarButtonInvertSelection.Visible");
			// 
			// m_toolBarButtonSeparator4
			// 
			m_toolBarButtonSeparator4.Enabled = (bool)resources.GetObject("m_toolBarButtonSeparator4.Enabled");
			m_toolBarButtonSeparator4.ImageIndex = (int)resources.GetObject("m_toolBarButtonSeparator4.ImageIndex");
			m_toolBarButtonSeparator4.Style = ToolBarButtonStyle.Separator;
			m_toolBarButtonSeparator4.Text = resources.GetString("m_toolBarButtonSeparator4.Text");
			m_toolBarButtonSeparator4.ToolTipText = resources.GetString("m_toolBarButtonSeparator4.ToolTipText");
			m_toolBarButtonSeparator4.Visible = (bool)resources.GetObject("m_toolBarButtonSeparator4.Visible");
			// 
			// m_toolBarButtonClear
			// 
			m_toolBarButtonClear.Enabled = (bool)resources.GetObject("m_toolBarButtonClear.Enabled");
			m_toolBarButtonClear.ImageIndex = (int)resources.GetObject("m_toolBarButtonClear.ImageIndex");
			m_toolBarButtonClear.Tag = "Clear";
			m_toolBarButtonClear.Text = resources.GetString("m_toolBarButtonClear.Text");
			m_toolBarButtonClear.ToolTipText = resources.GetString("m_toolBarButtonClear.ToolTipText");
			m_toolBarButtonClear.Visible = (bool)resources.GetObject("m_toolBarButtonClear.Visible");
			// 
			// panelActive
			// 
			panelActive.AccessibleDescription = resources.GetString("panelActive.AccessibleDescription");
			panelActive.AccessibleName = resources.GetString("panelActive.AccessibleName");
			panelActive.Anchor = (AnchorStyles)resources.GetObject("panelActive.Anchor");
			panelActive.AutoScroll = (bool)resources.GetObject("panelActive.AutoScroll");
			panelActive.AutoScrollMargin = (Size)resources.GetObject("panelActive.AutoScrollMargin");
			panelActive.AutoScrollMinSize = (Size)resources.GetObject("panelActive.AutoScrollMinSize");
			panelActive.BackgroundImage = (Image)resources.GetObject("panelActive.BackgroundImage");
			panelActive.Controls.Add(m_toolBarActive);
			panelActive.Dock = (DockStyle)resources.GetObject("panelActive.Dock");
			panelActive.Enabled = (bool)resources.GetObject("panelActive.Enabled");
			panelActive.Font = (Font)resources.GetObject("panelActive.Font");
			helpProviderSyrofenForm.SetHelpKeyword(panelActive, resources.GetString("panelActive.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(panelActive, (HelpNavigator)resources.GetObject("panelActive.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(panelActive, resources.GetString("panelActive.HelpString"));
			panelActive.ImeMode = (ImeMode)resources.GetObject("panelActive.ImeMode");
			panelActive.Location = (Point)resources.GetObject("panelActive.Location");
			panelActive.Name = "panelActive";
			panelActive.RightToLeft = (RightToLeft)resources.GetObject("panelActive.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(panelActive, (bool)resources.GetObject("panelActive.ShowHelp"));
			panelActive.Size = (Size)resources.GetObject("panelActive.Size");
			panelActive.TabIndex = (int)resources.GetObject("panelActive.TabIndex");
			panelActive.Text = resources.GetString("panelActive.Text");
			panelActive.Visible = (bool)resources.GetObject("panelActive.Visible");
			// 
			// panelSuspend
			// 
			panelSuspend.AccessibleDescription = resources.GetString("panelSuspend.AccessibleDescription");
			panelSuspend.AccessibleName = resources.GetString("panelSuspend.AccessibleName");
			panelSuspend.Anchor = (AnchorStyles)resources.GetObject("panelSuspend.Anchor");
			panelSuspend.AutoScroll = (bool)resources.GetObject("panelSuspend.AutoScroll");
			panelSuspend.AutoScrollMargin = (Size)resources.GetObject("panelSuspend.AutoScrollMargin");
			panelSuspend.AutoScrollMinSize = (Size)resources.GetObject("panelSuspend.AutoScrollMinSize");
			panelSuspend.BackgroundImage = (Image)resources.GetObject("panelSuspend.BackgroundImage");
			panelSuspend.Controls.Add(m_labelSuspended);
			panelSuspend.Controls.Add(m_toolBarSuspended);
			panelSuspend.Dock = (DockStyle)resources.GetObject("panelSuspend.Dock");
			panelSuspend.Enabled = (bool)resources.GetObject("panelSuspend.Enabled");
			panelSuspend.Font = (Font)resources.GetObject("panelSuspend.Font");
			helpProviderSyrofenForm.SetHelpKeyword(panelSuspend, resources.GetString("panelSuspend.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(panelSuspend, (HelpNavigator)resources.GetObject("panelSuspend.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(panelSuspend, resources.GetString("panelSuspend.HelpString"));
			panelSuspend.ImeMode = (ImeMode)resources.GetObject("panelSuspend.ImeMode");
			panelSuspend.Location = (Point)resources.GetObject("panelSuspend.Location");
			panelSuspend.Name = "panelSuspend";
			panelSuspend.RightToLeft = (RightToLeft)resources.GetObject("panelSuspend.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(panelSuspend, (bool)resources.GetObject("panelSuspend.ShowHelp"));
			panelSuspend.Size = (Size)resources.GetObject("panelSuspend.Size");
			panelSuspend.TabIndex = (int)resources.GetObject("panelSuspend.TabIndex");
			panelSuspend.Text = resources.GetString("panelSuspend.Text");
			panelSuspend.Visible = (bool)resources.GetObject("panelSuspend.Visible");
			// 
			// m_labelSuspended
			// 
			m_labelSuspended.AccessibleDescription = resources.GetString("m_labelSuspended.AccessibleDescription");
			m_labelSuspended.AccessibleName = resources.GetString("m_labelSuspended.AccessibleName");
			m_labelSuspended.Anchor = (AnchorStyles)resources.GetObject("m_labelSuspended.Anchor");
			m_labelSuspended.AutoSize = (bool)resources.GetObject("m_labelSuspended.AutoSize");
			m_labelSuspended.Dock = (DockStyle)resources.GetObject("m_labelSuspended.Dock");
			m_labelSuspended.Enabled = (bool)resources.GetObject("m_labelSuspended.Enabled");
			m_labelSuspended.Font = (Font)resources.GetObject("m_labelSuspended.Font");
			helpProviderSyrofenForm.SetHelpKeyword(m_labelSuspended, resources.GetString("m_labelSuspended.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(m_labelSuspended, (HelpNavigator)resources.GetObject("m_labelSuspended.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(m_labelSuspended, resources.GetString("m_labelSuspended.HelpString"));
			m_labelSuspended.Image = (Image)resources.GetObject("m_labelSuspended.Image");
			m_labelSuspended.ImageAlign = (ContentAlignment)resources.GetObject("m_labelSuspended.ImageAlign");
			m_labelSuspended.ImageIndex = (int)resources.GetObject("m_labelSuspended.ImageIndex");
			m_labelSuspended.ImeMode = (ImeMode)resources.GetObject("m_labelSuspended.ImeMode");
			m_labelSuspended.Location = (Point)resources.GetObject("m_labelSuspended.Location");
			m_labelSuspended.Name = "m_labelSuspended";
			m_labelSuspended.RightToLeft = (RightToLeft)resources.GetObject("m_labelSuspended.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(m_labelSuspended, (bool)resources.GetObject("m_labelSuspended.ShowHelp"));
			m_labelSuspended.Size = (Size)resources.GetObject("m_labelSuspended.Size");
			m_labelSuspended.TabIndex = (int)resources.GetObject("m_labelSuspended.TabIndex");
			m_labelSuspended.Text = resources.GetString("m_labelSuspended.Text");
			m_labelSuspended.TextAlign = (ContentAlignment)resources.GetObject("m_labelSuspended.TextAlign");
			m_labelSuspended.Visible = (bool)resources.GetObject("m_labelSuspended.Visible");
			// 
			// m_toolBarSuspended
			// 
			m_toolBarSuspended.AccessibleDescription = resources.GetString("m_toolBarSuspended.AccessibleDescription");
			m_toolBarSuspended.AccessibleName = resources.GetString("m_toolBarSuspended.AccessibleName");
			m_toolBarSuspended.Anchor = (AnchorStyles)resources.GetObject("m_toolBarSuspended.Anchor");
			m_toolBarSuspended.Appearance = (ToolBarAppearance)resources.GetObject("m_toolBarSuspended.Appearance");
			m_toolBarSuspended.AutoSize = (bool)resources.GetObject("m_toolBarSuspended.AutoSize");
			m_toolBarSuspended.BackgroundImage = (Image)resources.GetObject("m_toolBarSuspended.BackgroundImage");
			m_toolBarSuspended.Buttons.AddRange(new ToolBarButton[] {
            m_toolBarButtonResumeSelection});
			m_toolBarSuspended.ButtonSize = (Size)resources.GetObject("m_toolBarSuspended.ButtonSize");
			m_toolBarSuspended.Divider = false;
			m_toolBarSuspended.Dock = (DockStyle)resources.GetObject("m_toolBarSuspended.Dock");
			m_toolBarSuspended.DropDownArrows = (bool)resources.GetObject("m_toolBarSuspended.DropDownArrows");
			m_toolBarSuspended.Enabled = (bool)resources.GetObject("m_toolBarSuspended.Enabled");
			m_toolBarSuspended.Font = (Font)resources.GetObject("m_toolBarSuspended.Font");
			helpProviderSyrofenForm.SetHelpKeyword(m_toolBarSuspended, resources.GetString("m_toolBarSuspended.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(m_toolBarSuspended, (HelpNavigator)resources.GetObject("m_toolBarSuspended.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(m_toolBarSuspended, resources.GetString("m_toolBarSuspended.HelpString"));
			m_toolBarSuspended.ImeMode = (ImeMode)resources.GetObject("m_toolBarSuspended.ImeMode");
			m_toolBarSuspended.Location = (Point)resources.GetObject("m_toolBarSuspended.Location");
			m_toolBarSuspended.Name = "m_toolBarSuspended";
			m_toolBarSuspended.RightToLeft = (RightToLeft)resources.GetObject("m_toolBarSuspended.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(m_toolBarSuspended, (bool)resources.GetObject("m_toolBarSuspended.ShowHelp"));
			m_toolBarSuspended.ShowToolTips = (bool)resources.GetObject("m_toolBarSuspended.ShowToolTips");
			m_toolBarSuspended.Size = (Size)resources.GetObject("m_toolBarSuspended.Size");
			m_toolBarSuspended.TabIndex = (int)resources.GetObject("m_toolBarSuspended.TabIndex");
			m_toolBarSuspended.TextAlign = (ToolBarTextAlign)resources.GetObject("m_toolBarSuspended.TextAlign");
			m_toolBarSuspended.Visible = (bool)resources.GetObject("m_toolBarSuspended.Visible");
			m_toolBarSuspended.Wrappable = (bool)resources.GetObject("m_toolBarSuspended.Wrappable");
			m_toolBarSuspended.ButtonClick += new ToolBarButtonClickEventHandler(m_toolBarSuspended_ButtonClick);
			// 
			// m_toolBarButtonResumeSelection
			// 
			m_toolBarButtonResumeSelection.Enabled = (bool)resources.GetObject("m_toolBarButtonResumeSelection.Enabled");
			m_toolBarButtonResumeSelection.ImageIndex = (int)resources.GetObject("m_toolBarButtonResumeSelection.ImageIndex");
			m_toolBarButtonResumeSelection.Tag = "ResumeSelection";
			m_toolBarButtonResumeSelection.Text = resources.GetString("m_toolBarButtonResumeSelection.Text");
			m_toolBarButtonResumeSelection.ToolTipText = resources.GetString("m_toolBarButtonResumeSelection.ToolTipText");
			m_toolBarButtonResumeSelection.Visible = (bool)resources.GetObject("m_toolBarButtonResumeSelection.Visible");
			// 
			// MultiPickAssistWithQueriesForm
			// 
			AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			AccessibleName = resources.GetString("$this.AccessibleName");
			AutoScaleBaseSize = (Size)resources.GetObject("$this.AutoScaleBaseSize");
			AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
			AutoScrollMargin = (Size)resources.GetObject("$this.AutoScrollMargin");
			AutoScrollMinSize = (Size)resources.GetObject("$this.AutoScrollMinSize");
			BackColor = System.Drawing.SystemColors.Info;
			BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			ClientSize = (Size)resources.GetObject("$this.ClientSize");
			Enabled = (bool)resources.GetObject("$this.Enabled");
			Font = (Font)resources.GetObject("$this.Font");
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
			helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			Icon = (Icon)resources.GetObject("$this.Icon");
			ImeMode = (ImeMode)resources.GetObject("$this.ImeMode");
			Location = (Point)resources.GetObject("$this.Location");
			MaximizeBox = false;
			MaximumSize = (Size)resources.GetObject("$this.MaximumSize");
			MinimizeBox = false;
			MinimumSize = (Size)resources.GetObject("$this.MinimumSize");
			Name = "MultiPickAssistWithQueriesForm";
			RightToLeft = (RightToLeft)resources.GetObject("$this.RightToLeft");
			helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			ShowInTaskbar = false;
			StartPosition = (FormStartPosition)resources.GetObject("$this.StartPosition");
			Text = resources.GetString("$this.Text");
			panelTopLevelClientArea.ResumeLayout(false);
			panelActive.ResumeLayout(false);
			panelSuspend.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Event Initialization / Disposal

		/// <summary>
		/// Every handler added here has a matching removal in DisposeEvents; a handler left
		/// attached would let the selection object keep calling into this form after it closes.
		/// </summary>
		protected override void InitializeEvents()
		{
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.InteractionModeChanged += new InteractionModeChangedEventHandler(HandleMultiPick_InteractionModeChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionStyleChanged += new MultiSelectSelectionStyleChangedEventHandler(HandleMultipleSelect_SelectionStyleChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionModeChanged += new MultiPickSelectionModeChangedEventHandler(HandleMultiPick_SelectionModeChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(MultipleSelectEx_SelectionEnded);
		}

		/// <summary>
		/// Removing a handler through a new delegate instance works because delegates compare equal
		/// when their target and method match.
		/// </summary>
		protected override void DisposeEvents()
		{
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.InteractionModeChanged -= new InteractionModeChangedEventHandler(HandleMultiPick_InteractionModeChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionStyleChanged -= new MultiSelectSelectionStyleChangedEventHandler(HandleMultipleSelect_SelectionStyleChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionModeChanged -= new MultiPickSelectionModeChangedEventHandler(HandleMultiPick_SelectionModeChanged);
			MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(MultipleSelectEx_SelectionEnded);
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Replaces the tooltips loaded from resources with strings from TextManager, and takes the
		/// title from the form model's label rather than from resources.
		/// </summary>
		protected override void InitializeText()
		{
			#region Title
			Text = FormModel.Label;
			#endregion
			#region Tool Tips
			m_toolBarButtonDone.ToolTipText = TextManager.Current["tooltipDone"];
			m_toolBarButtonAdd.ToolTipText = TextManager.Current["tooltipAdd"];
			m_toolBarButtonRemove.ToolTipText = TextManager.Current["tooltipRemove"];
			m_toolbarButtonSelectByPolygon.ToolTipText = TextManager.Current["tooltipSelectByPolygon"];
			m_toolBarButtonQuery.ToolTipText = TextManager.Current["tooltipQuery"];
			m_toolBarButtonFind.ToolTipText = TextManager.Current["tooltipFind"];
			m_toolBarButtonInvertSelection.ToolTipText = TextManager.Current["tooltipInvertSelection"];
			m_toolBarButtonClear.ToolTipText = TextManager.Current["tooltipClear"];
			#endregion
		}

		/// <summary>
		/// Creates the container when none exists, so the ImageList built below has an owner that
		/// Dispose releases.
		/// </summary>
		protected override void InitializeVisually()
		{
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

			///////////////////////////////////
			// Prepare Context Menus
			///////////////////////////////////

			#region Queries Drop Down
			m_toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();
			#endregion

			///////////////////////////////////
			// Setup Icons
			///////////////////////////////////
			ImageList imageList = new ImageList(components);

			#region Create Icons
			// The order of the Add calls below fixes each icon's index: done 0, add 1, remove 2,
			// polygon 3, query 4, find 5, invert 6, clear 7 and select 8 and 9. The ImageIndex
			// values read from resources in InitializeComponent rely on this order.
			Icon iconDone = (Icon)GraphicResourceManager.Current["done"];
			Icon iconAdd = (Icon)GraphicResourceManager.Current["selectionadd"];
			Icon iconRemove = (Icon)GraphicResourceManager.Current["selectionremove"];
			Icon iconSelectByPolygon = (Icon)GraphicResourceManager.Current["selectbypolygon"];
			Icon iconQuery = (Icon)GraphicResourceManager.Current["query"];
			Icon iconFind = (Icon)GraphicResourceManager.Current["find"];
			Icon iconInvertSelection = (Icon)GraphicResourceManager.Current["invertselection"];
			Icon iconClear = (Icon)GraphicResourceManager.Current["clearselection"];
			Icon iconSelect = (Icon)GraphicResourceManager.Current["select"];
			#endregion

			#region Assign Icons
			imageList.Images.Add(iconDone);
			imageList.Images.Add(iconAdd);
			imageList.Images.Add(iconRemove);
			imageList.Images.Add(iconSelectByPolygon);
			imageList.Images.Add(iconQuery);
			imageList.Images.Add(iconFind);
			imageList.Images.Add(iconInvertSelection);
			imageList.Images.Add(iconClear);
			imageList.Images.Add(iconSelect);
			// Adding the select icon a second time makes the list ten entries long, with indices 8
			// and 9 holding the same image.
			imageList.Images.Add(iconSelect);

			m_toolBarActive.ImageList = imageList;
			#endregion

			// The polygon tool and its separator appear only when the model supports selection
			// styles; the same button-and-separator pairing is used for invert and clear below.
			m_toolbarButtonSelectByPolygon.Visible = MultiPickAssistWithQueriesFormModel.SupportsSelectionStyle;
			m_toolBarButtonSeparator1.Visible = m_toolbarButtonSelectByPolygon.Visible;

			m_toolBarButtonInvertSelection.Visible = MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SupportsInvertSelection;
			m_toolBarButtonSeparator3.Visible = m_toolBarButtonInvertSelection.Visible;

			m_toolBarButtonClear.Visible = MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SupportsClearSelection;
			m_toolBarButtonSeparator4.Visible = m_toolBarButtonClear.Visible;

			// Suspend panel
			m_toolBarSuspended.ImageList = imageList;
			// The resume button shares the active toolbar's list and uses index 8, the first of
			// the two select icons.
			m_toolBarButtonResumeSelection.ImageIndex = 8;

			// Syncs the pushed states with the selection's current mode and style before the form
			// is shown, because the change events only report later changes.
			UpdateAddToolStatus();
			UpdateSelectionStyleToolStatus();

			// The query drop-down is shown when at least one of its three sources (parameterized
			// queries, queries or selection sets) is supported.
			m_toolBarButtonQuery.Visible = MultiPickAssistWithQueriesFormModel.SupportsParameterizedQueries || MultiPickAssistWithQueriesFormModel.SupportsQueries || MultiPickAssistWithQueriesFormModel.SupportsSelectionSets;
		}

		/// <summary>
		/// Whatever value aenabled holds, the base class always receives true for it.
		/// </summary>
		protected override void LockDownForm(bool aenabled)
		{

			// Form should never be locked down
			base.LockDownForm(true);
		}
		#endregion

		#region Private Functions

		/// <summary>
		/// Add is pushed only in Add mode, and Remove always takes the opposite state, so any mode
		/// other than Add shows Remove as pushed.
		/// </summary>
		private void UpdateAddToolStatus()
		{
			m_toolBarButtonAdd.Pushed = (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add);
			m_toolBarButtonRemove.Pushed = !m_toolBarButtonAdd.Pushed;
		}

		private void UpdateSelectionStyleToolStatus()
		{
			// Any style other than Polygon shows the polygon toggle as released.
			m_toolbarButtonSelectByPolygon.Pushed = (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Polygon);
		}

		/// <summary>
		/// Offsets the form from the mouse by half its height, then clamps it inside the screen
		/// that contains the mouse. For example, with Height 60, Width 200, a 1920x1080 screen and
		/// the mouse at (1900, 50), the first guess is (1930, -40) and clamping gives (1720, 0).
		/// Because Min is applied after Max, a form wider or taller than the screen ends up aligned
		/// to the right or bottom edge.
		/// </summary>
		private void InitializeFormLocation()
		{
			// Place the form near the mouse in a visual enticing way
			Point mouseScreenLocation = Control.MousePosition;

			Screen currentScreen = Screen.FromPoint(mouseScreenLocation);

			int shift = Height / 2;

			Point screenFormLocation = new Point(mouseScreenLocation.X + shift, mouseScreenLocation.Y - shift * 3);

			// Perform snap to screen
			screenFormLocation.X = Math.Max(screenFormLocation.X, currentScreen.Bounds.Left);
			screenFormLocation.X = Math.Min(screenFormLocation.X, currentScreen.Bounds.Right - Width);
			screenFormLocation.Y = Math.Max(screenFormLocation.Y, currentScreen.Bounds.Top);
			screenFormLocation.Y = Math.Min(screenFormLocation.Y, currentScreen.Bounds.Bottom - Height);
			Location = screenFormLocation;
		}

		/// <summary>
		/// Any interaction mode other than Active or Suspended hides both panels.
		/// </summary>
		private void UpdateInteractionModeStatus()
		{
			panelActive.Visible = (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.InteractionMode == InteractionMode.Active);
			panelSuspend.Visible = (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.InteractionMode == InteractionMode.Suspended);
		}

		/// <summary>
		/// Builds up to three sections: selection sets, a Custom Queries submenu, then the items
		/// from query element managers 0, 1 and 2. itemCountBeforeCurrentSectionQueries records the
		/// menu size when a section starts, so a separator is added only when the section before it
		/// added items.
		/// </summary>
		private ContextMenu GetAvailableQueriesContextMenu()
		{
			ContextMenu queriesContextMenu = new ContextMenu();

			int itemCountBeforeCurrentSectionQueries = 0;

			if (MultiPickAssistWithQueriesFormModel.SupportsSelectionSets)
			{
				// Each selection set becomes an item whose Tag is its id;
				// HandleMenuItemExecuteSelectionSet_Click later casts that Tag back to int.
				HmIDCollection selectionSetIds = MultiPickAssistWithQueriesFormModel.SelectionSetManager.ElementIDs();
				for (int selectionSetIdsIndex = 0; selectionSetIdsIndex < selectionSetIds.Count; ++selectionSetIdsIndex)
				{
					IModelingElement selectionSet = MultiPickAssistWithQueriesFormModel.SelectionSetManager.Element(selectionSetIds[selectionSetIdsIndex]);
					TaggedMenuItem tagMenuItem = new TaggedMenuItem(selectionSet.Label, new EventHandler(HandleMenuItemExecuteSelectionSet_Click));
					tagMenuItem.Tag = selectionSetIds[selectionSetIdsIndex];
					queriesContextMenu.MenuItems.Add(tagMenuItem);
				}

				// Recorded so the query section can tell whether any selection-set items come
				// before it.
				itemCountBeforeCurrentSectionQueries = queriesContextMenu.MenuItems.Count;
			}

			if (MultiPickAssistWithQueriesFormModel.SupportsQueries || MultiPickAssistWithQueriesFormModel.SupportsParameterizedQueries)
			{
				// Only show separator if there are multiple sections
				if (itemCountBeforeCurrentSectionQueries > 0)
				{
					// With selection sets off or empty the count stays 0 and the menu does not
					// start with a separator.
					queriesContextMenu.MenuItems.Add("-");
				}
				itemCountBeforeCurrentSectionQueries = queriesContextMenu.MenuItems.Count;

				TaggedMenuItem queryMenuItemCustomQueries = new TaggedMenuItem(TextManager.Current["CustomQueries"]);

				// Adds one custom-query item per valid element type. Its label is the TextManager
				// text for the type's standard name, and its Tag holds the type id that
				// HandleCustomQuery reads.
				for (int validElementTypeIdIndex = 0; validElementTypeIdIndex < MultiPickAssistWithQueriesFormModel.ValidElementTypeIds.Count; ++validElementTypeIdIndex)
				{
					string label = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(MultiPickAssistWithQueriesFormModel.ValidElementTypeIds[validElementTypeIdIndex])];
					TaggedMenuItem queryMenuItem = new TaggedMenuItem(label, new EventHandler(HandleCustomQuery));
					queryMenuItem.Tag = MultiPickAssistWithQueriesFormModel.ValidElementTypeIds[validElementTypeIdIndex];
					queryMenuItemCustomQueries.MenuItems.Add(queryMenuItem);
				}

				// Both conditions hold together here, since the loop adds exactly one item per
				// type; with no valid types, neither the submenu nor its trailing separator is
				// added.
				if (MultiPickAssistWithQueriesFormModel.ValidElementTypeIds.Count > 0 && queryMenuItemCustomQueries.MenuItems.Count > 0)
				{
					queriesContextMenu.MenuItems.Add(queryMenuItemCustomQueries);
					queriesContextMenu.MenuItems.Add("-");
				}
				itemCountBeforeCurrentSectionQueries = queriesContextMenu.MenuItems.Count;

				// Parent id -1 selects each manager's top-level nodes; the fixed indices 0 to 2
				// require QueryElementManagers to hold at least three managers.
				AppendAvailableQueryMenuItems(queriesContextMenu, null, MultiPickAssistWithQueriesFormModel.QueryElementManagers[0], -1);
				// Folder contents go into their own MenuItem, so growth in the count reflects only
				// top-level items and non-empty folders from this manager.
				if (queriesContextMenu.MenuItems.Count > itemCountBeforeCurrentSectionQueries)
				{
					queriesContextMenu.MenuItems.Add("-");
				}
				itemCountBeforeCurrentSectionQueries = queriesContextMenu.MenuItems.Count;

				AppendAvailableQueryMenuItems(queriesContextMenu, null, MultiPickAssistWithQueriesFormModel.QueryElementManagers[1], -1);
				if (queriesContextMenu.MenuItems.Count > itemCountBeforeCurrentSectionQueries)
				{
					queriesContextMenu.MenuItems.Add("-");
				}
				itemCountBeforeCurrentSectionQueries = queriesContextMenu.MenuItems.Count;

				AppendAvailableQueryMenuItems(queriesContextMenu, null, MultiPickAssistWithQueriesFormModel.QueryElementManagers[2], -1);
			}
			return queriesContextMenu;
		}

		/// <summary>
		/// Recursively adds the query nodes that have the given parent, placing them in subMenu
		/// when it is set and otherwise at the top of contextMenu. A folder is built into its own
		/// MenuItem and kept only when something survived the filters inside it, so folders whose
		/// queries are all filtered out disappear.
		/// </summary>
		private void AppendAvailableQueryMenuItems(ContextMenu contextMenu, MenuItem subMenu, QueryElementManager queryElementManager, int parentId)
		{
			// The valid type ids are placed in a table used only as a lookup set, with null
			// values; it is rebuilt on every recursive call.
			IHmIDToObjectDictionary validElementTypeIds = new HmIDToObjectHashtable(MultiPickAssistWithQueriesFormModel.ValidElementTypeIds.Count);

			for (int validElementTypeIdsIndex = 0; validElementTypeIdsIndex < MultiPickAssistWithQueriesFormModel.ValidElementTypeIds.Count; ++validElementTypeIdsIndex)
			{
				validElementTypeIds.Add(MultiPickAssistWithQueriesFormModel.ValidElementTypeIds[validElementTypeIdsIndex], null);
			}

			foreach (IQueryElementNodeModel node in queryElementManager.NodesWithParentId(parentId))
			{
				switch (node.QueryNodeType)
				{
					case QueryNodeType.DomainQuery:
						// A parameterized query is listed only when the model supports
						// parameterized queries; queries without parameters are always eligible.
						if (MultiPickAssistWithQueriesFormModel.SupportsParameterizedQueries || !node.IsParameterized)
						{
							TaggedMenuItem queryMenuItem;

							queryMenuItem = new TaggedMenuItem(node.Label, new EventHandler(HandleMenuItemExecuteQuery_Click));
							// Nodes that are not DomainQueryElement pass without a type check; a
							// DomainQueryElement is listed only when its element type is valid. An
							// item rejected here is simply never added to any menu.
							if (!(node is DomainQueryElement) || validElementTypeIds.Contains(((DomainQueryElement)node).DomainElementTypeId))
							{
								queryMenuItem.Tag = node;
								if (subMenu != null)
								{
									subMenu.MenuItems.Add(queryMenuItem);
								}
								else
								{
									contextMenu.MenuItems.Add(queryMenuItem);
								}
							}
						}
						break;
					// Drawing queries also need the model's drawing-query support and skip the
					// element type check.
					case QueryNodeType.DrawingQuery:
						if (MultiPickAssistWithQueriesFormModel.SupportsDrawingQueries)
						{
							if (MultiPickAssistWithQueriesFormModel.SupportsParameterizedQueries || !node.IsParameterized)
							{
								TaggedMenuItem queryMenuItem;

								queryMenuItem = new TaggedMenuItem(node.Label, new EventHandler(HandleDrawingMenuItemExecuteQuery_Click));
								queryMenuItem.Tag = node;
								if (subMenu != null)
								{
									subMenu.MenuItems.Add(queryMenuItem);
								}
								else
								{
									contextMenu.MenuItems.Add(queryMenuItem);
								}
							}
						}
						break;
					case QueryNodeType.Folder:
						MenuItem folderMenuItem = new MenuItem(node.Label);
						// Passes the folder's id as the parent, so the depth of recursion follows
						// the folder nesting.
						AppendAvailableQueryMenuItems(contextMenu, folderMenuItem, queryElementManager, node.Id);
						if (folderMenuItem.MenuItems.Count > 0)
						{
							if (subMenu != null)
							{
								subMenu.MenuItems.Add(folderMenuItem);
							}
							else
							{
								contextMenu.MenuItems.Add(folderMenuItem);
							}
						}
						break;
					default:
						// An unrecognized node type aborts building the whole menu, and that
						// exception escapes from InitializeVisually.
						throw new NotSupportedException("Invalid node type.");
				}
			}
		}
		#endregion

		#region Properties and Events

		/// <summary>
		/// Casts the base FormModel on each access; a model of any other type throws
		/// InvalidCastException.
		/// </summary>
		private MultiPickAssistWithQueriesFormModel MultiPickAssistWithQueriesFormModel
		{
			get
			{
				return (MultiPickAssistWithQueriesFormModel)FormModel;
			}
		}

		/// <summary>
		/// Tags not listed below, including those of separators, fall through without any action.
		/// </summary>
		private void m_toolBarActive_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch ((string)e.Button.Tag)
			{
				case "Done":
					{
						MultiPickAssistWithQueriesFormModel.MultipleSelectEx.EndSelection();
						break;
					}
				case "SelectByPolygon":
					{
						// For a toggle button, Pushed already holds the new state when ButtonClick
						// runs, so the click chooses the style and the style-change event then
						// re-syncs the button.
						if (e.Button.Pushed)
						{
							MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.Polygon;
						}
						else
						{
							MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.Default;
						}
						break;
					}
				case "Add":
					{
						// Clicking Add while already in Add mode has just released the toggle;
						// since the mode is unchanged, re-syncing pushes it again. Otherwise the
						// mode is set, and HandleMultiPick_SelectionModeChanged updates both
						// buttons.
						if (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add)
						{
							UpdateAddToolStatus();
						}
						else
						{
							MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Add;
						}
						break;
					}
				case "Remove":
					{
						if (MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Remove)
						{
							UpdateAddToolStatus();
						}
						else
						{
							MultiPickAssistWithQueriesFormModel.MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Remove;
						}
						break;
					}
				case "Query":
					{
						// from e.Button, displayed where button gets pressed
						e.Button.Pushed = true;
						// The button is held pressed while the menu is open, then released. The
						// menu opens at the button's bottom-left corner, just below it.
						e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
						e.Button.Pushed = false;

						break;
					}
				case "Find":
					{
						Find();

						break;
					}
				case "InvertSelection":
					{
						MultiPickAssistWithQueriesFormModel.InvertSelection();

						break;
					}
				case "Clear":
					{
						// No is the default button, so pressing Enter keeps the selection; only a
						// Yes answer clears it.
						if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["MultiPick_ClearSelectionQuestion"], TextManager.Current["MultiPick_ClearSelectionTitle"], MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							MultiPickAssistWithQueriesFormModel.ClearSelection();
						}
						break;
					}
			}
		}

		private void HandleMultiPick_InteractionModeChanged(object sender, InteractionModeChangedEventArgs e)
		{
			UpdateInteractionModeStatus();
		}

		private void MultipleSelectEx_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			// Clears the cancel flag before Close, so SyrofenForm_Closing does not cancel a
			// selection that ended normally.
			m_boolIsCancelled = false;
			Close();
		}

		private void HandleMultiPick_SelectionModeChanged(object sender, MultiPickSelectionModeChangedEventArgs e)
		{
			UpdateAddToolStatus();
		}

		private void HandleMultipleSelect_SelectionStyleChanged(object sender, MultiSelectSelectionStyleChangedEventArgs e)
		{
			UpdateSelectionStyleToolStatus();
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// The handlers are removed first, so events raised by the cancellation calls below no
			// longer reach this closing form.
			DisposeEvents();

			if (m_boolIsCancelled)
			{
				MultiPickAssistWithQueriesFormModel.MultipleSelectEx.CancelSelection();
				MultiPickAssistWithQueriesFormModel.CancelUserInteraction();
			}

			base.SyrofenForm_Closing(sender, e);
		}
		#endregion
		/// <summary>
		/// Runs the selection set whose int id is stored in the item's Tag. The finally block
		/// restores the cursor and stops the animation even when execution throws.
		/// </summary>
		private void HandleMenuItemExecuteSelectionSet_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;

			Cursor = Cursors.WaitCursor;
			AnimationFormManager.Current.StartAnimation(TextManager.Current["MultiPick_ExecutingQuery"], this);
			try
			{
				MultiPickAssistWithQueriesFormModel.ExecuteAndPublishQueryResults((int)menuItem.Tag, this, false);
			}
			finally
			{
				Cursor = Cursors.Default;
				AnimationFormManager.Current.StopAnimation();
			}
		}

		/// <summary>
		/// Creates a blank domain query for the chosen element type and lets the user edit it in a
		/// modal query builder. The query runs only when the builder returns OK.
		/// </summary>
		private void HandleCustomQuery(object sender, EventArgs e)
		{
			TaggedMenuItem item = sender as TaggedMenuItem;

			int domainElementTypeId = (int)item.Tag;

			DomainQueryElement newDomainQuery = new DomainQueryElement();
			newDomainQuery.DomainElementTypeId = domainElementTypeId;

			QueryBuilderFormModel queryBuilderFormModel = MultiPickAssistWithQueriesFormModel.NewQueryBuilderFormModel(newDomainQuery);
			QueryBuilderForm queryBuilderForm = new QueryBuilderForm(queryBuilderFormModel);

			if (FormLibrary.ShowDialog(queryBuilderForm, MultiPickAssistWithQueriesFormModel.OwnerWindow, false) == DialogResult.OK)
			{
				Cursor = Cursors.WaitCursor;
				AnimationFormManager.Current.StartAnimation(TextManager.Current["MultiPick_ExecutingQuery"], this);
				try
				{
					MultiPickAssistWithQueriesFormModel.ExecuteAndPublishQueryResults(newDomainQuery, this, false);
				}
				finally
				{
					Cursor = Cursors.Default;
					AnimationFormManager.Current.StopAnimation();
				}
			}

			queryBuilderForm.Dispose();
		}

		/// <summary>
		/// Sets the static Cursor.Current instead of the form's Cursor; the query element is the
		/// node stored in Tag when the menu was built.
		/// </summary>
		private void HandleMenuItemExecuteQuery_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			AnimationFormManager.Current.StartAnimation(TextManager.Current["MultiPick_ExecutingQuery"], this);
			TaggedMenuItem item = sender as TaggedMenuItem;
			IQueryElement queryElement = item.Tag as IQueryElement;
			try
			{
				MultiPickAssistWithQueriesFormModel.ExecuteAndPublishQueryResults(queryElement, this, false);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				AnimationFormManager.Current.StopAnimation();
			}
		}

		/// <summary>
		/// Unlike the other query handlers, this one shows only a wait cursor, with no animation.
		/// </summary>
		private void HandleDrawingMenuItemExecuteQuery_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			TaggedMenuItem item = sender as TaggedMenuItem;
			DrawingQueryElement drawingQueryElement = item.Tag as DrawingQueryElement;
			try
			{
				MultiPickAssistWithQueriesFormModel.ExecuteAndPublishQueryResults(drawingQueryElement, this, false);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens a search dialog limited to the valid element types; only on OK is the chosen
		/// element's id passed to the single-id overload of ExecuteAndPublishQueryResults.
		/// </summary>
		private void Find()
		{
			DomainElementSearchFormModel domainElementSearchFormModel = new DomainElementSearchFormModel(MultiPickAssistWithQueriesFormModel.ValidElementTypeIds);
			DomainElementSearchForm domainElementSearchForm = new DomainElementSearchForm(domainElementSearchFormModel);
			int selectedId = -1;

			if (FormLibrary.ShowDialog(domainElementSearchForm, MultiPickAssistWithQueriesFormModel.OwnerWindow, false) == DialogResult.OK)
			{
				selectedId = domainElementSearchFormModel.SelectedItem;
				MultiPickAssistWithQueriesFormModel.ExecuteAndPublishQueryResults(selectedId);
			}

			domainElementSearchForm.Dispose();
		}

		/// <summary>
		/// Only sets the interaction mode; swapping the two panels is left to the
		/// InteractionModeChanged handler.
		/// </summary>
		private void m_toolBarSuspended_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch ((string)e.Button.Tag)
			{
				case "ResumeSelection":
					{
						MultiPickAssistWithQueriesFormModel.MultipleSelectEx.InteractionMode = InteractionMode.Active;
						break;
					}
			}
		}
	}
}
