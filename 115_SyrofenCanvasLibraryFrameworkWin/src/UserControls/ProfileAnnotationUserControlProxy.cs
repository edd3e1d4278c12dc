/*
 * Docks a wrapped user control under the name passed to its base. Whenever the base asks for the
 * wrapped control, NewWrappedControl returns a new ElementSymbologyUserControl.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Mapping.Forms.Components;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.UserControls
{
	public class ProfileAnnotationUserControlProxy : SyrofenDockingUserControlProxy
	{
		#region Constructors

		public ProfileAnnotationUserControlProxy()
			: base( "ProfileAnnotationUserControlProxy" )
		{
			InitializeComponent();
		}

		#endregion

		#region Protected Methods

		protected override	UserControl	NewWrappedControl()
		{
			return new ElementSymbologyUserControl();
		}

		#endregion

		#region Control Components

		private Container components = null;

		protected override	void	Dispose( bool disposing )
		{
			// The components container is released only on an explicit dispose; the base call runs
			// in both cases.
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private	void	InitializeComponent()
		{
			components = new Container();
		}

		#endregion
	}
}
