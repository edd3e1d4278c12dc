/*
 * Docking proxy whose wrapped control comes from NewWrappedControl as a new DTMDockingUserControl.
 * LoadUserControl casts WrappedControl back to that type to hand the docking model on, so the cast
 * holds only while NewWrappedControl keeps returning that type.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.UserControls.Components.DTM
{
    public class DTMControlProxy : SyrofenDockingUserControlProxy
    {
        //Constructor
        public DTMControlProxy(string name)
            : base(name)
        {

        }

        //Methods
        public void LoadUserControl(SyrofenDockingUserControlModel dockingControlModel)
        {
            ((DTMDockingUserControl)WrappedControl).LoadUserControl(dockingControlModel);
        }

        public override void PostInitialization()
        {
            //Do Nothing
        }


        //Abstract Methods
        protected override UserControl NewWrappedControl()
        {
            return new DTMDockingUserControl();
        }
    }
}
