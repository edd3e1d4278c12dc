/*
 * Wraps a StatisticsDockingUserControl in a docking proxy. NewWrappedControl supplies that
 * control, and LoadUserControl later reaches it through WrappedControl to hand it a model.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.UserControls.Components.Statistics
{
    public class StatisticsControlProxy : SyrofenDockingUserControlProxy
    {
        #region Construction

        public StatisticsControlProxy(string name)
            : base(name)
        {
        }

        #endregion

        /// <summary>
        /// Assumes the wrapped control is a StatisticsDockingUserControl and the model is an
        /// SyrofenContainerControlModel; either cast throws otherwise.
        /// </summary>
        public void LoadUserControl(SyrofenDockingUserControlModel dockingControlModel)
        {
            ((StatisticsDockingUserControl)WrappedControl).LoadUserControl(dockingControlModel);
        }

        #region Inherited Class

        /// <summary>
        /// Left empty, so this proxy adds no setup after initialization.
        /// </summary>
        public override void PostInitialization()
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            // A fresh instance each call; the cast in LoadUserControl depends on WrappedControl
            // being this type.
            return new StatisticsDockingUserControl();
        }

        #endregion
    }
}
