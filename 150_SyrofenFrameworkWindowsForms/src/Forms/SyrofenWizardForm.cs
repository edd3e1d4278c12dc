/*
 * Provides a wizard dialog that steps through a list of IWizardPage objects shown inside one
 * panel. Setting ActivePageIndex does all page switching: it clamps the index, asks the current
 * page for permission when moving forward, hides it, loads the new page's control if needed, and
 * updates titles and buttons. The Next and Back handlers work out the target index by skipping
 * pages whose ShouldBeVisited is false. They raise WizardPageChanging before they assign the
 * index. Finish and Cancel close the form and call the virtual hooks FinishClicked and
 * CancelClicked. Page controls are added to the panel lazily and scaled when they are first
 * activated.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
 
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class SyrofenWizardForm : SyrofenForm, IWizardForm
	{
		protected System.Windows.Forms.Button m_buttonCancel;
		protected System.Windows.Forms.GroupBox m_groupBox;		
		protected Panel m_wizardPanel;		
		protected Panel m_wizardTitleBar;
		protected System.Windows.Forms.Label m_wizardText;
		protected System.Windows.Forms.Label m_wizardTitle;
		private System.ComponentModel.Container components;

		protected System.Windows.Forms.HelpProvider m_helpProvider;
		protected Button m_buttonHelp;
		private IList m_listPages;
		protected Button m_buttonNext;
		protected Button m_buttonBack;
		protected Button m_buttonFinish;

		/// <summary>
		/// -1 means no page is active yet; ActivePage then returns null, and the first assignment
		/// of 0 at load triggers a full activation.
		/// </summary>
		private int				m_activePageIndex = -1;
		private HtmlHelp				m_helpmanager;



		public event GetDynamicWizardPageDelegate DynamicWizardPage;
		public event WizardPageChangingDelegate WizardPageChanging;
		


		// *************************************************************************************************
		// Constructors
		// *************************************************************************************************
		public SyrofenWizardForm()
		{
			InitializeComponent();
		}


		public SyrofenWizardForm( SyrofenWizardFormModel aformmodel, int aintInitialPageCount ) : base( aformmodel )
		{
			InitializeComponent();
			
			// Only this constructor creates the page list; the count is an initial capacity, not a
			// limit.
			m_listPages = new ArrayList( aintInitialPageCount );
		}


		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyrofenWizardForm));
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_wizardPanel = new System.Windows.Forms.Panel();
            this.m_wizardTitleBar = new System.Windows.Forms.Panel();
            this.m_wizardText = new System.Windows.Forms.Label();
            this.m_wizardTitle = new System.Windows.Forms.Label();
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.m_buttonHelp = new System.Windows.Forms.Button();
            this.m_buttonNext = new System.Windows.Forms.Button();
            this.m_buttonBack = new System.Windows.Forms.Button();
            this.m_buttonFinish = new System.Windows.Forms.Button();
            this.m_wizardTitleBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonCancel, ((bool)(resources.GetObject("m_buttonCancel.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_buttonCancel, ((bool)(resources.GetObject("m_buttonCancel.ShowHelp1"))));
            this.m_buttonCancel.Click += new System.EventHandler(this.m_buttonCancel_Click);
            // 
            // m_groupBox
            // 
            resources.ApplyResources(this.m_groupBox, "m_groupBox");
            this.m_groupBox.Name = "m_groupBox";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_groupBox, ((bool)(resources.GetObject("m_groupBox.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_groupBox, ((bool)(resources.GetObject("m_groupBox.ShowHelp1"))));
            this.m_groupBox.TabStop = false;
            // 
            // m_wizardPanel
            // 
            resources.ApplyResources(this.m_wizardPanel, "m_wizardPanel");
            this.m_wizardPanel.Name = "m_wizardPanel";
            this.m_helpProvider.SetShowHelp(this.m_wizardPanel, ((bool)(resources.GetObject("m_wizardPanel.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardPanel, ((bool)(resources.GetObject("m_wizardPanel.ShowHelp1"))));
            // 
            // m_wizardTitleBar
            // 
            resources.ApplyResources(this.m_wizardTitleBar, "m_wizardTitleBar");
            this.m_wizardTitleBar.BackColor = System.Drawing.Color.White;
            this.m_wizardTitleBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_wizardTitleBar.Controls.Add(this.m_wizardText);
            this.m_wizardTitleBar.Controls.Add(this.m_wizardTitle);
            this.m_wizardTitleBar.Name = "m_wizardTitleBar";
            this.m_helpProvider.SetShowHelp(this.m_wizardTitleBar, ((bool)(resources.GetObject("m_wizardTitleBar.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardTitleBar, ((bool)(resources.GetObject("m_wizardTitleBar.ShowHelp1"))));
            // 
            // m_wizardText
            // 
            resources.ApplyResources(this.m_wizardText, "m_wizardText");
            this.m_wizardText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_wizardText.Name = "m_wizardText";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardText, ((bool)(resources.GetObject("m_wizardText.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_wizardText, ((bool)(resources.GetObject("m_wizardText.ShowHelp1"))));
            // 
            // m_wizardTitle
            // 
            resources.ApplyResources(this.m_wizardTitle, "m_wizardTitle");
            this.m_wizardTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_wizardTitle.Name = "m_wizardTitle";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardTitle, ((bool)(resources.GetObject("m_wizardTitle.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_wizardTitle, ((bool)(resources.GetObject("m_wizardTitle.ShowHelp1"))));
            // 
            // m_buttonHelp
            // 
            resources.ApplyResources(this.m_buttonHelp, "m_buttonHelp");
            this.m_buttonHelp.Name = "m_buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonHelp, ((bool)(resources.GetObject("m_buttonHelp.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_buttonHelp, ((bool)(resources.GetObject("m_buttonHelp.ShowHelp1"))));
            this.m_buttonHelp.Click += new System.EventHandler(this.m_buttonHelp_Click);
            // 
            // m_buttonNext
            // 
            resources.ApplyResources(this.m_buttonNext, "m_buttonNext");
            this.m_buttonNext.Name = "m_buttonNext";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonNext, ((bool)(resources.GetObject("m_buttonNext.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_buttonNext, ((bool)(resources.GetObject("m_buttonNext.ShowHelp1"))));
            this.m_buttonNext.Click += new System.EventHandler(this.m_buttonNext_Click);
            // 
            // m_buttonBack
            // 
            resources.ApplyResources(this.m_buttonBack, "m_buttonBack");
            this.m_buttonBack.Name = "m_buttonBack";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonBack, ((bool)(resources.GetObject("m_buttonBack.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_buttonBack, ((bool)(resources.GetObject("m_buttonBack.ShowHelp1"))));
            this.m_buttonBack.Click += new System.EventHandler(this.m_buttonBack_Click);
            // 
            // m_buttonFinish
            // 
            resources.ApplyResources(this.m_buttonFinish, "m_buttonFinish");
            this.m_buttonFinish.Name = "m_buttonFinish";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonFinish, ((bool)(resources.GetObject("m_buttonFinish.ShowHelp"))));
            this.m_helpProvider.SetShowHelp(this.m_buttonFinish, ((bool)(resources.GetObject("m_buttonFinish.ShowHelp1"))));
            this.m_buttonFinish.Click += new System.EventHandler(this.m_buttonFinish_Click);
            // 
            // SyrofenWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_wizardPanel);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_groupBox);
            this.Controls.Add(this.m_wizardTitleBar);
            this.Controls.Add(this.m_buttonHelp);
            this.Controls.Add(this.m_buttonNext);
            this.Controls.Add(this.m_buttonBack);
            this.Controls.Add(this.m_buttonFinish);
            this.m_helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator1"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyrofenWizardForm";
            this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp1"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.HmWizardForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HmWizardForm_HelpRequested);
            this.m_wizardTitleBar.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		public int AddPage( IWizardPage apage )
		{
			// Returns the new page's position in Pages, which is the index ActivePageIndex uses.
			return Pages.Add( apage );
		}


		/// <summary>
		/// The cast works because Pages is the ArrayList created in the constructor.
		/// </summary>
		public void AddPages( IWizardPage[] apages )
		{
			((ArrayList)Pages).AddRange( apages );
		}



		// *************************************************************************************************
		// Virtual Methods
		// *************************************************************************************************

		public virtual void Initialize( params object[] aparameters )
		{
		}


		public ArrayList GetPages()
		{
			return (ArrayList)Pages;
		}



		// *************************************************************************************************
		// Properties
		// *************************************************************************************************
		public IWizardPage ActivePage
		{
			get
			{
				if ( ActivePageIndex == -1 )
					return null;

				return (IWizardPage)Pages[ ActivePageIndex ];
			}
			set
			{
				// A page not in the list gives IndexOf -1, which the index setter clamps to 0, so
				// the first page becomes active.
				ActivePageIndex = Pages.IndexOf( value );
			}
		}


		public int ActivePageIndex
		{
			get
			{
				return m_activePageIndex;
			}
			set
			{
				// Don't allow an index less than 0.
				int tempActivePageIndex = Math.Max( 0, value );
				
				// Don't allow an index greater than the number of pages.
				tempActivePageIndex = Math.Min( tempActivePageIndex, Pages.Count-1 );

				if ( m_activePageIndex != tempActivePageIndex )
				{
					IWizardPage currPage = ActivePage;

					// The page is asked through QueryDeactivate only when moving forward, so going
					// back always leaves the current page.
					if ( currPage != null )
					{
						// Test to see if we are trying to advance off this page, and if the page
						// passes its own validity test inside of QueryDeactivate().
						if( tempActivePageIndex > m_activePageIndex &&
							currPage.WizardPageControl.QueryDeactivate() == false )							
						{
							// Since this page did not pass the validity test, do not change the active page.
							return;
						}

						// The old page is hidden only after OnPreDeactivate, and only once leaving
						// it is allowed.
						currPage.WizardPageControl.OnPreDeactivate();
						currPage.WizardPageControl.Visible = false;
					}

					// Determine wether a Next or a Back button press generated this event.
					bool blnFwd = ( tempActivePageIndex > m_activePageIndex );
						
					m_activePageIndex = tempActivePageIndex;

					// Re-read after the index changes; its control is added to the panel on first
					// use.
					currPage = ActivePage;					

					// Load the control if it hasn't already been loaded.
					if ( m_wizardPanel.Controls.IndexOf((Control)currPage.WizardPageControl) == -1 )
					{
						AddWizardPageControl( currPage );
					}

					WizardTitle.Text       = currPage.Title;
					WizardDescription.Text = currPage.Description;

					// Back is disabled on the first page and wherever the page itself refuses it.
					BackButton.Enabled     = ( tempActivePageIndex > 0 ) && (ActivePage.WizardPageControl.QueryBackButtonEnable());
					NextButton.Enabled     = ( tempActivePageIndex < Pages.Count-1 );					
					
					// Enter triggers Next while more pages follow, and Finish on the last page.
					if(NextButton.Enabled)
						AcceptButton       = NextButton;
					else
						AcceptButton       = FinishButton;

					// Finish is available on the last page, or earlier if the page reports that
					// finishing is allowed.
					FinishButton.Enabled   = currPage.IsFinishEnabled || ( tempActivePageIndex == Pages.Count-1 );
					
					// OnPreActivate runs while the control is still hidden and OnPostActivate runs
					// after it is shown; both receive the direction of travel.
					currPage.WizardPageControl.OnPreActivate( blnFwd );

					m_helpProvider.SetHelpKeyword( this, currPage.WizardPageControl.HelpKeyword );
	

					currPage.WizardPageControl.Visible = true;
					
					currPage.WizardPageControl.OnPostActivate( blnFwd );

					// Ensure that this page appears above all other pages.
					currPage.WizardPageControl.BringToFront();
					// Set the focus on this control.
					currPage.WizardPageControl.Focus();
				}
			}
		}


		public HtmlHelp HelpManager
		{
			get
			{
				return m_helpmanager;
			}
			set
			{
				m_helpmanager = value;
			}
		}


		public Image WizardImage
		{
			set
			{
				m_wizardTitle.Image = value;
			}
		}


		public IList Pages
		{
			get
			{
				return m_listPages;
			}
		}



		// *************************************************************************************************
		// Event Handlers
		// *************************************************************************************************

		private void HmWizardForm_Load( object sender, EventArgs e )
		{
			// Skipped in the designer. Hides Help when no HelpManager exists, and assumes Pages
			// holds at least one page.
			if ( DesignMode || m_wizardPanel == null )
				return;

			if ( this.HelpManager == null )
				m_buttonHelp.Visible = false;

			m_wizardPanel.SuspendLayout();
				AddWizardPageControl( (IWizardPage)Pages[0] );
			m_wizardPanel.ResumeLayout( false );

			// Because the starting index is -1, this assignment differs from it and runs the full
			// activation of page 0.
			ActivePageIndex = 0;
		}
		

		private void m_buttonBack_Click(object sender, EventArgs e)
		{
			IWizardPage currentpage = ActivePage;

			// Back reports the page being left, whereas Next reports the page it is moving to.
			OnWizardPageChanging( currentpage, DirectionType.Back );

			int newactivepageindex = this.ActivePageIndex;
			// Steps back past pages whose ShouldBeVisited is false. This assumes some earlier page
			// can be visited; Back is already disabled on page 0.
			do
			{
				newactivepageindex--;
			}
			while ( !((IWizardPage)Pages[ newactivepageindex ]).ShouldBeVisited );
			this.ActivePageIndex = newactivepageindex;
		}


		private void m_buttonNext_Click(object sender, EventArgs e)
		{
			int newactivepageindex = ActivePageIndex;

			// Initialize is called with no arguments on every Next click, before the target is
			// computed.
			Initialize();


			// Example: on page 1 of pages 0 to 3, with page 2 not to be visited, the target
			// becomes 3. If no later page qualifies, the index reaches Pages.Count and the click
			// does nothing.
			do
			{
				newactivepageindex++;
			}
			while ( newactivepageindex < Pages.Count && !((IWizardPage)Pages[ newactivepageindex ]).ShouldBeVisited );

			if ( newactivepageindex >= Pages.Count )
				return;

			OnWizardPageChanging( (IWizardPage)Pages[ newactivepageindex ], DirectionType.Next );

			ActivePageIndex = newactivepageindex;
		}


		/// <summary>
		/// If the page refuses to deactivate, the dialog stays open; WizardPageChanging with Finish
		/// is raised in either case, after Close when finishing succeeds.
		/// </summary>
		private void m_buttonFinish_Click(object sender, EventArgs e)
		{
			// Ask the current page if it's okay to move on from this page
			// of the wizard.
			if ( ActivePage.WizardPageControl.QueryDeactivate() )
			{
				DialogResult = DialogResult.OK;
				
				FinishClicked();

				Close();
			}

			OnWizardPageChanging( ActivePage, DirectionType.Finish );
		}


		protected virtual void m_buttonCancel_Click(object sender, EventArgs e)
		{
			// The result is set before the hook and Close, so CancelClicked already sees Cancel.
			DialogResult = DialogResult.Cancel;


			CancelClicked();


			Close();
		}

		protected virtual void CancelClicked()
		{
		}

		protected virtual void FinishClicked()
		{
		}



		protected virtual void m_buttonHelp_Click(object sender, EventArgs e)
		{
			// Not null-checked; Load hides this button when HelpManager is null.
			HelpManager.ShowHelp( this, HtmlHelp.HelpWindowType.TopicOnly, m_helpProvider );
		}


		protected virtual void HmWizardForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 help does nothing when no HelpManager is set.
			if ( HelpManager == null )
				return;

			HelpManager.ShowHelp( this, HtmlHelp.HelpWindowType.TopicOnly, m_helpProvider, hlpevent );
		}
		
		

		private System.Windows.Forms.Label WizardTitle
		{
			get
			{
				return m_wizardTitle;
			}
		}


		private System.Windows.Forms.Label WizardDescription
		{
			get
			{
				return m_wizardText;
			}
		}
		
		
		private System.Windows.Forms.Button BackButton
		{
			get
			{
				return m_buttonBack;
			}
		}
		
		
		private System.Windows.Forms.Button NextButton
		{
			get
			{
				return m_buttonNext;
			}
		}
		
		
		private System.Windows.Forms.Button FinishButton
		{
			get
			{
				return m_buttonFinish;
			}
		}

		
		// *************************************************************************************************
		// Private Members
		// *************************************************************************************************

		private IWizardPage OnDynamicWizardPage( int aintIndex )
		{
			// Returns the subscriber's page for the index, or null when no handler is attached.
			if (DynamicWizardPage != null)
			{
				return DynamicWizardPage( aintIndex );
			}

			return null;
		}

		private void OnWizardPageChanging( IWizardPage apageNew, DirectionType atypeDirection )
		{
			if ( WizardPageChanging != null )
			{
				WizardPageChanging( apageNew, atypeDirection );
			}
		}

		private void AddWizardPageControl( IWizardPage apage )
		{
			// Example: a base size of 6 by 15 gives scale factors 1.2 and about 1.154.
			SizeF objFormBasedOnScale = this.AutoScaleBaseSize;
			float sngScaleX = objFormBasedOnScale.Width / 5.0F;
			float sngScaleY = objFormBasedOnScale.Height / 13.0F;

			Control control = (Control)apage.WizardPageControl;

			control.Visible = false;

			control.Anchor = AnchorStyles.Bottom |
							 AnchorStyles.Top |
							 AnchorStyles.Left |
							 AnchorStyles.Right ;
			
			control.Scale( new SizeF(sngScaleX, sngScaleY) );
			// After scaling, the control is resized to fill the panel; the four-side anchor keeps
			// it filling the panel when the panel resizes.
			control.Size = m_wizardPanel.Size;
			m_wizardPanel.Controls.Add( control );
			
		}

		/// <summary>
		/// The wizard supplies no behavior for these SyrofenForm hooks.
		/// </summary>
		protected override void InitializeBindings() {}
		protected override void InitializeEvents() {}
		protected override void InitializeVisually() {}
		protected override void InitializeText() {}
		protected override void RefreshBoundControls(object aoSender, EventArgs aea) {}
		protected override void DisposeEvents() {}



	}
}
