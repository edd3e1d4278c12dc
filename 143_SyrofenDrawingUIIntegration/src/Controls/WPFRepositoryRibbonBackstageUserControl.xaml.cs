/*
 * Fills a repository backstage page's label and two buttons with localized text, and turns each
 * button click into closing the backstage and running a create- or update-repository command
 * through the base class's model. InitializeText is an override, so the base class decides when it
 * runs.
 */
using System.Windows;
using System.Windows.Controls;
namespace Syrofen.Drawing.UI.Integration.Controls
{
    public partial class WPFRepositoryRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
    {
        #region Constructors

        public WPFRepositoryRibbonBackstageUserControl()
        {
            InitializeComponent();
        }
        public WPFRepositoryRibbonBackstageUserControl(
            Syrofen.Framework.Windows.Forms.Forms.IParentForm parentForm, 
            Syrofen.Framework.UI.Integration.IRibbonServices ribbonServices) 
            : base(parentForm, ribbonServices)
        {
            InitializeComponent();
        }

        #endregion
        protected override void InitializeText()
        {
            // Each control's Tag holds its text key; a non-string Tag makes the lookup key null.
            labelRepositoryManagementLabel.Content = Syrofen.Support.Support.TextManager.Current[labelRepositoryManagementLabel.Tag as string];

            // Button text is the looked-up string with ampersands and then the ellipsis removed.
            buttonFileCreateRepository.Text =
                Syrofen.Support.Library.StringLibrary.StripEllipsis(
                    Syrofen.Support.Library.StringLibrary.StripAmpersands(
                        Syrofen.Support.Support.TextManager.Current[buttonFileCreateRepository.Tag as string]));

            buttonFileUpdateRepository.Text =
                Syrofen.Support.Library.StringLibrary.StripEllipsis(
                    Syrofen.Support.Library.StringLibrary.StripAmpersands(
                        Syrofen.Support.Support.TextManager.Current[buttonFileUpdateRepository.Tag as string]));
        }
        #region Control event handlers

        private void buttonFileCreateRepository_Click(object sender, RoutedEventArgs e)
        {
            // The backstage is closed before the command is dispatched, and no command argument is
            // passed.
            RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.CreateRepository, null);
        }
        private void buttonFileUpdateRepository_Click(object sender, RoutedEventArgs e)
        {
            RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.UpdateRepository, null);
        }
        #endregion
    }
}
