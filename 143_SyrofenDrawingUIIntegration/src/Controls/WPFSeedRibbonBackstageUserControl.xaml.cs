/*
 * Code-behind for a seed backstage page with no behavior of its own; each constructor only loads
 * the markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
namespace Syrofen.Drawing.UI.Integration.Controls
{
    public partial class WPFSeedRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
    {
        #region Constructors

        /// <summary>
        /// Relies on the base class's parameterless constructor, so no parent form or ribbon
        /// services are supplied.
        /// </summary>
        public WPFSeedRibbonBackstageUserControl()
        {
            InitializeComponent();
        }
        public WPFSeedRibbonBackstageUserControl(Syrofen.Framework.Windows.Forms.Forms.IParentForm parentForm, Syrofen.Framework.UI.Integration.IRibbonServices ribbonServices) 
            : base(parentForm, ribbonServices)
        {
            InitializeComponent();
        }

        #endregion
    }
}
