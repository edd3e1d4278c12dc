using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Application
{
	/// <summary>
	/// Base UI model of the water products' parent form (the sewer
	/// parent form UI model of 202 derives from it, and the water actions and editor models of
	/// this part query the UI adapter as this type). The members that build on classes still left
	/// out of this part are in WaterParentFormUIModelBase.DemandAndControlsEditors.cs.
	/// </summary>
	public abstract partial class WaterParentFormUIModelBase : GraphicalParentFormUIModelBase
	{
		public WaterParentFormUIModelBase(SyrofenParentFormModel formModel, bool isComClient)
			: base(formModel, isComClient)
		{
		}
	}
}
