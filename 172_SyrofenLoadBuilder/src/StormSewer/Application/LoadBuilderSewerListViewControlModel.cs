/*
 * Gives the storm sewer module its own load builder list view control model type, adding no
 * behavior and passing the application model and load builder manager straight to the base class.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.StormSewer.Domain;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
	public class LoadBuilderSewerListViewControlModel : LoadBuilderListViewControlModelBase
	{
		#region Constructors

		public LoadBuilderSewerListViewControlModel(   
			IApplicationModel aapplicationmodel,
			LoadBuilderManagerBase amanagerLoadBuilder
		) :
			base(
                aapplicationmodel,
				amanagerLoadBuilder
			)
		{
		}

		#endregion
	}
}
