/*
 * Concrete parent form model that only passes the application model to its base.
 */
using Syrofen.Framework.Application;

namespace Syrofen.LoadBuilder.Application
{
	public class LoadBuilderParentFormModel : LoadBuilderParentFormModelBase
	{
		public LoadBuilderParentFormModel(IApplicationModel aapplicationmodel)
			:base(aapplicationmodel)
		{

		}
	}
}
