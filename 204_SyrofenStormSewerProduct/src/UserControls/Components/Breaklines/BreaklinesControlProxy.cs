/*
 * Wraps a BreaklinesDockingUserControl for the docking framework, creating it on demand and
 * forwarding its model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.UserControls.Components.Breaklines
{
	public class BreaklinesControlProxy : SyrofenDockingUserControlProxy
	{
		public BreaklinesControlProxy(string name)
			: base(name)
		{ }

		public void LoadUserControl(SyrofenDockingUserControlModel dockingControlModel)
		{
			// The cast holds because NewWrappedControl is the override that creates this wrapped
			// control, and it returns this type.
			BreaklinesDockingUserControl control = (BreaklinesDockingUserControl)WrappedControl;
			control.LoadUserControl(dockingControlModel);
		}

		public override void PostInitialization()
		{ }

		#region Overrides
		protected override System.Windows.Forms.UserControl NewWrappedControl()
		{
			return new BreaklinesDockingUserControl();
		}
		#endregion
	}
}
