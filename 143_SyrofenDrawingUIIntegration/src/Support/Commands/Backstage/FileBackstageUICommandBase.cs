/*
 * Shared base for backstage pages that pair a WPF control with a container model. Subclasses
 * supply both through factory methods, and the model is created lazily and cached for the life of
 * the command. ConfigureBackstageUserControl binds the model as the control's DataContext, applies
 * the alignments, then hands the model to LoadUserControl. The constructors chain down to one that
 * stores the parent model, form, ribbon services and command factory that the subclasses'
 * factories read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Backstage
{
    public abstract class FileBackstageUICommandBase : RibbonBackstageUICommandBase
    {
        /// <summary>
        /// Cached model. It stays null until UserControlModel is first read, then holds the single
        /// instance that NewBackstageUserControlModel returned.
        /// </summary>
        private SyrofenContainerControlModel m_userControlModel;

        /// <summary>
        /// Called from UserControlModel, at most once per instance. A null return is not cached, so
        /// the factory would be called again on the next read.
        /// </summary>
        protected abstract SyrofenContainerControlModel NewBackstageUserControlModel();

        /// <summary>
        /// Defaults the large graphic to an empty string and, through the next constructor, the hot
        /// key to RibbonHotKey.None.
        /// </summary>
        public FileBackstageUICommandBase(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : this(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        public FileBackstageUICommandBase(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : this(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, RibbonHotKey.None, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        public FileBackstageUICommandBase(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, RibbonHotKey hotKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
        {
            // These are stored after the base constructor has run, so they are unset during that
            // base call.
            ParentFormUIModel = parentFormUIModel;
            ParentForm = parentForm;
            RibbonServices = ribbonServices;
            RibbonUICommandFactory = ribbonUICommandFactory;
        }

        protected override void ConfigureBackstageUserControl()
        {
            // Reading UserControlModel here creates the model if no earlier access did.
            BackstageUserControl.DataContext = UserControlModel;
            // Alignments come from the virtual properties below. The default is Top and Left,
            // OpenUICommand stretches both, and PrintUICommand stretches only vertically.
            BackstageUserControl.HorizontalAlignment = HorizontalAlignment;
            BackstageUserControl.VerticalAlignment = VerticalAlignment;
            BackstageUserControl.VerticalContentAlignment = VerticalAlignment.Stretch;

            // WPFRibbonBackstageUserControl is an as-cast, so the control must derive from
            // WPFRibbonBackstageUserControlBase or this call throws NullReferenceException.
            WPFRibbonBackstageUserControl.LoadUserControl(UserControlModel);
        }

        protected SyrofenContainerControlModel UserControlModel
        {
            get
            {
                if (m_userControlModel == null)
                {
                    m_userControlModel = NewBackstageUserControlModel();
                }

                return m_userControlModel; 
            }
        }

        protected SyrofenParentFormUIModelBase ParentFormUIModel { get; private set; }
        protected IParentForm ParentForm { get; private set; }
        protected IRibbonServices RibbonServices { get; private set; }
        protected IRibbonUICommandFactory RibbonUICommandFactory { get; private set; }

        protected virtual VerticalAlignment VerticalAlignment
        {
            get
            {
                return VerticalAlignment.Top; 
            }
        }

        protected virtual HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return HorizontalAlignment.Left;
            }
        }

        protected WPFRibbonBackstageUserControlBase WPFRibbonBackstageUserControl
        {
            get
            {
                return (BackstageUserControl as WPFRibbonBackstageUserControlBase);
            }
        }
    }
}
