/*
 * Shows a small tool window that both reflects and drives the state of a multiple-pick object
 * while the user selects items in a drawing. The constructor stores the pick and feature manager,
 * builds the controls, loads localized text and icons, places the window near the mouse and
 * subscribes to three pick events. Toolbar clicks are dispatched by each button's Tag string to
 * calls on the pick, and the pick's events switch the visible panel and the pushed Add/Remove
 * toggle. A SelectionEnded event closes the window without cancelling, while any other close
 * cancels the selection.
 */
namespace Syrofen.Mapping.Forms
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Syrofen.Framework.Support;
	using Syrofen.Mapping.Support;
	using Syrofen.Support.Support;

	#endregion
	
	public class MultipickSelectFromDrawingAssistanceForm : Form
	{
		#region Fields
		private System.ComponentModel.IContainer components;
		private IMultiplePick m_multiPick;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonAdd;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonRemove;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonDone;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonResumeSelection;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonClear;
		private System.Windows.Forms.ToolBar m_toolBarActive;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonSeparator2;
		private System.Windows.Forms.Panel m_panelActive;
		private System.Windows.Forms.Panel m_panelSuspended;
		private System.Windows.Forms.ToolBar m_toolBarSuspended;
		private System.Windows.Forms.Label m_labelSuspended;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonSeparator1;
		private IFeatureManager m_featureManager;
		#endregion

		#region Constructor
		/// <summary>
		/// Runs the two-argument constructor first, so this title and label text replace the
		/// localized strings that InitializeText set.
		/// </summary>
		public MultipickSelectFromDrawingAssistanceForm(IMultiplePick multiPick, IFeatureManager featureManager, string title, string textSuspended) : this(multiPick, featureManager)
		{
			Text = title;
			m_labelSuspended.Text = textSuspended;
		}

		public MultipickSelectFromDrawingAssistanceForm(IMultiplePick multiPick, IFeatureManager featureManager)
		{		
			m_multiPick = multiPick;
			m_featureManager = featureManager;
			// InitializeComponent must come first because every later step touches its controls,
			// and events are hooked last so no handler runs on a half-built form.
			InitializeComponent();
			InitializeText();
			InitializeVisually();
			InitializeFormLocation();
			InitializeEvents();
		}
		#endregion
		
		#region Implementation
		#region Public properties
		/// <summary>
		/// True only when the pick also implements IMultipleSelect, reports selection-style
		/// support, and the platform is Microstation.
		/// </summary>
		public bool SupportsSelectionStyle
		{
			get
			{
				return (m_multiPick is IMultipleSelect) && (m_multiPick as IMultipleSelect).SupportsSelectionStyle && (m_featureManager.PlatformType ==PlatformType.Microstation || m_featureManager.PlatformType == PlatformType.Microstation);
			}
		}
		#endregion
		
		#region Windows Forms Designer generated code
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Detaches from the pick so its delegates no longer reference this disposed form.
				DisposeEvents();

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Syrofen.Mapping.Forms.MultipickSelectFromDrawingAssistanceForm));
			this.m_toolBarActive = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonDone = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonClear = new System.Windows.Forms.ToolBarButton();
			this.m_panelActive = new System.Windows.Forms.Panel();
			this.m_panelSuspended = new System.Windows.Forms.Panel();
			this.m_toolBarSuspended = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonResumeSelection = new System.Windows.Forms.ToolBarButton();
			this.m_labelSuspended = new System.Windows.Forms.Label();
			this.m_panelActive.SuspendLayout();
			this.m_panelSuspended.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_toolBarActive
			// 
			this.m_toolBarActive.AccessibleDescription = resources.GetString("m_toolBarActive.AccessibleDescription");
			this.m_toolBarActive.AccessibleName = resources.GetString("m_toolBarActive.AccessibleName");
			this.m_toolBarActive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_toolBarActive.Anchor")));
			this.m_toolBarActive.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("m_toolBarActive.Appearance")));
			this.m_toolBarActive.AutoSize = ((bool)(resources.GetObject("m_toolBarActive.AutoSize")));
			this.m_toolBarActive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_toolBarActive.BackgroundImage")));
			this.m_toolBarActive.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							   this.m_toolBarButtonDone,
																							   this.m_toolBarButtonSeparator1,
																							   this.m_toolBarButtonAdd,
																							   this.m_toolBarButtonRemove,
																							   this.m_toolBarButtonSeparator2,
																							   this.m_toolBarButtonClear});
			this.m_toolBarActive.ButtonSize = ((System.Drawing.Size)(resources.GetObject("m_toolBarActive.ButtonSize")));
			this.m_toolBarActive.Divider = false;
			this.m_toolBarActive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_toolBarActive.Dock")));
			this.m_toolBarActive.DropDownArrows = ((bool)(resources.GetObject("m_toolBarActive.DropDownArrows")));
			this.m_toolBarActive.Enabled = ((bool)(resources.GetObject("m_toolBarActive.Enabled")));
			this.m_toolBarActive.Font = ((System.Drawing.Font)(resources.GetObject("m_toolBarActive.Font")));
			this.m_toolBarActive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_toolBarActive.ImeMode")));
			this.m_toolBarActive.Location = ((System.Drawing.Point)(resources.GetObject("m_toolBarActive.Location")));
			this.m_toolBarActive.Name = "m_toolBarActive";
			this.m_toolBarActive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_toolBarActive.RightToLeft")));
			this.m_toolBarActive.ShowToolTips = ((bool)(resources.GetObject("m_toolBarActive.ShowToolTips")));
			this.m_toolBarActive.Size = ((System.Drawing.Size)(resources.GetObject("m_toolBarActive.Size")));
			this.m_toolBarActive.TabIndex = ((int)(resources.GetObject("m_toolBarActive.TabIndex")));
			this.m_toolBarActive.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("m_toolBarActive.TextAlign")));
			this.m_toolBarActive.Visible = ((bool)(resources.GetObject("m_toolBarActive.Visible")));
			this.m_toolBarActive.Wrappable = ((bool)(resources.GetObject("m_toolBarActive.Wrappable")));
			this.m_toolBarActive.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarActive_ButtonClick);
			// 
			// m_toolBarButtonDone
			// 
			this.m_toolBarButtonDone.Enabled = ((bool)(resources.GetObject("m_toolBarButtonDone.Enabled")));
			this.m_toolBarButtonDone.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonDone.ImageIndex")));
			this.m_toolBarButtonDone.Tag = "Done";
			this.m_toolBarButtonDone.Text = resources.GetString("m_toolBarButtonDone.Text");
			this.m_toolBarButtonDone.ToolTipText = resources.GetString("m_toolBarButtonDone.ToolTipText");
			this.m_toolBarButtonDone.Visible = ((bool)(resources.GetObject("m_toolBarButtonDone.Visible")));
			// 
			// m_toolBarButtonSeparator1
			// 
			this.m_toolBarButtonSeparator1.Enabled = ((bool)(resources.GetObject("m_toolBarButtonSeparator1.Enabled")));
			this.m_toolBarButtonSeparator1.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonSeparator1.ImageIndex")));
			this.m_toolBarButtonSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.m_toolBarButtonSeparator1.Text = resources.GetString("m_toolBarButtonSeparator1.Text");
			this.m_toolBarButtonSeparator1.ToolTipText = resources.GetString("m_toolBarButtonSeparator1.ToolTipText");
			this.m_toolBarButtonSeparator1.Visible = ((bool)(resources.GetObject("m_toolBarButtonSeparator1.Visible")));
			// 
			// m_toolBarButtonAdd
			// 
			this.m_toolBarButtonAdd.Enabled = ((bool)(resources.GetObject("m_toolBarButtonAdd.Enabled")));
			this.m_toolBarButtonAdd.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonAdd.ImageIndex")));
			this.m_toolBarButtonAdd.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.m_toolBarButtonAdd.Tag = "Add";
			this.m_toolBarButtonAdd.Text = resources.GetString("m_toolBarButtonAdd.Text");
			this.m_toolBarButtonAdd.ToolTipText = resources.GetString("m_toolBarButtonAdd.ToolTipText");
			this.m_toolBarButtonAdd.Visible = ((bool)(resources.GetObject("m_toolBarButtonAdd.Visible")));
			// 
			// m_toolBarButtonRemove
			// 
			this.m_toolBarButtonRemove.Enabled = ((bool)(resources.GetObject("m_toolBarButtonRemove.Enabled")));
			this.m_toolBarButtonRemove.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonRemove.ImageIndex")));
			this.m_toolBarButtonRemove.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.m_toolBarButtonRemove.Tag = "Remove";
			this.m_toolBarButtonRemove.Text = resources.GetString("m_toolBarButtonRemove.Text");
			this.m_toolBarButtonRemove.ToolTipText = resources.GetString("m_toolBarButtonRemove.ToolTipText");
			this.m_toolBarButtonRemove.Visible = ((bool)(resources.GetObject("m_toolBarButtonRemove.Visible")));
			// 
			// m_toolBarButtonSeparator2
			// 
			this.m_toolBarButtonSeparator2.Enabled = ((bool)(resources.GetObject("m_toolBarButtonSeparator2.Enabled")));
			this.m_toolBarButtonSeparator2.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonSeparator2.ImageIndex")));
			this.m_toolBarButtonSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.m_toolBarButtonSeparator2.Text = resources.GetString("m_toolBarButtonSeparator2.Text");
			this.m_toolBarButtonSeparator2.ToolTipText = resources.GetString("m_toolBarButtonSeparator2.ToolTipText");
			this.m_toolBarButtonSeparator2.Visible = ((bool)(resources.GetObject("m_toolBarButtonSeparator2.Visible")));
			// 
			// m_toolBarButtonClear
			// 
			this.m_toolBarButtonClear.Enabled = ((bool)(resources.GetObject("m_toolBarButtonClear.Enabled")));
			this.m_toolBarButtonClear.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonClear.ImageIndex")));
			this.m_toolBarButtonClear.Tag = "Clear";
			this.m_toolBarButtonClear.Text = resources.GetString("m_toolBarButtonClear.Text");
			this.m_toolBarButtonClear.ToolTipText = resources.GetString("m_toolBarButtonClear.ToolTipText");
			this.m_toolBarButtonClear.Visible = ((bool)(resources.GetObject("m_toolBarButtonClear.Visible")));
			// 
			// m_panelActive
			// 
			this.m_panelActive.AccessibleDescription = resources.GetString("m_panelActive.AccessibleDescription");
			this.m_panelActive.AccessibleName = resources.GetString("m_panelActive.AccessibleName");
			this.m_panelActive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_panelActive.Anchor")));
			this.m_panelActive.AutoScroll = ((bool)(resources.GetObject("m_panelActive.AutoScroll")));
			this.m_panelActive.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_panelActive.AutoScrollMargin")));
			this.m_panelActive.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_panelActive.AutoScrollMinSize")));
			this.m_panelActive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_panelActive.BackgroundImage")));
			this.m_panelActive.Controls.Add(this.m_toolBarActive);
			this.m_panelActive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_panelActive.Dock")));
			this.m_panelActive.Enabled = ((bool)(resources.GetObject("m_panelActive.Enabled")));
			this.m_panelActive.Font = ((System.Drawing.Font)(resources.GetObject("m_panelActive.Font")));
			this.m_panelActive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_panelActive.ImeMode")));
			this.m_panelActive.Location = ((System.Drawing.Point)(resources.GetObject("m_panelActive.Location")));
			this.m_panelActive.Name = "m_panelActive";
			this.m_panelActive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_panelActive.RightToLeft")));
			this.m_panelActive.Size = ((System.Drawing.Size)(resources.GetObject("m_panelActive.Size")));
			this.m_panelActive.TabIndex = ((int)(resources.GetObject("m_panelActive.TabIndex")));
			this.m_panelActive.Text = resources.GetString("m_panelActive.Text");
			this.m_panelActive.Visible = ((bool)(resources.GetObject("m_panelActive.Visible")));
			// 
			// m_panelSuspended
			// 
			this.m_panelSuspended.AccessibleDescription = resources.GetString("m_panelSuspended.AccessibleDescription");
			this.m_panelSuspended.AccessibleName = resources.GetString("m_panelSuspended.AccessibleName");
			this.m_panelSuspended.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_panelSuspended.Anchor")));
			this.m_panelSuspended.AutoScroll = ((bool)(resources.GetObject("m_panelSuspended.AutoScroll")));
			this.m_panelSuspended.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_panelSuspended.AutoScrollMargin")));
			this.m_panelSuspended.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_panelSuspended.AutoScrollMinSize")));
			this.m_panelSuspended.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_panelSuspended.BackgroundImage")));
			this.m_panelSuspended.Controls.Add(this.m_toolBarSuspended);
			this.m_panelSuspended.Controls.Add(this.m_labelSuspended);
			this.m_panelSuspended.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_panelSuspended.Dock")));
			this.m_panelSuspended.Enabled = ((bool)(resources.GetObject("m_panelSuspended.Enabled")));
			this.m_panelSuspended.Font = ((System.Drawing.Font)(resources.GetObject("m_panelSuspended.Font")));
			this.m_panelSuspended.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_panelSuspended.ImeMode")));
			this.m_panelSuspended.Location = ((System.Drawing.Point)(resources.GetObject("m_panelSuspended.Location")));
			this.m_panelSuspended.Name = "m_panelSuspended";
			this.m_panelSuspended.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_panelSuspended.RightToLeft")));
			this.m_panelSuspended.Size = ((System.Drawing.Size)(resources.GetObject("m_panelSuspended.Size")));
			this.m_panelSuspended.TabIndex = ((int)(resources.GetObject("m_panelSuspended.TabIndex")));
			this.m_panelSuspended.Text = resources.GetString("m_panelSuspended.Text");
			this.m_panelSuspended.Visible = ((bool)(resources.GetObject("m_panelSuspended.Visible")));
			// 
			// m_toolBarSuspended
			// 
			this.m_toolBarSuspended.AccessibleDescription = resources.GetString("m_toolBarSuspended.AccessibleDescription");
			this.m_toolBarSuspended.AccessibleName = resources.GetString("m_toolBarSuspended.AccessibleName");
			this.m_toolBarSuspended.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_toolBarSuspended.Anchor")));
			this.m_toolBarSuspended.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("m_toolBarSuspended.Appearance")));
			this.m_toolBarSuspended.AutoSize = ((bool)(resources.GetObject("m_toolBarSuspended.AutoSize")));
			this.m_toolBarSuspended.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_toolBarSuspended.BackgroundImage")));
			this.m_toolBarSuspended.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								  this.m_toolBarButtonResumeSelection});
			this.m_toolBarSuspended.ButtonSize = ((System.Drawing.Size)(resources.GetObject("m_toolBarSuspended.ButtonSize")));
			this.m_toolBarSuspended.Divider = false;
			this.m_toolBarSuspended.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_toolBarSuspended.Dock")));
			this.m_toolBarSuspended.DropDownArrows = ((bool)(resources.GetObject("m_toolBarSuspended.DropDownArrows")));
			this.m_toolBarSuspended.Enabled = ((bool)(resources.GetObject("m_toolBarSuspended.Enabled")));
			this.m_toolBarSuspended.Font = ((System.Drawing.Font)(resources.GetObject("m_toolBarSuspended.Font")));
			this.m_toolBarSuspended.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_toolBarSuspended.ImeMode")));
			this.m_toolBarSuspended.Location = ((System.Drawing.Point)(resources.GetObject("m_toolBarSuspended.Location")));
			this.m_toolBarSuspended.Name = "m_toolBarSuspended";
			this.m_toolBarSuspended.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_toolBarSuspended.RightToLeft")));
			this.m_toolBarSuspended.ShowToolTips = ((bool)(resources.GetObject("m_toolBarSuspended.ShowToolTips")));
			this.m_toolBarSuspended.Size = ((System.Drawing.Size)(resources.GetObject("m_toolBarSuspended.Size")));
			this.m_toolBarSuspended.TabIndex = ((int)(resources.GetObject("m_toolBarSuspended.TabIndex")));
			this.m_toolBarSuspended.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("m_toolBarSuspended.TextAlign")));
			this.m_toolBarSuspended.Visible = ((bool)(resources.GetObject("m_toolBarSuspended.Visible")));
			this.m_toolBarSuspended.Wrappable = ((bool)(resources.GetObject("m_toolBarSuspended.Wrappable")));
			this.m_toolBarSuspended.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarSuspended_ButtonClick);
			// 
			// m_toolBarButtonResumeSelection
			// 
			this.m_toolBarButtonResumeSelection.Enabled = ((bool)(resources.GetObject("m_toolBarButtonResumeSelection.Enabled")));
			this.m_toolBarButtonResumeSelection.ImageIndex = ((int)(resources.GetObject("m_toolBarButtonResumeSelection.ImageIndex")));
			this.m_toolBarButtonResumeSelection.Tag = "ResumeSelection";
			this.m_toolBarButtonResumeSelection.Text = resources.GetString("m_toolBarButtonResumeSelection.Text");
			this.m_toolBarButtonResumeSelection.ToolTipText = resources.GetString("m_toolBarButtonResumeSelection.ToolTipText");
			this.m_toolBarButtonResumeSelection.Visible = ((bool)(resources.GetObject("m_toolBarButtonResumeSelection.Visible")));
			// 
			// m_labelSuspended
			// 
			this.m_labelSuspended.AccessibleDescription = resources.GetString("m_labelSuspended.AccessibleDescription");
			this.m_labelSuspended.AccessibleName = resources.GetString("m_labelSuspended.AccessibleName");
			this.m_labelSuspended.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_labelSuspended.Anchor")));
			this.m_labelSuspended.AutoSize = ((bool)(resources.GetObject("m_labelSuspended.AutoSize")));
			this.m_labelSuspended.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_labelSuspended.Dock")));
			this.m_labelSuspended.Enabled = ((bool)(resources.GetObject("m_labelSuspended.Enabled")));
			this.m_labelSuspended.Font = ((System.Drawing.Font)(resources.GetObject("m_labelSuspended.Font")));
			this.m_labelSuspended.Image = ((System.Drawing.Image)(resources.GetObject("m_labelSuspended.Image")));
			this.m_labelSuspended.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelSuspended.ImageAlign")));
			this.m_labelSuspended.ImageIndex = ((int)(resources.GetObject("m_labelSuspended.ImageIndex")));
			this.m_labelSuspended.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_labelSuspended.ImeMode")));
			this.m_labelSuspended.Location = ((System.Drawing.Point)(resources.GetObject("m_labelSuspended.Location")));
			this.m_labelSuspended.Name = "m_labelSuspended";
			this.m_labelSuspended.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_labelSuspended.RightToLeft")));
			this.m_labelSuspended.Size = ((System.Drawing.Size)(resources.GetObject("m_labelSuspended.Size")));
			this.m_labelSuspended.TabIndex = ((int)(resources.GetObject("m_labelSuspended.TabIndex")));
			this.m_labelSuspended.Text = resources.GetString("m_labelSuspended.Text");
			this.m_labelSuspended.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelSuspended.TextAlign")));
			this.m_labelSuspended.Visible = ((bool)(resources.GetObject("m_labelSuspended.Visible")));
			// 
			// MultipickSelectFromDrawingAssistanceForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Info;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_panelSuspended);
			this.Controls.Add(this.m_panelActive);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "MultipickSelectFromDrawingAssistanceForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectFromDrawingAssistanceForm_Closing);
			this.m_panelActive.ResumeLayout(false);
			this.m_panelSuspended.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Implementation members

		private void InitializeEvents()
		{
			m_multiPick.InteractionModeChanged += new InteractionModeChangedEventHandler(this.HandleMultiPick_InteractionModeChanged);
			m_multiPick.SelectionEnded += new MultiPickSelectionEndedEventHandler(this.HandleMultiPick_SelectionEnded);
			m_multiPick.SelectionModeChanged += new MultiPickSelectionModeChangedEventHandler(this.HandleMultiPick_SelectionModeChanged);
		}

		private void DisposeEvents()
		{
			// A new delegate built here matches the one added earlier because delegates compare by
			// target and method.
			m_multiPick.InteractionModeChanged -= new InteractionModeChangedEventHandler(this.HandleMultiPick_InteractionModeChanged);
			m_multiPick.SelectionEnded -= new MultiPickSelectionEndedEventHandler(this.HandleMultiPick_SelectionEnded);
			m_multiPick.SelectionModeChanged -= new MultiPickSelectionModeChangedEventHandler(this.HandleMultiPick_SelectionModeChanged);
		}

		private void InitializeFormLocation()
		{
			// strategy: place the form up and to the right of the mouse
			// position, without going off the bounds of the screen that
			// holds the mouse.
			System.Drawing.Point point = Control.MousePosition;
			Screen screen = System.Windows.Forms.Screen.FromPoint(point);

			// try to move up and right to get where mouse cusor is located
			int moveAmount = Height/2;
			// Example: Height 60 gives moveAmount 30, so a mouse at (100, 500) gives a top-left of
			// (130, 410) before clamping.
			Point pointTopLeft = new Point(point.X + moveAmount, point.Y - moveAmount*3);

			// [x] don't go off to left of screen
			pointTopLeft.X = Math.Max(pointTopLeft.X, screen.Bounds.Left);

			// [x] don't go off to right of screen
			pointTopLeft.X = Math.Min(pointTopLeft.X, screen.Bounds.Right - Width);

			// [x] don't go off top of screen
			pointTopLeft.Y = Math.Max(pointTopLeft.Y, screen.Bounds.Top);

			// [x] don't go off the bottom of the screen
			pointTopLeft.Y = Math.Min(pointTopLeft.Y, screen.Bounds.Bottom - Height);

			// final location
			Location = pointTopLeft;
		}
	
		private void InitializeText()
		{
			Text = TextManager.Current["selectFromDrawingTitle"];
			m_labelSuspended.Text = TextManager.Current["resumeSelectionPrompt"];
			m_toolBarButtonDone.ToolTipText = TextManager.Current["tooltipDone"];
			m_toolBarButtonAdd.ToolTipText = TextManager.Current["tooltipAdd"];
			m_toolBarButtonRemove.ToolTipText = TextManager.Current["tooltipRemove"];
			m_toolBarButtonResumeSelection.ToolTipText = TextManager.Current["tooltipResumeSelection"];
			m_toolBarButtonClear.ToolTipText = TextManager.Current["tooltipClear"];
		}
	
		private void InitializeVisually()
		{
			// InitializeComponent never assigns components, so it is created here to own the image
			// list and dispose it with the form.
			if( components == null )
			{
				components = new System.ComponentModel.Container();
			}

			// Button ImageIndex values from resources pick images by position, so the order of the
			// Add calls below fixes which icon each button shows.
			ImageList imageList = new ImageList(components);
			Icon doneIcon = (Icon)GraphicResourceManager.Current["done"];
			Icon addIcon = (Icon)GraphicResourceManager.Current["selectionadd"];
			Icon removeIcon = (Icon)GraphicResourceManager.Current["selectionremove"];
			Icon resumeIcon = (Icon)GraphicResourceManager.Current["select"];
			Icon clearIcon = (Icon)GraphicResourceManager.Current["clearselection"];
			imageList.Images.Add(doneIcon);
			imageList.Images.Add(addIcon);
			imageList.Images.Add(removeIcon);
			imageList.Images.Add(resumeIcon);
			imageList.Images.Add(clearIcon);
			m_toolBarActive.ImageList = imageList;
			m_toolBarSuspended.ImageList = imageList;			

			m_toolBarButtonClear.Visible = m_multiPick.SupportsClearSelection;
			// The separator is hidden along with Clear so the toolbar does not end on a separator.
			m_toolBarButtonSeparator2.Visible = m_toolBarButtonClear.Visible;

			// Syncs the buttons and panels with the pick's current state, since the event handlers
			// only report later changes.
			UpdateAddToolStatus();
			UpdateInteractionModeStatus();
		}
		#endregion

		#region Server event handlers

		private void HandleMultiPick_SelectionEnded(object sender, MultiPickSelectionEndedEventArgs e)
		{
			// if a selection has already been made, then disable the
			// form's closing event handler (which will cancel the selection).
			Closing -= new CancelEventHandler(this.SelectFromDrawingAssistanceForm_Closing);
			// BeginInvoke queues Close on the form's thread, so the close happens after this
			// handler returns rather than inside the pick's event.
			BeginInvoke(new MethodInvoker(Close));
		}

		void HandleMultiPick_InteractionModeChanged(object sender, InteractionModeChangedEventArgs e)
		{
			UpdateInteractionModeStatus();
		}

		void HandleMultiPick_SelectionModeChanged(object sender, MultiPickSelectionModeChangedEventArgs e)
		{
			UpdateAddToolStatus();
		}
		#endregion

		#region Implementation

		void UpdateInteractionModeStatus()
		{
			// Only one panel shows at a time. A mode that is neither Active nor Suspended hides
			// both.
			m_panelActive.Visible = m_multiPick.InteractionMode == InteractionMode.Active;
			m_panelSuspended.Visible = m_multiPick.InteractionMode == InteractionMode.Suspended;
		}

		void UpdateAddToolStatus()
		{
			m_toolBarButtonAdd.Pushed = m_multiPick.SelectionMode == MultiPickSelectionMode.Add;
			// Remove always mirrors Add, so any mode other than Add shows Remove as pushed.
			m_toolBarButtonRemove.Pushed = !m_toolBarButtonAdd.Pushed;
		}
		#endregion
		
		#region Event handlers
		
		private void m_toolBarActive_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators have no Tag, so a click on one leaves tag null and matches no branch.
			string tag = (string)e.Button.Tag;
			
			if (tag == "Done")
			{
				m_multiPick.EndSelection();
			}
			else if (tag == "Add")
			{
				// Clicking an already-pushed toggle releases it. Re-syncing pushes it again,
				// because the mode has not changed.
				if (m_multiPick.SelectionMode == MultiPickSelectionMode.Add)
				{
					UpdateAddToolStatus();
				}
				else
				{
					// The buttons are refreshed through the SelectionModeChanged handler when the
					// pick raises that event.
					m_multiPick.SelectionMode = MultiPickSelectionMode.Add;
				}
			}
			else if (tag == "Remove")
			{
				if (m_multiPick.SelectionMode == MultiPickSelectionMode.Remove)
				{
					UpdateAddToolStatus();
				}
				else
				{
					m_multiPick.SelectionMode = MultiPickSelectionMode.Remove;
				}
			}
			else if (tag == "Clear")
			{
				m_multiPick.ClearSelection();
			}
		}

		private void m_toolBarSuspended_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = (string)e.Button.Tag;

			if (tag=="ResumeSelection")
			{
				// Switching to Active swaps the panels back through the InteractionModeChanged
				// handler.
				m_multiPick.InteractionMode = InteractionMode.Active;
			}
		}

		private void SelectFromDrawingAssistanceForm_Closing(object sender, CancelEventArgs e)
		{
			// Runs only for closes that did not come from SelectionEnded. It detaches the events,
			// then cancels the pick's selection.
			DisposeEvents();
			m_multiPick.CancelSelection();

			// cancel microstation interaction if user closes form from ESC key stroke or
			// some similarily undesirable action, whereby the Done button was not used.
			if (m_featureManager.PlatformType != PlatformType.Microstation)
			{
				// On platforms other than Microstation, the feature manager's user interaction is
				// also cancelled.
				m_featureManager.CancelUserInteraction();
			}
		}
		#endregion
		
		#endregion
	}
}
