// The water product's parent form model (namespace Syrofen.WaterProduct.Application), with only what
// the plug-in's callers use: the selection and search event channels it keeps as every parent form
// model does.
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.WaterProduct.Application
{
	public abstract class WaterProductParentFormModel : GraphicalParentFormModelBase
	{
		protected WaterProductParentFormModel(string name, IApplicationModel applicationModel)
			: base(name, applicationModel)
		{
		}
	}
}
