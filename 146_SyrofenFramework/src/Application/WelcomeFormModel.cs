/*
 * Gives a welcome form the current project, read through the domain application model on each
 * access, plus fixed help identifiers.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
	public class WelcomeFormModel : SyrofenFormModel
	{
		#region Constructor
		
		public WelcomeFormModel( IApplicationModel aapplication )
			: base( "WelcomeFormModel", aapplication )
		{}

		#endregion

		#region Properties

		public IProject CurrentProject
		{
			get { return this.DomainApplicationModel.ProjectManager.CurrentProject; }
		}

		public string WelcomeHelpID
		{
			get { return "2308"; }
		}

		public string TutorialHelpID
		{
			get { return "6005"; }
		}
		#endregion
	}
}
