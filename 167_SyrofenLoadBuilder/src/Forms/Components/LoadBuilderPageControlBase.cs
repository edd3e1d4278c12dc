/*
 * A base for wizard pages that hands each page's work to its model and shows the outcome. Leaving
 * a page disables the outermost container, runs the model's Execute with a progress indicator,
 * then re-enables it. On failure, the model's validation message is shown on a hidden label with
 * an error icon. On success, or on stepping back, the label, icon and message are cleared. The
 * progress indicator is created on first use and released after each Execute or Run, so the next
 * call builds a new one.
 */
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public partial class LoadBuilderPageControlBase : WizardPageControlBase
	{
		protected IProgressIndicator m_indicator;
		private bool m_boolEventsDisposed;

		#region Class Properties

		protected string NoneFlag { get { return TextManager.Current[ "None" ]; } }

		protected LoadBuilderPageControlModelBase LoadBuilderPageControlModel
			{ get { return ( LoadBuilderPageControlModelBase ) WizardPageControlModel; } }

		protected int ComboBoxWidth { get { return 115; } }
		protected int UnitWidth { get { return 85; } }

		protected bool EventsDisposed
		{ 
			get { return m_boolEventsDisposed; } 
			set { m_boolEventsDisposed = value; } 
		}

		#endregion

		#region Constructor
		public LoadBuilderPageControlBase()
		{
			InitializeComponent();
		}
		#endregion

		#region Method Overrides

		private void InitializeIndicator()
		{
			m_indicator = new ProgressIndicatorForm( true );
		}

		protected IProgressIndicator ProgressIndicator
		{
			// Creates the indicator form on first access. Execute and Run set the field back to
			// null, so each of those calls gets a fresh form.
			get { return ( m_indicator == null ) ? ( m_indicator = new ProgressIndicatorForm( true ) ) : m_indicator; }
		}

		#endregion

		#region Overrides

		public override bool QueryDeactivate()
		{
			// Disabling the outermost container keeps the user from working the wizard while
			// Execute runs.
			EnableWizard( false );
			bool boolResult = Execute();
			EnableWizard( true );

			return boolResult;
		}

		public override bool QueryBackButtonEnable()
		{
			return ( true );

		}
		public override void OnPreActivate( bool aboolforward )
		{
			// Errors are cleared only when arriving backward. Arriving forward keeps any earlier
			// message.
			if ( !aboolforward ) // reset error provider
			{
				errorProviderValidation.SetError( LabelNotSeen, string.Empty );
				LabelNotSeen.Text = string.Empty;
				LoadBuilderPageControlModel.ValidationMessage = string.Empty;
			}
			base.OnPreActivate( aboolforward );
		}
		
		#endregion

		/// <summary>
		/// Work is done in Execute(). If something failed, set error else clear error
		/// </summary>
		protected bool Execute()
		{
			bool boolResult = LoadBuilderPageControlModel.Execute( ProgressIndicator );

			if ( !boolResult )
			{
				SetErrorProvider();
			}
			else
			{
				LabelNotSeen.Text = string.Empty;
				errorProviderValidation.SetError( LabelNotSeen, string.Empty );
				// reset Validation Message string
				LoadBuilderPageControlModel.ValidationMessage = string.Empty;
			}
			m_indicator = null;
			return boolResult;
		}

		protected bool Run()
		{
			bool boolResult = LoadBuilderPageControlModel.Run( ProgressIndicator );
			m_indicator = null;
			return boolResult;
		}
		
		/// <summary> 
		/// disables the parent wizard
		/// </summary>
		protected void EnableWizard( bool aboolEnable )
		{
			Control controlParent = Parent;

			// Climbs until it reaches a control whose own Parent is null, which is the outermost
			// container. With no parent at all, nothing is changed.
			for ( ; controlParent != null; controlParent = controlParent.Parent )
			{
				if (controlParent.Parent == null) break;
			}
			if ( controlParent != null ) controlParent.Enabled = aboolEnable;

		}

		protected virtual void SetErrorProvider()
		{
			// Testing m_indicator first avoids building a new form just to read its visibility. A
			// visible indicator is closed before the error is shown.
			if ( m_indicator != null && ( ( Form ) ProgressIndicator ).Visible )
			{
				( ( Form ) ProgressIndicator ).Close();
			}
			LabelNotSeen.Text = LoadBuilderPageControlModel.ValidationMessage;
			errorProviderValidation.SetIconAlignment( LabelNotSeen, ErrorIconAlignment.MiddleLeft );
			errorProviderValidation.SetError( LabelNotSeen, LoadBuilderPageControlModel.ValidationMessage );
		}

		protected virtual Control LabelNotSeen
		{
			get { return labelNotVisible; }
		}

		/// <summary>
		/// Places the label 20 pixels above the control's bottom edge. For example, a height of 300
		/// gives y = 280.
		/// </summary>
		protected override void InitializeVisually()
		{
			base.InitializeVisually();
			
			//must be inside of initialize visually, such that, when it's overridden, that label's visibility/autosize aren't screwed up.
			LabelNotSeen.Location = new Point( 18, Size.Height - 20 );
		}
	}
}
