/*
 * Wraps the final load build page for the wizard framework. The base class stores the help object
 * and product label for the factory and forwards Title and Description to the control model. It
 * also reports the page as dynamic, always visited and always able to finish. The concrete class
 * builds a LoadBuilderCompletePageControlModel from its own members when the framework asks for
 * one.
 */
namespace Syrofen.LoadBuilder.Application
{
	#region Using Directives

	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.LoadBuilder.Adapting;
	using Syrofen.LoadBuilder.Support;
	using Syrofen.Framework.Adapting;

	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;


	#endregion Using Directives

	public abstract class LoadBuilderCompletePageModelBase : LoadBuilderPageModelBase
	{
		#region Member Variables

		HtmlHelp m_htmlHelp;
		string m_stringProductLabel;
		#endregion	Member Variables

		#region	Constructor

		public LoadBuilderCompletePageModelBase(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
			m_htmlHelp = ahtmlHelp;
			m_stringProductLabel = productLabel;
		}

		#endregion	Constructor

		#region IWizardPageModel Members

		/// <summary>
		/// Adds nothing to the base disposal.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion IWizardPageModel Member

		#region IWizardPageModel Members

		//*****************************************************************************
		//
		// Property: Description
		//
		//*****************************************************************************

		public override string Description
		{
			get
			{
				// Taken from the control model, so the wizard shows the same text the page itself
				// provides.
				return WizardPageControlModel.Description;
			}
		}
		#endregion IWizardPageModel Member

		//*****************************************************************************
		//
		// Property: IsDynamic
		//
		//*****************************************************************************

		public override bool IsDynamic
		{
			// Returns true in every case, as do IsFinishEnabled and ShouldBeVisited below.
			get
			{
				return true;
			}
		}

		//*****************************************************************************
		//
		// Property: IsFinishEnabled
		//
		//*****************************************************************************

		public override bool IsFinishEnabled
		{
			get
			{
				return true;
			}
		}

		//*****************************************************************************
		//
		// Property: ShouldBeVisited
		//
		//*****************************************************************************

		public override bool ShouldBeVisited
		{
			get
			{
				return true;
			}
		}


		//*****************************************************************************
		//
		// Property: Title
		//
		//*****************************************************************************

		public override string Title
		{
			get
			{
				// Also forwarded from the control model.
				return WizardPageControlModel.Title;
			}
		}

		/// <summary>
		/// Handed on to the control model created in NewWizardPageControlModel, together with
		/// ProductLabel.
		/// </summary>
		protected HtmlHelp HtmlHelp
		{
			get
			{
				return m_htmlHelp;
			}
		}

		protected string ProductLabel
		{
			get
			{
				return m_stringProductLabel;
			}
		}

	}
	
	
	public class LoadBuilderCompletePageModel : LoadBuilderCompletePageModelBase
	{
		#region Constructor

		public LoadBuilderCompletePageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm, ahtmlHelp, productLabel)
		{
		}
		#endregion	Constructor

		/// <summary>
		/// Ignores aparameters and builds the control model from this page's handler, list view
		/// model, context, manager, numeric presentation manager, help object and product label.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new LoadBuilderCompletePageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager, HtmlHelp, ProductLabel);
		}
	}
}
