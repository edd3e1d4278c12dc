/*
 * Supplies a new ProfileManagerListViewControl as the wrapped control and, in PostInitialization,
 * casts WrappedControl back to that type to run its lazy initialization.
 */
namespace Syrofen.StormSewer.Forms.Components
{
	public class ProfileManagerListViewControlProxy : Syrofen.Drawing.Control.Components.ProfileUserControlProxy
	{		
		public ProfileManagerListViewControlProxy(string name) : base(name) 
		{

		}
		public override void PostInitialization()
		{
			((ProfileManagerListViewControl)WrappedControl).DoLazyInitialization();
		}

		protected override System.Windows.Forms.UserControl NewWrappedControl()
		{
			return new ProfileManagerListViewControl();
		}
	}
}
